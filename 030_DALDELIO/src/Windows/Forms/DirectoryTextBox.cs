using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

 
namespace DALDELIO.Windows.Forms
{
	[ToolboxItem(true)]
	[Description("Directory selection textbox")]
	public class DirectoryTextBox: FilenameTextBox
	{
		public DirectoryTextBox()
		{
			Tooltip = "0_LR.Windows.Forms.DirectoryTextBox.Tooltip";
		}

		protected override string GetText(string text)
		{
			return Path.GetDirectoryName(text);
		}
		protected override string SelectFile()
		{
			FolderBrowserDialog dialog=new FolderBrowserDialog();
			dialog.SelectedPath=this.Text;
			if (dialog.ShowDialog()!=DialogResult.OK)
				return null;
			// The trailing "." entry, joined with the platform's separator, makes GetText's
			// Path.GetDirectoryName return the chosen folder itself, not its parent.
			return Path.Combine(dialog.SelectedPath, ".");
		}
	}
}
