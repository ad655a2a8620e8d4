/*
 * Turns each command-line argument into banner lines and writes them to standard output. The
 * constructor registers the options, and AdjustCmdLineOptions copies them into the shared font and
 * image-drawer fields that CreateBanner later reads. Each argument is drawn either as text through
 * the font or, with -i, as an image file path. With -i and -H, the image is sampled into coloured
 * HTML. Plain-text output is rotated when -v is given.
 */
using System;
using System.Collections;
using System.Text;
using DALDELIO.App;
using System.Drawing;

namespace Shell.NET.Banner
{
	//
	// Summary:
	//     The Banner.AsciiArtApp class implements the Banner command line application.
	public partial class App : CmdLineApp
	{
		private bool m_vertical;
		private bool m_image;

		private bool IsHtmlMode;

		//
		// Summary:
		//     The main entry point for the application.
		[STAThread]
		private static void Main(string[] args)
		{
			CmdLineApp app = new App();
			// Enter's result becomes the process exit code.
			Environment.Exit(app.Enter(args));
		}

		private AsciiArtFont m_font = new AsciiArtFont1();
		private AsciiArtImage m_drawer = new AsciiArtImage();

		//
		// Summary:
		//     Initializes a new instance of the Banner.AsciiArtApp type.
		protected App()
			: base()
		{
			AddCmdLineOption("html", 'H', false, false, "false", "-H", "use html output format.");
			AddCmdLineOption("dot", 'd', true, false, "*", "-d char", "determine the dot character.");
			AddCmdLineOption("height", 'h', true, false, "", "-h height", "height of the output image.");
			AddCmdLineOption("image", 'i', false, false, "false", "-i", "convert images to text.");
			AddCmdLineOption("reverse", 'r', false, false, "false", "-r", "reverse text or source image.");
			AddCmdLineOption("selfdot", 's', false, false, "false", "-s", "self-dot characters.");
			AddCmdLineOption("unknown", 'u', true, false, "?", "-u char", "determine the unknown characters replacement.");
			AddCmdLineOption("vertical", 'v', false, false, "false", "-v", "vertical output.");
			AddCmdLineOption("width", 'w', true, false, "", "-w width", "width of the output image.");
		}

		//
		// Summary:
		//     Gets the Banner.AsciiArtApp usage lines.
		protected override string[] UsageLines
		{
			get
			{
				string[] usage = new string[] {
					"usage: Banner [options] text+"
				};
				return usage;
			}
		}

		//
		// Summary:
		//     Adjust all command line options in the Banner.AsciiArtApp type.
		protected override bool AdjustCmdLineOptions()
		{
			if (!base.AdjustCmdLineOptions())
				return false;

			IsHtmlMode = IsOptionSet('H');

			m_font.UseCharAsDot = IsOptionSet('s');
			m_image = IsOptionSet('i');
			m_vertical = IsOptionSet('v');

			m_drawer.Invert = IsOptionSet('r');

			// Only the first character of -d is used, and an empty value keeps the font's existing
			// dot.
			string dot = GetOption('d');
			if (dot.Length > 0)
				m_font.Dot = dot[0];

			string unknown = GetOption('u');
			if (unknown.Length > 0)
				m_font.UnknownChar = unknown[0];

			// A -w value that GetOption cannot turn into a number throws, and the method then
			// returns false. When -w is absent, the default 0 is used.
			try
			{
				m_drawer.MaxWidth = (int)GetOption('w', 0L);
			}
			catch
			{
				return false;
			}

			try
			{
				m_drawer.MaxHeight = (int)GetOption('h', 0L);
			}
			catch
			{
				return false;
			}

			return true;
		}

		//
		// Summary:
		//     The main method in the Banner.AsciiArtApp type.
		protected override int Main()
		{
			// Without at least one trailing argument there is nothing to draw, so usage is shown
			// instead.
			if (m_opttail == null || m_opttail.Length < 1)
			{
				Usage();
				return EXIT_INV_CMDLINE;
			}

			// Each argument gets its own banner, and its lines are written in order.
			foreach (string text in m_opttail)
			{
				string[] lines = CreateBanner(text);

				foreach (string line in lines)
					StdOut.WriteLine("{0}", line);
			}

			return 0;
		}

		private string[] CreateBanner(string text)
		{
			string[] lines;
			if (m_image)
			{
				if (IsHtmlMode)
					lines = CreateHtmlBanner(text);
				else
					lines = CreateImgBanner(text);
			}
			else
			{
				lines = CreateTextBanner(text);
			}

			// HTML lines are markup rather than character rows, so only plain-text banners are
			// rotated.
			if (m_vertical && !IsHtmlMode)
				lines = Rotate(lines);

			return lines;
		}

		private string[] CreateImgBanner(string fname)
		{
			string img = m_drawer.ConvertImage(fname);
			// The converted picture is one newline-separated string, split here into separate
			// lines.
			return img.Split('\n');
		}

		private string[] CreateHtmlBanner(string fname)
		{
			Bitmap img = (Bitmap)Bitmap.FromFile(fname);
			ArrayList list = new ArrayList();

			// Here -w and -h act as sampling steps, raised to at least 1 so the loops always
			// advance. For example, a 100×50 image with -w 4 -h 2 gives 25 rows of 25 cells.
			int wd = Math.Max((int)GetOption('w', 0L), 1), hg = Math.Max((int)GetOption('h', 0L), 1);

			list.Add("<html>");
			list.Add("<body>");
			list.Add("<style>pre{letter-spacing:-4px;word-spacing:-4px;line-height:2px}</style>");
			list.Add("<pre><b><font size='1pt'>");

			for (int y = 0; y < img.Height; y += hg)
			{
				StringBuilder sb = new StringBuilder();
				for (int x = 0; x < img.Width; x += wd)
				{
					// The alpha byte is masked off and the rest is written as six hex digits
					// RRGGBB for the HTML colour.
					sb.Append("<font color='#" + (img.GetPixel(x, y).ToArgb() & 0xFFFFFF).ToString("x6") + "'>");
					// Each sampled pixel becomes one "0" glyph coloured with that pixel's RGB
					// value.
					sb.Append("0");
					sb.Append("</font>");
				}
				list.Add(sb.ToString());
			}
			list.Add("</font></b></pre>");
			list.Add("</body>");
			list.Add("</html>");

			// Passing typeof(string) makes ToArray return a string[] rather than object[].
			return (string[])list.ToArray(typeof(string));
		}

		private string[] CreateTextBanner(string text)
		{
			return m_font.DrawText(text);
		}
	}
}
