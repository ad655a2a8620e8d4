using System.ComponentModel;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// RichTextBox that worker threads can append to; the text is added on the control's thread.
	/// </summary>
	[ToolboxItem(true)]
	[Description("Rich text box with thread-safe append and scroll")]
	public class RichTextBoxEnh : RichTextBox
	{
		private delegate void AppendDelegate(string text);

		/// <summary>
		/// Appends the text at the end and scrolls so that it shows.
		/// </summary>
		public void AppendTextAndScroll(string text)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new AppendDelegate(AppendTextAndScroll), text);
				return;
			}
			AppendText(text);
			SelectionStart = TextLength;
			ScrollToCaret();
		}
	}
}
