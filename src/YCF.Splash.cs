/*
 * Shows the version on the top row and the author line beneath it, leaving every other cell to
 * lower layers.
 */
namespace YCF
{
	public class Splash : Layer
	{
		string[] data = new string[2];
		
		public Splash(YCF ycf)
			: base(ycf)
		{
			
		}
		
		public override char? GetLocation(int x, int y)
		{
			data[0] = "YCF-" + _ycf._version.ToString();
			data[1] = "By DrareNex";
			// Cells beyond either string's length, and rows below the second, return null.
			if(y < data.Length && x < data[y].Length)
				return data[y][x];
			return null;
		}
	}
}
