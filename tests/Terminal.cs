using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace YCF.Tests
{
	/// <summary>
	/// YCF.exe run under Mono in a detached 40x10 tmux session on a socket of its own, typed at
	/// with send-keys and read with capture-pane, as a user would see it.
	/// </summary>
	public sealed class Terminal : IDisposable
	{
		public static readonly string Exe = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
			"../../../../src/bin/Debug/net48/YCF.exe"));

		private readonly string _socket = "ycf-" + Guid.NewGuid().ToString("N");

		/// <summary>
		/// Starts the program with the given environment and options, and waits for the splash and
		/// then for the blank screen with the cursor at 0,0.
		/// </summary>
		public static Terminal Start(string environment = "", string options = "-size=40x10")
		{
			Terminal terminal = new Terminal();
			terminal.Tmux("new-session", "-d", "-x", "40", "-y", "10",
				"env " + environment + " mono " + Exe + " " + options);
			terminal.Expect("YCF-0.2.2\nBy DrareNex", 0, 0);
			terminal.Expect("", 0, 0);
			return terminal;
		}

		/// <summary>The pane's rows with their trailing blanks dropped, and no trailing empty rows.</summary>
		public string Screen
		{
			get
			{
				string[] rows = Tmux("capture-pane", "-p").Split('\n');
				return string.Join("\n", rows.Select(row => row.TrimEnd())).TrimEnd('\n');
			}
		}

		public string Cursor
		{
			get { return Tmux("display", "-p", "#{cursor_x},#{cursor_y}").Trim(); }
		}

		public void Type(string text)
		{
			Tmux("send-keys", "-l", text);
		}

		public void Press(params string[] keys)
		{
			Tmux(new[] { "send-keys" }.Concat(keys).ToArray());
		}

		/// <summary>Presses Escape and waits for the "X" of escape mode.</summary>
		public void Escape()
		{
			Press("Escape");
			Until(() => Screen.EndsWith("X"), "the X of escape mode");
		}

		/// <summary>Types Escape, "[" and the key, waiting after each so they are read apart.</summary>
		public void Sequence(string key)
		{
			Escape();
			Type("[");
			Until(() => !Screen.EndsWith("X"), "the X gone");
			Type(key);
		}

		public void Expect(string screen, int x, int y)
		{
			Until(() => Screen == screen && Cursor == x + "," + y,
				"screen:\n" + screen + "\ncursor " + x + "," + y);
		}

		public void Until(Func<bool> condition, string expected)
		{
			DateTime deadline = DateTime.Now.AddSeconds(10);
			while(!condition())
			{
				if(DateTime.Now > deadline)
					Assert.Fail("Expected " + expected + "\nbut the screen is:\n" + Screen + "\ncursor " + Cursor);
				Thread.Sleep(100);
			}
		}

		/// <summary>Runs a program to its end and returns what it wrote to standard output.</summary>
		public static string Run(string file, string[] arguments, params (string Name, string Value)[] environment)
		{
			ProcessStartInfo start = new ProcessStartInfo(file) { RedirectStandardOutput = true };
			foreach(string argument in arguments)
				start.ArgumentList.Add(argument);
			// A null value takes the variable out of the environment.
			foreach((string name, string value) in environment)
			{
				if(value == null)
					start.Environment.Remove(name);
				else
					start.Environment[name] = value;
			}
			using(Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		private string Tmux(params string[] arguments)
		{
			return Run("tmux", new[] { "-L", _socket, "-f", "/dev/null" }.Concat(arguments).ToArray());
		}

		public void Dispose()
		{
			Tmux("kill-server");
		}
	}
}
