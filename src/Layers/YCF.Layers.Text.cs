/*
 * Holds the character grid that drawing and the Editor layer read, one nullable char per cell,
 * with null meaning blank. SetScreenSize allocates the grid and registers this layer as
 * _ycf._buffer, so it must run before any other grid access. Printable keys are stored at the
 * cursor and echoed through DrawLocation.
 */
using System;

namespace YCF.Layers
{
	public class Text : Layer
	{
		public char?[,] _buffer;
		
		public Text(YCF ycf)
			: base(ycf)
		{	
		}
		
		public override void SetScreenSize(int width, int height)
		{
			this._buffer = new char?[width,height];
			_ycf._buffer = this;
		}
		
		public override bool HandleKeypress(ConsoleKeyInfo key)
		{
			if(key.Modifiers != 0 && key.Modifiers != ConsoleModifiers.Shift)
				return false;
			
			char ch;
			
			// Backspace erases the cell under the cursor if it is filled; otherwise it erases the
			// cell to the left and steps back, doing nothing at column 0.
			if(key.Key == ConsoleKey.Backspace)
			{
				if(this._buffer[_ycf.CursorX,_ycf.CursorY] != null)
				{
					this._buffer[_ycf.CursorX,_ycf.CursorY] = null;
				}
				else if(_ycf.CursorX > 0)
				{
					this._buffer[_ycf.CursorX - 1, _ycf.CursorY] = null;
					_ycf.CursorX -= 1;
				}
				_ycf.DrawLocation(_ycf.CursorX,_ycf.CursorY);
				return true;
			}
			
			if(key.KeyChar == 0)
				return false;
			
			ch = key.KeyChar;
			if((!Char.IsWhiteSpace(ch) && !Char.IsControl(ch)) || ch == ' ')
			{
				if(ch == ' ')
				{
					// A space is stored as null, so it is indistinguishable from an empty cell to
					// Home and End.
					_buffer[_ycf.CursorX,_ycf.CursorY] = null;
				}
				else
				{
					this._buffer[_ycf.CursorX,_ycf.CursorY] = key.KeyChar;
				}
				// Passing false lets the written character advance the console cursor, and writing
				// into the bottom-right cell triggers a scroll.
				_ycf.DrawLocation(_ycf.CursorX,_ycf.CursorY,false);
				return true;
			}
			return false;
		}
		
		public override void Scroll()
		{
			// Each row is copied onto the one above, top to bottom, so no row is overwritten
			// before it is read; the last row is then blanked.
			for(int y = 1; y < _ycf._screenHeight; y++)
			{
				for(int x = 0; x < _ycf._screenWidth; x++)
				{
					this._buffer[x,y-1] = this._buffer[x,y];
				}
			}
			
			for(int x = 0; x < _ycf._screenWidth; x++)
			{
				this._buffer[x,_ycf._screenHeight-1] = null;
			}
		}
		
		public override char? GetLocation(int x, int y)
		{
			return this._buffer[x,y];
		}
		
		public override void Clear()
		{
			this._buffer = new char?[_ycf._screenWidth,_ycf._screenHeight];
		}
	}
}
