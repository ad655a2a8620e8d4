namespace DALDELIO.Windows.Forms.Widgets {
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Combines a folder tree and a file list; picking a folder fills the list, picking a file raises
  /// FileSelected.
  /// </summary>
  [ToolboxBitmap(typeof(FSExplorer),"DALDELIO.Windows.Forms.LRControl.bmp")]
  [ToolboxItem(true)]
  [DefaultEvent("FileSelected")]
  [Description("Windows file systems explorer control")]
	public class FSExplorer : BaseControl
	{
    #region Events...
    /// <summary>
    /// Event raised when selction changes to a new file
    /// </summary>
    public event FileSelectedEventHandler FileSelected;
    /// <summary>
    /// Signature of the delegate that handles the FileSelected event.
    /// </summary>
    public delegate void FileSelectedEventHandler(FSExplorer sender, string filename);
    /// <summary>
    /// Method used internally to raise the FileSelected event
    /// </summary>
    protected void OnFileSelected(string filename)
    { if (FileSelected!=null) FileSelected(this, filename);
    }
    // Proxy method to convert FSFilesExplorerBase.FileSelected event into FSExplorer.FileSelected 
    private void OnFileSelected(FSFilesExplorerBase sender, string filename)
    { OnFileSelected(filename);
    }
    #endregion
    #region Designer Properties
    private System.Windows.Forms.SplitContainer splitContainer1;
    private FSFoldersExplorer fsFolders;
    private FSFilesExplorer fsFiles;

    /// <summary>
    /// Determines whether multiple files can be selected at once
    /// </summary>
    [Category("Behaviour"),Browsable(true)]
    [Description("Determines whether multiple files can be selected at once")]
    public bool MultiSelect { 
      get { return fsFiles.MultiSelect; }
      set { fsFiles.MultiSelect=value; }
    }
    #endregion
    #region Properties...
    /// <summary>
    /// Gets the name of the selected file
    /// </summary>
    public string SelectedFile { get { return fsFiles.SelectedFile; } }
    /// <summary>
    /// Gets array of selected file names
    /// </summary>
    public string[] SelectedFiles { get { return fsFiles.SelectedFiles; } }
    #endregion
		public FSExplorer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
      // Assign event handler
      fsFolders.FileExplorer=fsFiles;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.fsFolders = new FSFoldersExplorer();
      this.fsFiles = new FSFilesExplorer();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.fsFolders);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.fsFiles);
      this.splitContainer1.Size = new System.Drawing.Size(336, 174);
      this.splitContainer1.SplitterDistance = 112;
      this.splitContainer1.TabIndex = 1;
      // 
      // fsFolders
      // 
      this.fsFolders.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fsFolders.Location = new System.Drawing.Point(0, 0);
      this.fsFolders.Name = "fsFolders";
      this.fsFolders.Size = new System.Drawing.Size(112, 174);
      this.fsFolders.TabIndex = 0;
      // 
      // fsFiles
      // 
      this.fsFiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fsFiles.Location = new System.Drawing.Point(0, 0);
      this.fsFiles.Name = "fsFiles";
      this.fsFiles.Size = new System.Drawing.Size(220, 174);
      this.fsFiles.TabIndex = 0;
      this.fsFiles.FileSelected += new DALDELIO.Windows.Forms.Widgets.FSFilesExplorerBase.FileSelectedEventHandler(this.OnFileSelected);
      // 
      // FSExplorer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.splitContainer1);
      this.Name = "FSExplorer";
      this.Size = new System.Drawing.Size(336, 174);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion
	}
}
