/*
 * Carries the settings for rendering one document: the output path and the format implied by its
 * extension, header and footer texts, page-number placement, page size and margins in points, a
 * running chapter counter and the table of contents filled during rendering. The print-area
 * properties are computed from PageArea and the margins on each read, so changing a margin moves
 * every bound. The page-event handler reads the header, footer and page-number settings at the end
 * of each page and adds chapter and section titles to TOC.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace DALDELIO.Tools.Printing {
  /// <summary>
  /// This class describes the parameters that are used when we
  /// want to print a document that conforms to such an API.
  /// One can set the properties to set the output options of
  /// the final document.
  /// </summary>
  [CLSCompliant(false)]
  public class DocumentParameters {
	#region Output

		public string OutputFile { get; set; }
		public string OutputDirectory { get { return System.IO.Path.GetDirectoryName(OutputFile); } }
		/// <summary>
		/// The extension is lower-cased before the comparison, so Report.PDF also counts as PDF
		/// mode.
		/// </summary>
		public bool PdfMode { get { return System.IO.Path.GetExtension(OutputFile).ToLowerInvariant() == ".pdf"; } }
		public bool RtfMode { get { return System.IO.Path.GetExtension(OutputFile).ToLowerInvariant() == ".rtf"; } }

	#endregion

	#region Print Options

		public bool PrintHeadersFooters { get; set; }
		public bool PrintCoverPage { get; set; }
		public bool PrintTOC { get; set; }
		/// <summary>
		/// Page range for headers and footers; zero leaves that end open, so a first page of 2 with
		/// a last page of 0 skips only page 1.
		/// </summary>
		public int HeaderFooterFirstPage { get; set; }
		public int HeaderFooterLastPage { get; set; }
		public string TextHeaderLeft { get; set; }
		public string TextHeaderRight { get; set; }
		public string TextHeaderCenter { get; set; }
		public string TextFooterLeft { get; set; }
		public string TextFooterRight { get; set; }
		public string TextFooterCenter { get; set; }
		/// <summary>
		/// Composite format that receives the page number; the special value #ROMAN# gives
		/// lower-case Roman numerals with no total appended.
		/// </summary>
		public string PageNumberText { get; set; }
		public PageNumberPositions PageNumberPosition { get; set; }

	#endregion

	#region Document Properties and Layout

		public float MarginLeft { get; set; }
		public float MarginTop { get; set; }
		public float MarginRight { get; set; }
		public float MarginBottom { get; set; }
		public iTextSharp.text.Rectangle PageArea { get; set; }

		/// <summary>
		/// Adds fixed padding inside the margins: 5 points on three sides and 20 at the bottom.
		/// </summary>
		public float PrintPageMarginLeft { get { return MarginLeft + 5; } }
		public float PrintPageMarginTop { get { return MarginTop + 5; } }
		public float PrintPageMarginRight { get { return MarginRight + 5; } }
		public float PrintPageMarginBottom { get { return MarginBottom + 20; } }

		public float PrintPageLeft { get { return PageArea.Left + PrintPageMarginLeft; } }
		/// <summary>
		/// With A4 (595 wide) and 3.5 cm side margins (about 99.2 points) plus 5 points of padding,
		/// left is about 104.2 and right about 490.8, so PrintPageWidth is about 386.6.
		/// </summary>
		public float PrintPageRight { get { return PageArea.Left + PageArea.Width - PrintPageMarginRight; } }
		public float PrintPageTop { get { return PageArea.Top - PrintPageMarginTop; } }
		/// <summary>
		/// Measured upward from PageArea.Bottom, so with A4 (842 high) and 1.5 cm margins (about
		/// 42.5) the bottom sits near 0 + 62.5.
		/// </summary>
		public float PrintPageBottom { get { return PageArea.Bottom + PrintPageMarginBottom; } }
		public float PrintPageWidth { get { return PrintPageRight - PrintPageLeft; } }
		public float PrintPageHeight { get { return PrintPageTop - PrintPageBottom; } }

	#endregion

	#region Internal Data

		public DocWriter Writer { get; set; }

		public int ChapterId { get; set; }

	#endregion

	#region Table Of Contents

		public TableOfContents TOC { get; private set; }

	#endregion

	#region Constructors

		public DocumentParameters() {
			OutputFile = "MyDocument.pdf";
			PrintHeadersFooters = true;
			PrintCoverPage = true;
			PrintTOC = true;

			PageArea = PageSize.A4;
			MarginLeft = CmToPoint(3.5);
			MarginTop = CmToPoint(1.5);
			MarginRight = CmToPoint(3.5);
			MarginBottom = CmToPoint(1.5);
			ChapterId = 1;

			TextHeaderLeft = "";
			TextHeaderRight = "";
			TextHeaderCenter = "";
			// Weekday and month names come from the current culture at the moment of construction.
			TextFooterLeft = String.Format("{0:dddd d MMMM yyyy}", DateTime.Now);
			TextFooterRight = "";
			TextFooterCenter = "";
			PageNumberText = " {0} / ";
			PageNumberPosition = PageNumberPositions.BottomRight;

			TOC = new TableOfContents();
		}

	#endregion

	#region Layout mang

		public float CmToPoint(double cm) {
			// 72 points per inch divided by 2.54 cm per inch, so 3.5 cm gives about 99.2 points.
			return (float)(72 * (cm/2.54));
		}

		public void NewPage(Document doc) {
			doc.NewPage();
		}

	#endregion

	#region Text Formatting

		public virtual string Text(string text) {
			return text;
		}

		public virtual string Text(string format, params object[] args) {
			return String.Format(format, args);
		}

		/// <summary>
		/// Increments before returning, so with the initial value 1 the first call yields 2.
		/// </summary>
		public int NextChapterId() {
			ChapterId++;
			return ChapterId;
		}

	#endregion

	}
}
