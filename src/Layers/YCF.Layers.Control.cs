/*
 * Turns Escape-prefixed input into commands or arrow and Home/End keys. Escape toggles an escaped
 * flag, shown as 'X' in the bottom-right cell. The next key then runs Clear (C) or Draw (D), or
 * '[' starts a sequence whose next character is re-injected through InjectKey as a navigation key.
 * For three more keys afterwards a '~' is swallowed, so a tail such as the one in ESC [ 1 ~ does
 * not reach the text layer.
 */
using System;

namespace YCF.Layers
{
	public class Control : Layer
	{
		private bool _escaped;
		private bool _ansi;
		private byte _recentansi = 0;
				
		public Control(YCF ycf)
			: base(ycf)
		{
		}
		
		public override bool HandleKeypress(ConsoleKeyInfo key)
		{	
			if(key.Key == ConsoleKey.Escape)
			{
				// A second Escape while escaped cancels the prefix instead of starting a command.
				this.SetEscape(!_escaped);
				return true;
			}
			
			if(this._escaped)
			{
				// The prefix applies to exactly one following key; clearing it first also repaints
				// the corner marker.
				this.SetEscape(false);
				switch(key.Key)
				{
					case ConsoleKey.C:
						_ycf.Clear();
						return true;
					case ConsoleKey.D:
						_ycf.Draw();
						return true;
					
					default:
						// Keys other than C, D and '[' fall through to return false, so lower
						// layers still receive them.
						if(key.KeyChar == '[')
						{
							this._ansi = true;
							return true;
						}
					break;
				}
			}
			else if(this._ansi)
			{
				this._ansi = false;
				// Unrecognised sequence characters also fall through to return false, but the '~'
				// window is opened either way.
				this._recentansi = 3;
				switch(key.KeyChar)
				{
					case 'A':
						// The injected key goes back through every layer from the top, including
						// this one, which by now has both flags cleared.
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.UpArrow,false,false,false));
						return true;
					case 'B':
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.DownArrow,false,false,false));
						return true;
					case 'C':
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.RightArrow,false,false,false));
						return true;
					case 'D':
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.LeftArrow,false,false,false));
						return true;
					case '1':
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.Home,false,false,false));
						return true;
					case '4':
						_ycf.InjectKey(new ConsoleKeyInfo('\0',ConsoleKey.End,false,false,false));
						return true;						
				}
			}
			else if(this._recentansi > 0)
			{
				// The counter drops on every key, so only the next three are checked; anything but
				// '~' returns false.
				this._recentansi--;
				switch(key.KeyChar)
				{
					case '~':
						return true;
				}
			}
			return false;
		}
		
		private void SetEscape(bool value)
		{
			if(this._escaped != value)
			{
				this._escaped = value;
				// Only the corner cell is redrawn, because it is the only cell GetLocation marks.
				_ycf.DrawLocation(_ycf._screenWidth-1,_ycf._screenHeight-1);
			}
		}
		
		public override char? GetLocation(int x, int y)
		{
			if(x == _ycf._screenWidth - 1 && y == _ycf._screenHeight - 1 && _escaped)
			{
				return 'X';
			}
			return null;
		}
	}
}
