/*
 * Applies line-editing keys by moving the console cursor and rewriting the Text layer's grid
 * through _ycf._buffer, then redrawing the affected row. The Ctrl branch needs Control alone,
 * since the modifier test is exact equality; Home and End are accepted with any modifiers except
 * Control alone. End and Home jump first to the edge of the row's text and, on a second press, to
 * the screen edge.
 */
using System;
using System.Drawing;

namespace YCF.Layers
{
	public class Editor : Layer
	{
		public Editor(YCF ycf)
			: base(ycf)
		{
		}
		
		public override bool HandleKeypress(ConsoleKeyInfo key)
		{
			bool found;
			
			if(key.Modifiers == ConsoleModifiers.Control)
			{
				switch(key.Key)
				{
					case ConsoleKey.A:
						_ycf.CursorX = 0;
						return true;
					
					case ConsoleKey.K:
						// The cursor is pushed and popped around the clear and redraw, so it stays
						// where Ctrl+K was pressed.
						_ycf.SaveCursor();
						for(int x = _ycf.CursorX; x < _ycf._screenWidth; x++)
						{
							_ycf._buffer._buffer[x,_ycf.CursorY] = null;
						}
						_ycf.DrawLine(_ycf.CursorY);
						_ycf.LoadCursor();
						return true;

					case ConsoleKey.U:
						int sx = _ycf.CursorX;
						int sy = _ycf.CursorY;
						for(int x = _ycf.CursorX-1; x > 0; x--)
						{
							_ycf._buffer._buffer[x,sy] = null;
							_ycf.DrawLocation(x,sy,false);
						}
						// Shifts the rest of the row left so the cell under the cursor lands at
						// column 0; with sx 5 and width 10, cells 5..9 move to 0..4 and 5..9
						// become blank.
						for(int x = sx; x < _ycf._screenWidth; x++)
						{
							_ycf._buffer._buffer[x-sx,sy] = _ycf._buffer._buffer[x,sy];
							// When sx is 0 the copy is onto itself, so clearing would erase the
							// whole row.
							if(sx > 0)
								_ycf._buffer._buffer[x,sy] = null;
						}
						_ycf.DrawLine(sy);
						_ycf.Cursor = new Point(0,sy);
						return true;
					
					default:
					return false;
				}
			}
			else
			{
				found = false;	
				int x;
				
				switch(key.Key)
				{
					// Scans from the right for the last filled cell and targets the column after
					// it, clamped to the last column; if the last character is at 9 on an 80-wide
					// screen, one press goes to 10 and a second goes to 79.
					case ConsoleKey.End:
						for(x = _ycf._screenWidth - 1; x >= 0; x--)
						{
							if(_ycf._buffer._buffer[x,_ycf.CursorY] != null)
							{
								found = true;
								break;
							}
						}
						x = x + 1 < _ycf._screenWidth ? x + 1 : x;
						if(!found || _ycf.CursorX == x)
						{
							_ycf.CursorX = _ycf._screenWidth - 1;
						}
						else
						{
							_ycf.CursorX = x;
						}
						return true;
					case ConsoleKey.Home:						
						// If the row is empty the loop leaves x equal to the width and found
						// false, so the cursor goes to column 0.
						for(x = 0; x < _ycf._screenWidth; x++)
						{
							if(_ycf._buffer._buffer[x,_ycf.CursorY] != null)
							{
								found = true;
								break;
							}
						}
						if(!found || _ycf.CursorX == x)
						{
							_ycf.CursorX = 0;
						}
						else
						{
							_ycf.CursorX = x;
						}
						return true;
				}
				return false;
			}
		}
	}
}
