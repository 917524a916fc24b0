using System;

namespace YCF
{
	/// <summary>
	/// One layer of the screen. Each layer can supply characters and handle keys, and the YCF
	/// controller stacks the layers.
	/// </summary>
	public abstract class Layer
	{	
		protected YCF _ycf;
		public bool _hide;
		
		public Layer(YCF ycf)
		{
			this._ycf = ycf;
		}
		
		/**
		 * Let the layer know about the current screensize.
		 * 
		 * Usually called before calling Clear.
		 */
		public virtual void SetScreenSize(int width, int height)
		{			
		}
		
		/**
		 * Handle a console key press.
		 * 
		 * If the key was handled return true.
		 */
		public virtual bool HandleKeypress(ConsoleKeyInfo key)
		{
			return false;
		}
		
		/**
		 * Scroll displayed output up one line, and whatever backing data we may store.
		 * 
		 * This is called by the main YCF controller when it determines it needs to scroll.
		 */
		public virtual void Scroll() { }
		
		/**
		 * Clear the layer's contents.
		 * 
		 * This is meant to be called in conjunction with the main YCF controller clear method.
		 */
		public virtual void Clear() { }
		
		/**
		 * Get the character to display at X, Y on this layer.
		 * 
		 * If nothing is drawable at X, Y return null.
		 */
		public virtual char? GetLocation(int x, int y)
		{
			return null;
		}
	}
}
