/*
 * Converts RTF text to a simple HTML string. ToHtml parses the text with NRtfTree, builds an
 * RtfState from the document's font and colour tables, and walks the top-level nodes from the
 * first paragraph-reset keyword onward. Keywords change the current font in that state, and groups
 * save and restore it through a stack. Each escaped character or symbol is written inside its own
 * font tags, using the font current at that point. The translator keeps no state between calls, so
 * the single shared instance can be reused.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Net.Sgoliver.NRtfTree.Core;
using DALDELIO.Drawing;

namespace DALDELIO.IO
{
	public class RtfTranslator
	{
		/// <summary>
		/// Shared instance; the constructor is private and every call builds its own tree and
		/// state.
		/// </summary>
		public static readonly RtfTranslator Instance = new RtfTranslator();

		private class RtfFont
		{
			public bool Bold;
			public bool Italic;
			public bool Underline;
			public string Typeface;
			public int Size;
			public Color Color;

			public RtfFont(string typeface, int size, Color color, bool bold, bool italic, bool underline)
			{
				Typeface = typeface;
				Size = size;
				Color = color;
				Bold = bold;
				Italic = italic;
				Underline = underline;
			}

			public void BeginHtml(StringBuilder code)
			{
				// Size is divided by 8 with integer truncation, so the default 10 gives size 1 and
				// an fs value of 24 gives 3.
				code.AppendFormat("<font face='{0}' size='{1}' color='{2}'>", Typeface, Size / 8, ColorUtil.GetHtmlColor(Color));
				if (Bold) code.Append("<b>");
				if (Italic) code.Append("<i>");
				if (Underline) code.Append("<u>");
			}

			public void EndHtml(StringBuilder code)
			{
				if (Bold) code.Append("</b>");
				if (Italic) code.Append("</i>");
				if (Underline) code.Append("</u>");
				code.Append("</font>");
			}
		}

		private class RtfState
		{
			private string[] MyFonts;
			private Color[] MyColors;
			private RtfFont MyRtfFont;
			private Stack<RtfFont> MyRtfFonts = new Stack<RtfFont>();

			public RtfState(RtfTree tree)
			{
				MyFonts = tree.GetFontTable();
				MyColors = tree.GetColorTable();
				// Starts with the first font and the first colour at size 10, so both tables must
				// hold at least one entry.
				MyRtfFont = new RtfFont(MyFonts[0], 10, MyColors[0], false, false, false);
			}

			public void BeginHtml(StringBuilder html)
			{
				html.Append("<html><head></head><body>");
				MyRtfFont.BeginHtml(html);
			}

			public void EndHtml(StringBuilder html)
			{
				MyRtfFont.EndHtml(html);
				html.Append("</body></html>");
			}

			public void BeginHtmlFont(StringBuilder html)
			{
				MyRtfFont.BeginHtml(html);
			}

			public void EndHtmlFont(StringBuilder html)
			{
				MyRtfFont.EndHtml(html);
			}

			public void PushFont()
			{
				MyRtfFonts.Push(MyRtfFont);
				// The pushed font stays unchanged; keywords inside the group edit this copy, and
				// PopFont brings the saved one back.
				MyRtfFont = new RtfFont(MyRtfFont.Typeface, MyRtfFont.Size, MyRtfFont.Color, MyRtfFont.Bold, MyRtfFont.Italic, MyRtfFont.Underline);
			}

			public void PopFont()
			{
				// A pop with nothing saved leaves the current font as it is.
				if (MyRtfFonts.Count > 0) {
					MyRtfFont = MyRtfFonts.Pop();
				}
			}

			public void Update(RtfTreeNode node, StringBuilder html)
			{
				switch (node.NodeKey) {
					case "f":
						// Font and colour indices past the end of their tables are ignored, and
						// the previous value is kept.
						if (node.Parameter >= MyFonts.Length) break;
						MyRtfFont.Typeface = MyFonts[node.Parameter];
						break;
					case "cf":
						if (node.Parameter >= MyColors.Length) break;
						MyRtfFont.Color = MyColors[node.Parameter];
						break;
					case "fs":
						MyRtfFont.Size = node.Parameter;
						break;
					case "b":
						// A bare keyword turns the style on; with a parameter only 1 turns it on,
						// so b0 turns it off.
						MyRtfFont.Bold = node.HasParameter ? node.Parameter == 1 : true;
						break;
					case "i":
						MyRtfFont.Italic = node.HasParameter ? node.Parameter == 1 : true;
						break;
					case "ul":
						MyRtfFont.Underline = true;
						break;
					case "ulnone":
						MyRtfFont.Underline = false;
						break;
					case "par":
						html.Append("<br>");
						break;
				}
			}
		}

		public string ToHtml(string rtf)
		{
			RtfTree tree = new RtfTree();
			tree.LoadRtfText(rtf);
			RtfState state = new RtfState(tree);
			return Translate(tree, state);
		}

		private RtfTranslator()
		{
		}

		private string Translate(RtfTree tree, RtfState state)
		{
			StringBuilder html = new StringBuilder();
			state.BeginHtml(html);
			// Only the first pard among the top-level children starts translation; with none, the
			// output holds just the page wrapper and the default font tags.
			for (int i = 0; i < tree.RootNode.FirstChild.ChildNodes.Count; i++)
			{
				RtfTreeNode node = tree.RootNode.FirstChild.ChildNodes[i];
				if (node.NodeKey == "pard") {
					TranslateText(state, html, tree.RootNode.FirstChild, i);
					break;
				}
			}
			state.EndHtml(html);
			return html.ToString();
		}

		private void TranslateText(RtfState state, StringBuilder html, RtfTreeNode node, int position)
		{
			for (int i = position; i < node.ChildNodes.Count; i++) {
				RtfTreeNode nextNode = node.ChildNodes[i];
				switch (nextNode.NodeType) {
					case RtfNodeType.Group:
						state.PushFont();
						TranslateText(state, html, nextNode, 0);
						state.PopFont();
						break;
					case RtfNodeType.Control:
						if (nextNode.NodeKey == "'") {
							state.BeginHtmlFont(html);
							html.Append((char)nextNode.Parameter);
							state.EndHtmlFont(html);
						}
						break;
					case RtfNodeType.Keyword:
						state.Update(nextNode, html);
						break;
					case RtfNodeType.Symbol:
						state.BeginHtmlFont(html);
						html.Append(nextNode.NodeKey);
						state.EndHtmlFont(html);
						break;
				}
			}
		}
	}
}
