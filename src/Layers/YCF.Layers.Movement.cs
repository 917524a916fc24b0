/*
 * Moves the console cursor one cell per arrow key, clamped to the screen edges, and handles Enter
 * by moving down a line or, on the bottom row, scrolling the layers and window. Keys with
 * modifiers other than Shift are left to other layers.
 */
using System;

namespace YCF.Layers
{
	public class Movement : Layer
	{		
		
		public Movement(YCF ycf)
			: base(ycf)
		{
			
		}
		
		public override bool HandleKeypress(ConsoleKeyInfo key)
		{
			if(key.Modifiers != 0 && key.Modifiers != ConsoleModifiers.Shift)
				return false;
				
			switch(key.Key)
			{
				case ConsoleKey.Enter:
					if(_ycf.CursorY == _ycf._screenHeight -1)
					{
						// The cursor is not restored, so it stays on the bottom row where the
						// newline leaves it.
						this._ycf.Scroll(false,true);
					}
					else
					{
						Console.WriteLine();
					}
					return true;					
				case ConsoleKey.UpArrow:
					if(_ycf.CursorY > 0)
					{
						_ycf.CursorY -= 1;
					}
					return true;
				case ConsoleKey.DownArrow:
					if(_ycf.CursorY < _ycf._screenHeight - 1)
					{
						_ycf.CursorY += 1;
					}
					return true;
				case ConsoleKey.LeftArrow:
					if(_ycf.CursorX > 0)
					{
						_ycf.CursorX -= 1;
					}
					return true;
				case ConsoleKey.RightArrow:
					if(_ycf.CursorX < _ycf._screenWidth - 1)
					{
						_ycf.CursorX += 1;
					}
					return true;
			}
			return false;
		}
	}
}
