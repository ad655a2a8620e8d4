using System;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;

namespace DALDELIO.Tools.Printing {
  /// <summary>
  /// This class is an IDocListener proxy
  /// that simply observes what is happening in the iTextSharp document
  /// provider. As we are required to implement this interface,
  /// we can debug messages or vet additions to the document.
  /// </summary>
  [CLSCompliant(false)]
  public class PdfDocumentWatchdog : IDocListener {

	#region Private Data

		Document MyDocument;
		
	#endregion

	#region Constructors

		public PdfDocumentWatchdog(Document doc) {
			MyDocument = doc;
		}

	#endregion

	#region IElementListener Members

		/// <summary>
		/// Every IDocListener member is a no-op that reports nothing was handled, so registering
		/// this listener does not alter the document.
		/// </summary>
		bool IElementListener.Add(IElement element) {
			return false;
		}

	#endregion

	#region IDocListener Members

		public void ClearTextWrap() {
		}

		public void ResetHeader() {
		}

		public bool SetMargins(float marginLeft, float marginRight, float marginTop, float marginBottom) {
			return false;
		}

		public void ResetFooter() {
		}

		public int PageCount { set {} }
		public bool SetMarginMirroring(bool marginMirroring) {
			return false;
		}

		public bool SetMarginMirroringTopBottom(bool marginMirroringTopBottom) {
			return false;
		}

		public HeaderFooter Header { set {} }
		public bool NewPage() {
			return false;
		}

		public void RemoveWatermark() {
		}

		public HeaderFooter Footer { set {} }
		public bool SetPageSize(Rectangle pageSize) {
			return false;
		}

		public void ResetPageCount() {
		}

		public void Close() {
		}

		public void Open() {
		}

		public void Dispose() {
		}
	#endregion
  }
}
