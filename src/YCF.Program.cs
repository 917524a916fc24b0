using System;

namespace YCF
{
	public class Program
	{	
		public static void Main(string[] args)
		{
			YCF ycf = new YCF();
			
			ParseArguments(args,ycf);
			
			// The screen size must be known before Initialize, because every layer sizes its
			// buffer from it.
			if(!ycf.CheckEnvironment()) return;
			
			ycf.Initialize();			
			ycf.Clear();
			ycf.ShowSplash(3);
			ycf.Run();
		}
		
		private static void ParseArguments(string[] args, YCF ycf)
		{
			for(int i = 0; i < args.Length; i++)
			{				
				// An argument counts as an option only when it starts with "-"; anything else is
				// ignored.
				if(args[i].Length > 0 && args[i].Substring(0,1) == "-")
				{
					if(args[i].IndexOf("=") < 0)
					{
						string arg = args[i].Substring(1);
						switch(arg)
						{
							default:
								System.Console.WriteLine("Unknown option \"" + arg + "\" or missing arguments.\n");
							break;
						}
					}
					else
					{
						// For "-size=80x24" this gives the name "size" and the value "80x24".
						string arg = args[i].Substring(1,args[i].IndexOf("=")-1);
						string value = args[i].Substring(args[i].IndexOf("=")+1,args[i].Length - (args[i].IndexOf("=")+1));
						switch(arg)
						{
							case "size":
								// "80x24" sets the width to 80 and the height to 24; the part
								// before the "x" is the width. A missing or non-numeric part
								// leaves 0, so the size is taken from the environment.
								int.TryParse(value.Substring(0,Math.Max(value.IndexOf("x"),0)), out ycf._screenWidth);
								int.TryParse(value.Substring(value.IndexOf("x")+1), out ycf._screenHeight);
							break;
							default:
								System.Console.WriteLine("Unknown option \"" + arg + "\".\n");
							break;
						}
					}
				}
			}
		}
	}
}
