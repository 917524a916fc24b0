/*
 * Owns the screen size, the layer list and a cursor stack, and routes every key and drawn cell
 * through the layers. Run reads keys into InjectKey, which offers each key to the layers from last
 * to first until one returns true. GetLocation composes a cell the same way, taking the first
 * non-null character from the topmost visible layer. Draw, DrawLine and DrawLocation write
 * composed cells, pushing the cursor before moving it and popping it afterwards, so SaveCursor and
 * LoadCursor must pair. Initialize must run before Clear, ShowSplash or Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using YCF.Layers;

namespace YCF
{
	public class YCF
	{
		public Version _version = new Version(0, 2, 2);
		public Text _buffer;
		public int _screenHeight;
		public int _screenWidth;

		/// <summary>
		/// Stack.Pop throws on an empty stack, so every LoadCursor needs an earlier SaveCursor.
		/// </summary>
		public Stack<Point> _cursorLocation;
		public List<Layer> _layers;
		
		public YCF()
		{
			
		}
		
		public int CursorX
		{
			get{ return Console.CursorLeft; }
			// Setting one axis reads the other from the console, so that axis keeps its value.
			set{ Console.SetCursorPosition(value,this.CursorY); }
		}
		
		public int CursorY
		{
			get{ return Console.CursorTop; }
			set{ Console.SetCursorPosition(this.CursorX,value); }
		}
		
		public Point Cursor
		{
			get
			{
				return new Point(Console.CursorLeft,Console.CursorTop);
			}
			
			set
			{
				Console.SetCursorPosition(value.X,value.Y);
			}
		}

		public void Initialize()
		{
			this._cursorLocation = new Stack<Point>();
			this.Cursor = new Point(0,0);
			
			this._layers = new List<Layer>();
			
			// Layer order is priority: later layers get keys first and draw over earlier ones, so
			// Catchall comes first as the bottom layer and gets only the keys no other layer takes.
			this._layers.Add(new Catchall(this));
			this._layers.Add(new Text(this));
			this._layers.Add(new Movement(this));
			this._layers.Add(new Editor(this));
			this._layers.Add(new Control(this));

			for(int i = 0; i < this._layers.Count; i++)
			{				
				// Text sizes its grid here, so CheckEnvironment must have settled both dimensions
				// first.
				this._layers[i].SetScreenSize(this._screenWidth,this._screenHeight);
			}
		}

		public bool CheckEnvironment()
		{
			if(Environment.GetEnvironmentVariable("TERM") == "vt100")
			{
				Console.WriteLine("You must set your terminal type to something besides 'vt100' before running.\nEg: export TERM=\"xterm\"\n");
				return false;
			}
			// A size given by -size takes precedence; COLUMNS and ROWS (or else LINES, as shells
			// name it) are read only when either dimension is still zero.
			if(this._screenWidth == 0 || this._screenHeight == 0)
			{
				// A missing or non-numeric variable makes TryParse fail, and startup stops.
				if(!int.TryParse(Environment.GetEnvironmentVariable("COLUMNS"), out this._screenWidth) ||
					!int.TryParse(Environment.GetEnvironmentVariable("ROWS") ?? Environment.GetEnvironmentVariable("LINES"), out this._screenHeight))
				{
					Console.WriteLine("YCF cannot auto-detect your window size. Try setting it manually.\n");
					return false;
				}
			}
			return true;
		}
		
		public void Clear()
		{
			Console.Clear();
			for(int i = 0; i < this._layers.Count; i++)
			{
				this._layers[i].Clear();
			}
			this.Cursor = new Point(0,0);
		}
		
		public void ShowSplash(int seconds)
		{
			Layer splash = new Splash(this);
			// Added last, the splash draws over every other layer until it is removed; the second
			// Draw repaints without it.
			this._layers.Add(splash);
			this.Draw();
			Thread.Sleep(seconds * 1000);
			this._layers.Remove(splash);			
			this.Draw();
		}

		public void Scroll()
		{
			this.Scroll(true,false);
		}
		
		public void Scroll(bool savecursor,bool scrollwindow)
		{
			for(int i = 0; i < _layers.Count; i++)
			{
				this._layers[i].Scroll();
			}
			// With savecursor the cursor returns to where it was after the newline scrolls the
			// window; with false, as Enter uses, it stays where WriteLine leaves it.
			if(savecursor)
				this.SaveCursor();
			if(scrollwindow)
				Console.WriteLine();
			if(savecursor)
				this.LoadCursor();
		}
		
		public bool InjectKey(ConsoleKeyInfo key)
		{
			for(int i = this._layers.Count -1; i >= 0; i--)
			{
				if(this._layers[i].HandleKeypress(key))
					return true;
			}
			return false;
		}
		
		public void SaveCursor()
		{
			this._cursorLocation.Push(Cursor);
		}
		
		public void LoadCursor()
		{
			this.Cursor = this._cursorLocation.Pop();
		}
		
		public void Draw()
		{
			string output = "";
			for(int y = 0; y < this._screenHeight; y++)
			{
				for(int x = 0; x < this._screenWidth; x++)
				{
					char? point = this.GetLocation(x,y);
					if(point != null)
						output += point;
					else
						output += ' ';
				}
			}
			if(output.Length != this._screenWidth * this._screenHeight)
			{
				Console.WriteLine("I've lost my seagull!");
				Thread.Sleep(3000);
			}
			this.SaveCursor();
			// The full grid is written from the top-left as one string, with no newlines; each row
			// fills the width exactly.
			this.Cursor = new Point(0,0);
			Console.Write(output);
			this.LoadCursor();
		}
		
		public void DrawLine(int y)
		{
			string output = "";
			for(int x = 0; x < this._screenWidth; x++)
			{
				char? point = this.GetLocation(x,y);
				if(point != null)
					output += point.Value;
				else
					output += ' ';
			}
			this.SaveCursor();
			this.Cursor = new Point(0,y);
			Console.Write(output);
			this.LoadCursor();
		}
		
		public void DrawLocation(int x, int y)
		{
			DrawLocation(x,y,true);
		}
		
		public void DrawLocation(int x, int y, bool savecursor)
		{
			if(savecursor)
				this.SaveCursor();
			char? point;
			this.Cursor = new Point(x,y);
			point = this.GetLocation(x,y);
			// Only an unsaved write in the bottom-right cell scrolls the layers and window,
			// keeping the cursor position.
			if(this.CursorX == this._screenWidth - 1 &&
				this.CursorY == this._screenHeight - 1 && !savecursor)
			{
				Console.Write(point.HasValue ? point : ' ');
				this.Scroll(true,true);
			}
			else
			{
				Console.Write(point.HasValue ? point : ' ');
			}
			if(savecursor)
				this.LoadCursor();
		}
		
		public char? GetLocation(int x, int y)
		{	
			// Hidden layers are skipped, so a lower layer's character shows through.
			for(int i = _layers.Count -1; i >= 0; i--)
			{
				if(this._layers[i]._hide)
					continue;
				char? point = this._layers[i].GetLocation(x,y);
				if(point != null)
					return point.Value;
			}	
			return null;
		}
		
		public void Run()
		{			
			bool running = true;
			while(running)
			{
				// Passing true stops the console echoing the key, so only what the layers draw
				// appears.
				ConsoleKeyInfo key = Console.ReadKey(true);				
				this.InjectKey(key);
			}
		}
			
		public void Debug(string data)
		{
			Console.WriteLine(data);
			Thread.Sleep(2500);
		}
	}
}
