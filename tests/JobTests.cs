/*
 * Drives YCF.exe through Terminal, which runs it in a tmux pane and polls, for up to ten seconds,
 * until the captured screen and cursor match. Each test opens a fresh session with Start, types or
 * presses keys, then calls Expect with the trimmed screen text and the cursor column and row.
 * Start already waits for the splash and then the blank screen, so every session begins empty at
 * 0,0.
 */
using System;
using Xunit;

namespace YCF.Tests
{
	/// <summary>
	/// One test for each job of JOBS.md, run through the real YCF.exe in a 40x10 terminal, and
	/// the rules those jobs rest on.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Pads a row out to column 39, the last of 40, so an expected screen can place a character
		/// in the bottom-right cell.
		/// </summary>
		private static readonly string Row = new string(' ', 39);

		[Fact]
		public void StartWithSizeShowsSplashThenBlankScreen()
		{
			// The empty body is the test: Start fails unless the splash and then the blank screen
			// appear.
			using(Terminal.Start())
			{
			}
		}

		[Fact]
		public void StartWithSizeFromEnvironment()
		{
			// With no -size option, the size can only come from the variables passed to env.
			using(Terminal.Start("COLUMNS=40 ROWS=10", ""))
			{
			}
			// A shell gives the height as LINES.
			using(Terminal.Start("-u ROWS COLUMNS=40 LINES=10", ""))
			{
			}
		}

		[Fact]
		public void RefusalsAtStart()
		{
			string vt100 = Terminal.Run("mono", new[] { Terminal.Exe, "-size=40x10" }, ("TERM", "vt100"));
			Assert.Contains("You must set your terminal type to something besides 'vt100' before running.", vt100);

			// With no -size and no COLUMNS, ROWS or LINES there is no size to find; -foo has no
			// value, and -bar is not an option.
			string options = Terminal.Run("mono", new[] { Terminal.Exe, "-foo", "-bar=1" },
				("TERM", "xterm"), ("COLUMNS", null), ("ROWS", null), ("LINES", null));
			Assert.Contains("Unknown option \"foo\" or missing arguments.", options);
			Assert.Contains("Unknown option \"bar\".", options);
			Assert.Contains("YCF cannot auto-detect your window size. Try setting it manually.", options);
		}

		[Fact]
		public void TypingWritesAtCursorAndWrapsAfterLastColumn()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("Ab");
				terminal.Expect("Ab", 2, 0);
				terminal.Press("Left", "Left");
				// Typing overwrites: from 0,0 the blank replaces A, the 39 x fill columns 1 to 39
				// over b, and y wraps to row 1, leaving the cursor at 1,1.
				terminal.Type(" " + new string('x', 39) + "y");
				terminal.Expect(" " + new string('x', 39) + "\ny", 1, 1);
			}
		}

		[Fact]
		public void BackspaceErasesUnderOrLeftOfCursorAndStopsAtColumnZero()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("abc");
				// With the cursor on c, Backspace erases c and stays at 2; the next Backspace
				// finds nothing under the cursor, so it erases b and moves to 1.
				terminal.Press("Left", "BSpace");
				terminal.Expect("ab", 2, 0);
				terminal.Press("BSpace");
				terminal.Expect("a", 1, 0);
				// The first erases a, and the second does nothing at column 0.
				terminal.Press("BSpace", "BSpace");
				terminal.Type("z");
				terminal.Expect("z", 1, 0);
			}
		}

		[Fact]
		public void ArrowsMoveOneCellAndStopAtEdges()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Press("Right", "Down");
				terminal.Expect("", 1, 1);
				// The second Left and the second Up hit an edge, so only the last Right moves:
				// 1,0.
				terminal.Press("Left", "Left", "Up", "Up", "Right");
				terminal.Expect("", 1, 0);
			}
		}

		[Fact]
		public void EnterGoesToNextRowAndScrollsOnLastRow()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("ab");
				terminal.Press("Enter");
				terminal.Expect("ab", 0, 1);
				// These reach row 9; the Enter after z scrolls, so ab leaves the screen and z
				// moves up to row 8.
				terminal.Press("Enter", "Enter", "Enter", "Enter", "Enter", "Enter", "Enter", "Enter");
				terminal.Type("z");
				terminal.Press("Enter");
				terminal.Expect("\n\n\n\n\n\n\n\nz", 0, 9);
				// The text scrolled too: a redraw from it shows the same.
				terminal.Escape();
				terminal.Type("d");
				terminal.Expect("\n\n\n\n\n\n\n\nz", 0, 9);
			}
		}

		[Fact]
		public void TypingInBottomRightCellScrolls()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("top");
				// End on an empty row goes to column 39, so Z lands in the bottom-right cell,
				// wraps and scrolls top away.
				terminal.Press("Down", "Down", "Down", "Down", "Down", "Down", "Down", "Down", "Down", "End");
				terminal.Type("Z");
				terminal.Expect("\n\n\n\n\n\n\n\n" + Row + "Z", 0, 9);
				terminal.Escape();
				terminal.Type("d");
				terminal.Expect("\n\n\n\n\n\n\n\n" + Row + "Z", 0, 9);
			}
		}

		[Fact]
		public void HomeAndEndWithSecondPressAndEmptyRow()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("  ab");
				// Home first goes to the first non-blank (2), then to 0; End first goes past the
				// last non-blank (4), then to 39.
				terminal.Press("Home");
				terminal.Expect("  ab", 2, 0);
				terminal.Press("Home");
				terminal.Expect("  ab", 0, 0);
				terminal.Press("End");
				terminal.Expect("  ab", 4, 0);
				terminal.Press("End");
				terminal.Expect("  ab", 39, 0);
				terminal.Press("Down", "End");
				terminal.Expect("  ab", 39, 1);
				terminal.Press("Home");
				terminal.Expect("  ab", 0, 1);
			}
		}

		[Fact]
		public void LineEditingKeys()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("hello world");
				// Five Lefts put the cursor on w; Ctrl+U drops what is left of it and pulls world
				// to column 0.
				terminal.Press("Left", "Left", "Left", "Left", "Left", "C-u");
				terminal.Expect("world", 0, 0);
				terminal.Press("End", "C-a");
				terminal.Expect("world", 0, 0);
				terminal.Press("Right", "Right", "C-k");
				terminal.Expect("wo", 2, 0);
				// Ctrl+U at column 0 moves nothing.
				terminal.Press("C-a", "C-u");
				terminal.Type("z");
				terminal.Expect("zo", 1, 0);
			}
		}

		[Fact]
		public void EscapeModeShowsXUntilEscapeAgainOrNextKey()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Escape();
				terminal.Press("Escape");
				terminal.Expect("", 0, 0);
				terminal.Escape();
				// A key that is no command ends escape mode and is typed.
				terminal.Type("a");
				terminal.Expect("a", 1, 0);
			}
		}

		[Fact]
		public void EscapeCClearsAndEscapeDRedrawsFromText()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("ab");
				terminal.Escape();
				terminal.Type("c");
				terminal.Expect("", 0, 0);
				terminal.Type("cd");
				// Escape c emptied the screen; the redraw keeps cd but drops the Tab report, so
				// the report is not part of the text.
				terminal.Press("Tab");
				terminal.Expect("cdUKP: Tab", 0, 1);
				terminal.Escape();
				terminal.Type("d");
				terminal.Expect("cd", 0, 1);
			}
		}

		[Fact]
		public void TypedEscapeSequencesMoveTheCursor()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("ab");
				terminal.Sequence("D");
				terminal.Expect("ab", 1, 0);
				terminal.Sequence("B");
				terminal.Expect("ab", 1, 1);
				terminal.Sequence("C");
				terminal.Expect("ab", 2, 1);
				terminal.Sequence("A");
				terminal.Expect("ab", 2, 0);
				// On ab the first non-blank is column 0, so this Home goes there.
				terminal.Sequence("1");
				terminal.Expect("ab", 0, 0);
				// The "~" after "[ 4" is swallowed, not typed.
				terminal.Sequence("4");
				terminal.Type("~");
				terminal.Expect("ab", 2, 0);
			}
		}

		[Fact]
		public void UnknownKeyIsReportedAndTypingGoesOn()
		{
			using(Terminal terminal = Terminal.Start())
			{
				terminal.Type("a");
				terminal.Press("Tab");
				terminal.Type("b");
				// The report leaves the cursor at the start of the next row, where b is typed.
				terminal.Expect("aUKP: Tab\nb", 1, 1);
			}
		}
	}
}
