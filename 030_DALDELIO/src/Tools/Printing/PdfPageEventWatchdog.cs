/*
 * Receives iText page events while a PDF is written and draws running headers and footers from a
 * DocumentParameters instance. OnOpenDocument must run first, because it sets the font, the direct
 * content layer and the small template that each page-number placement references. At the end of
 * each page, the header and footer are drawn with left, right and center slots, and the page
 * number may take the place of one slot's text. At close, the total is written into the shared
 * template so it shows on every page that placed it; chapter and section events record titles with
 * page numbers into the table of contents.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace DALDELIO.Tools.Printing {
	/// <summary>
	/// This class observes what can happen during PDF rendering, and implements
	/// the current document state to end up in a PDF document.
	/// </summary>
	[CLSCompliant(false)]
	public class PdfPageEventWatchdog : IPdfPageEvent {
		private DocumentParameters MyParameters;

		// indirect reference to content to put page count
		private PdfContentByte cb;

		// PdfTemplate for total page count
		private PdfTemplate template;

		// Font to use for page header and footer
		private BaseFont bf; 

		public PdfPageEventWatchdog(DocumentParameters parameters) {
			MyParameters = parameters;
		}

		public void OnOpenDocument(PdfWriter writer, Document document) {
			try {
				// Helvetica with Windows-1252 encoding, not embedded; PrintHeader, PrintFooter and
				// OnCloseDocument all use these three fields, so they must be set here first.
				bf = BaseFont.CreateFont(BaseFont.HELVETICA,"Cp1252",false);
				cb = writer.DirectContent;
				template = cb.CreateTemplate(50,50);
			}
			catch (DocumentException) {
			}
			catch (System.IO.IOException) {
			}
		}

		public void OnCloseDocument(PdfWriter writer, Document document) {
			// Text written into the template now shows up wherever AddTemplate placed it on
			// earlier pages; the value written as the total is the writer's PageNumber minus one.
			template.BeginText();
			template.SetFontAndSize(bf, 8);
			template.ShowText((writer.PageNumber - 1).ToString());
			template.EndText();
		}

		public void OnParagraph(PdfWriter writer, Document document,float paragraphPosition) {
		}
	
		public void OnEndPage(PdfWriter writer, Document document) {
			if (MyParameters.PrintHeadersFooters == false) return;

			// Zero disables either bound; with a first page of 3, pages 1 and 2 get no header or
			// footer, and with a last page of 10, page 11 onward gets none.
			if((MyParameters.HeaderFooterFirstPage > 0) && (writer.PageNumber < MyParameters.HeaderFooterFirstPage)) return;
			if((MyParameters.HeaderFooterLastPage > 0) && (MyParameters.HeaderFooterLastPage < writer.PageNumber)) return;


			// Print header and footer
			PrintHeader(writer, document);
			PrintFooter(writer, document);
		}

		public void OnSection(PdfWriter writer, Document document,float paragraphPosition, int depth, Paragraph title) {
			// Section titles keep their depth as the TOC level, while OnChapter records every
			// chapter at level 1.
			MyParameters.TOC.Add(title, depth, writer.PageNumber);
		}
	
		public void OnSectionEnd(PdfWriter writer, Document document,float paragraphPosition) {
		}

		public void OnParagraphEnd(PdfWriter writer, Document document,float paragraphPosition) {
		}

		public void OnGenericTag(PdfWriter writer, Document document,Rectangle rect,String text) {
		}

		public void OnChapterEnd(PdfWriter writer, Document document,float paragraphPosition) {
		}

		public void OnChapter(PdfWriter writer, Document document,float paragraphPosition, Paragraph title) {
			MyParameters.TOC.Add(title, 1, writer.PageNumber);
		}

		public void OnStartPage(PdfWriter writer, Document document) { 
		}

		/// <summary>
		/// Draws at 8 points on a baseline MarginTop below the page top; with A4 and the default
		/// 1.5 cm, that is 842 minus 42.5, or 799.5. For each slot, if PageNumberPosition names it,
		/// the page number and total template go there; otherwise that slot's header text is drawn.
		/// A rule is drawn underneath.
		/// </summary>
		void PrintHeader(PdfWriter writer, Document document) {
			string pnLeft = GetPageNumber(writer);
			float widthLeft = bf.GetWidthPoint(pnLeft, 8);

			// Right-placed page numbers are shifted left by this two-digit width on top of their
			// own width, which leaves that space before the right margin for the template drawn
			// after them.
			float margin = bf.GetWidthPoint("00", 8);

		    // Print the three horizontal headers
			string text = MyParameters.TextHeaderLeft;
			float textBase = bf.GetWidthPoint(text, 8);
			string rightText = MyParameters.TextHeaderRight;
			float rightTextBase = bf.GetWidthPoint(rightText, 8);
			string textCenter = MyParameters.TextHeaderCenter;
			float centerTextBase = bf.GetWidthPoint(textCenter, 8);

			// calculate Y positon  
			float posY = MyParameters.PageArea.Height - MyParameters.MarginTop;

			// calculate X position
			float posX = MyParameters.MarginLeft;

			if(MyParameters.PageNumberPosition == PageNumberPositions.TopLeft) {
				if(PrintPageNumber(writer)) {
					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-
					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX + widthLeft, posY);
					}
				}
			} else {
				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(text);       
				cb.EndText();
			}

			if(MyParameters.PageNumberPosition == PageNumberPositions.TopRight) {
				if(PrintPageNumber(writer)) {
					posX = MyParameters.PageArea.Width - MyParameters.MarginRight - widthLeft - 1 -  margin;

					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-

					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX + widthLeft, posY);
					}
				}
			} else {
				// Right text is right-aligned: its measured width plus one point is subtracted
				// from the right margin edge.
				posX = MyParameters.PageArea.Width - MyParameters.MarginRight - rightTextBase - 1;

				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(rightText);       

				cb.EndText();
			}

			if(MyParameters.PageNumberPosition == PageNumberPositions.TopCenter) {
				if(PrintPageNumber(writer)) {
					posX = (MyParameters.PageArea.Width - widthLeft-16) / 2;

					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-

					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX+widthLeft, posY);
					}
				}
			} else {
				// Centered over the full page width rather than over the area between the margins.
				posX = (MyParameters.PageArea.Width - centerTextBase) / 2;

				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(textCenter);       

				cb.EndText();
			}


			// move the pointer in height from top to bottom
			// so objects to look nice
			float ascent = bf.GetAscentPoint("W", 8) + bf.GetDescentPoint("g", 8) + 1;

			// The rule runs from the left margin to one point past the right margin edge, placed
			// the ascent value below the header baseline.
			float x1 = MyParameters.MarginLeft;
			float y1 = posY - ascent;
			float x2 = MyParameters.PageArea.Width - MyParameters.MarginRight + 1;
			float y2 = y1;

			cb.SetColorFill(iTextSharp.text.BaseColor.Black);
			cb.SetColorStroke(iTextSharp.text.BaseColor.Black);

			cb.MoveTo(x1, y1);
			cb.LineTo(x2, y2);
			cb.Stroke();

		}


		/// <summary>
		/// Mirrors PrintHeader for the bottom slots, with the baseline MarginBottom above the page
		/// bottom, about 42.5 points by default.
		/// </summary>
		void PrintFooter(PdfWriter writer, Document document) {
			string pnLeft = GetPageNumber(writer);
			float widthLeft = bf.GetWidthPoint(pnLeft, 8);

			float margin = bf.GetWidthPoint("00", 8);

		    // Print the three horizontal footers
			string text = MyParameters.TextFooterLeft;
			float textBase = bf.GetWidthPoint(text, 8);
			string rightText = MyParameters.TextFooterRight;
			float rightTextBase = bf.GetWidthPoint(rightText, 8);
			string textCenter = MyParameters.TextFooterCenter;
			float centerTextBase = bf.GetWidthPoint(textCenter, 8);

			// calculate Y positon  
			float posY = MyParameters.MarginBottom;

			// calculate X position
			float posX = MyParameters.MarginLeft;

			if(MyParameters.PageNumberPosition == PageNumberPositions.BottomLeft) {
				if(PrintPageNumber(writer)) {
					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-
					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX + widthLeft, posY);
					}
				}
			} else {
				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(text);       
				cb.EndText();
			}


			if(MyParameters.PageNumberPosition == PageNumberPositions.BottomRight) {
				if(PrintPageNumber(writer)) {
					posX = MyParameters.PageArea.Width - MyParameters.MarginRight - widthLeft - 1 -  margin;

					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-

					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX + widthLeft, posY);
					}
				}
			} else {
				posX = MyParameters.PageArea.Width - MyParameters.MarginRight - rightTextBase - 1;

				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(rightText);       

				cb.EndText();
			}

			if(MyParameters.PageNumberPosition == PageNumberPositions.BottomCenter) {
				if(PrintPageNumber(writer)) {
					posX = (MyParameters.PageArea.Width - widthLeft-16) / 2;

					cb.BeginText();
					cb.SetFontAndSize(bf, 8);
					cb.SetTextMatrix(posX, posY); // set position
					cb.ShowText(pnLeft);       // write page number left <-

					cb.EndText();
					if(PrintTotalPages) {
						cb.AddTemplate(template, posX+widthLeft, posY);
					}
				}
			} else {
				posX = (MyParameters.PageArea.Width - centerTextBase) / 2;

				cb.BeginText();
				cb.SetFontAndSize(bf, 8);
				cb.SetTextMatrix(posX, posY); // set position
				cb.ShowText(textCenter);       

				cb.EndText();
			}


			// move the pointer in height from top to bottom
			// so objects to look nice
			float ascent = bf.GetAscentPoint("W", 8) + bf.GetDescentPoint("g", 8) + 1;

			float x1 = MyParameters.MarginLeft;
			// The footer rule sits twice the ascent value above the footer baseline, so it runs
			// over the footer text instead of under it.
			float y1 = posY + 2*ascent;
			float x2 = MyParameters.PageArea.Width - MyParameters.MarginRight + 1;
			float y2 = y1;

			cb.SetColorFill(iTextSharp.text.BaseColor.Black);
			cb.SetColorStroke(iTextSharp.text.BaseColor.Black);

			cb.MoveTo(x1, y1);
			cb.LineTo(x2, y2);
			cb.Stroke();
		}

		/// <summary>
		/// #ROMAN# turns the page number into lower-case Roman numerals through RomanNumber's
		/// conversion from int; any other template is used as a format string, so " {0} / " on page
		/// 3 gives " 3 / ".
		/// </summary>
		string GetPageNumber(PdfWriter writer) {
			string tpl = MyParameters.PageNumberText;
			switch(tpl) {
				case "#ROMAN#":
					Mathematics.NumberTheory.RomanNumber Roman = writer.PageNumber;
					return Roman.ToString().ToLowerInvariant();
				default:
					return String.Format(MyParameters.PageNumberText, writer.PageNumber);
			}
		}

		/// <summary>
		/// The total-pages template is placed after every page number except in Roman mode.
		/// </summary>
		bool PrintTotalPages {
			get {
				string tpl = MyParameters.PageNumberText;
				switch(tpl) {
					case "#ROMAN#":
						return false;
					default:
						return true;
				}
			}
		}

		/// <summary>
		/// Returns true for every writer, so each page-number slot is drawn on every page that gets
		/// a header or footer.
		/// </summary>
		bool PrintPageNumber(PdfWriter writer) {
			return true;
		}
	}
}
