using System;
using System.Collections;
using iTextSharp.text;

namespace DALDELIO.Tools.Printing {
    /// <summary>
    /// Class to model a Table Of Contents in a Pdf or Rtf document.
    ///
    /// We assume that at some point, pages are being added, so we then
    /// scan the document for text and store it in an array.
    ///
    /// When then totals up the pages, creates the table object
    /// and then adds that to the document/
    /// </summary>
    [CLSCompliant(false)]
    public class TableOfContents
    {
        #region Entries
		
		/// <summary>
		/// Entries keep insertion order, which is the order sections were placed, so the table
		/// lists them as they appear.
		/// </summary>
		class Entry {
			public string Text;
			public int    Level;
			public int    Page;
			public Entry(string text, int level, int page) {
				Text = text;
				Level = level;
				Page = page;
			}
        }

        ArrayList Entries = new ArrayList();

        #endregion

        #region Main Interface

		public TableOfContents() {}

		public void Clear() {
			Entries.Clear();
		}

        public void Add(string text, int level, int page) {
            Entries.Add(new Entry(text, level, page));
        }

        public void Add(Paragraph title, int level, int page) {
            Entries.Add(new Entry(title.Content, level, page));
        }

        public void Render(Document doc) {
            doc.Add(CreateTable());
        }

        public void Render(Document document, iTextSharp.text.pdf.PdfWriter writer) {
            document.Add(CreateTable());
        }

        #endregion

        #region Format as Table
		
		Table CreateTable() {
			Table table = new Table(2);

			// Relative widths: 90 percent for title and dots, 10 percent for the page number, over
			// the full available width.
			table.Widths = new float[] { 90, 10 };
			table.Width = 100;
			table.BorderWidth = 0;
			table.Border = Rectangle.NO_BORDER;

			foreach( Entry entry in Entries ) {
				// Prepend 2 x level of spaces.
				string text = entry.Text;
				// Levels above 1 are indented by two spaces per level, so level 3 gets 6 spaces;
				// level 1 and below get none.
				if(entry.Level > 1) {
					text = new string(' ', 2 * entry.Level) + text;
				}

				// Print text, followed by dots filling the available space.
				Cell cell = new Cell();
				cell.Border = Rectangle.NO_BORDER;
				// One hundred ". " chunks overflow the cell; MaxLines of 1 clips the surplus so
				// the dots fill to the page-number column.
				cell.MaxLines = 1;
				cell.AddElement(new Chunk(text));
				for(int i = 0; i < 100; i++) {
					cell.AddElement(new Chunk(". "));
				}
				table.AddCell(cell);

				// In the next cell, print page number
				cell = new Cell(String.Format("{0}", entry.Page));
				cell.Border = Rectangle.NO_BORDER;
				table.AddCell(cell);
			}

			return table;
		}

        #endregion
    }
}
