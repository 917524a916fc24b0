/*
 * Prints the name of each key it receives, pauses one second, and always reports the key as
 * handled.
 */
using System;
using System.Threading;

namespace YCF.Layers
{
	public class Catchall : Layer
	{
		public Catchall(YCF ycf)
			: base(ycf)
		{
		}
		
		public override bool HandleKeypress(ConsoleKeyInfo key)
		{
			Console.WriteLine("UKP: " + key.Key);
			Thread.Sleep(1000);
			return true;
		}
	}
}
