using System;
using System.Text;

namespace Shell.NET.Banner
{
	public partial class App
	{
		//
		// Summary:
		//     Turns the banner a quarter turn clockwise, so the text runs down the page;
		//     shorter lines count as padded with spaces.
		private string[] Rotate(string[] lines)
		{
			int width = 0;
			foreach (string line in lines)
				width = Math.Max(width, line.Length);

			string[] rotated = new string[width];
			for (int col = 0; col < width; col++)
			{
				StringBuilder sb = new StringBuilder();
				// The bottom line comes first, so the tops of the letters face right.
				for (int row = lines.Length - 1; row >= 0; row--)
					sb.Append(col < lines[row].Length ? lines[row][col] : ' ');
				rotated[col] = sb.ToString();
			}
			return rotated;
		}
	}
}
