namespace DALDELIO.Windows.Forms.Widgets {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;

  /// <summary>
  /// File system files explorer base class
  /// </summary>
  [Description("Base class for file systems files explorer control")]
  [ToolboxBitmap(typeof(FSFilesExplorerBase),"DALDELIO.Windows.Forms.LRControl.bmp")]
  [DefaultEvent("FileSelected")]
  public abstract class FSFilesExplorerBase : ListView { 
    #region Events...
    /// <summary>
    /// Event raised when selction changes to a new file
    /// </summary>
    public event FileSelectedEventHandler FileSelected;
    /// <summary>
    /// Signature of the delegate that handles the FileSelected event.
    /// </summary>
    public delegate void FileSelectedEventHandler(FSFilesExplorerBase sender, string filename);
    /// <summary>
    /// Method used internally to raise the FileSelected event
    /// </summary>
    protected virtual void OnFileSelected(string filename)
    { if (FileSelected!=null) FileSelected(this, filename);
    }
    #endregion
    #region Properties...
    /// <summary>
    /// Gets the name of the selected file
    /// </summary>
    public string SelectedFile
    {
      get
      {
        // Only items with a non-empty path in Tag count; returns the first such one, or null when
        // none is selected.
        foreach(ListViewItem item in SelectedItems)
        {
          string fullpath=item.Tag as string;
          if (!StdLib.IsNullOrEmpty(fullpath))
            return fullpath;
        }
        return null;
      }
    }
    /// <summary>
    /// Gets array of selected file names
    /// </summary>
    public string[] SelectedFiles
    { 
      get
      { List<string> list=new List<string>();
        foreach(ListViewItem item in SelectedItems)
        { string fullpath=item.Tag as string;
          if (!StdLib.IsNullOrEmpty(fullpath))
            list.Add(fullpath);
        }
        // Empty array, never null, when nothing is selected.
        return list.ToArray();
      }
    }
    #endregion
    #region Constructors...
    /// <summary>
    /// Creates a new FSFilesExplorer instance
    /// </summary>
    public FSFilesExplorerBase() 
    {
      View=View.Details;
      MultiSelect=false;
      Columns.Add("Filename","Filename");
      Columns.Add("Size","Size");
      Columns.Add("DateTime","Date/time");
    }

    #endregion

    /// <summary>
    /// Scans folder for files and updates list with found files
    /// </summary>
    public abstract void SetFolder(string path); 
    /// <summary>
    /// Scans folder for files and updates list with found files
    /// </summary>
    public virtual void SetFolder(DirectoryInfo folder) { SetFolder(folder.FullName); }

    /// <summary>
    /// Layout errors are ignored so resizing never throws.
    /// </summary>
    protected override void OnResize(EventArgs e)
    { try { SetColumns(); } catch {}
      base.OnResize (e);
    }

    protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
    { base.OnItemSelectionChanged(e);
      // Selection-change fires for deselection too; only newly selected items raise FileSelected.
      if (e.Item==null || !e.IsSelected) return;
      string filename=e.Item.Tag as string;
      if (!StdLib.IsNullOrEmpty(filename)) 
        OnFileSelected(filename);
    }
    private void SetColumns()
    { 
      ColumnHeader col1=Columns["DateTime"];
      if (col1!=null) col1.Width=100;
      ColumnHeader col2=Columns["Size"];
      if (col2!=null) col2.Width=100;
      ColumnHeader col0=Columns["Filename"];
      // Filename takes the rest of the width: at Width 400 it gets 400-100-100 = 200.
      if (col0!=null) col0.Width=this.Width-(col1==null ? 0: col1.Width)-(col2==null ? 0: col2.Width);
    }
  }

  /// <summary>
  /// Windows file system files explorer control
  /// </summary>
  [Description("Windows file systems files explorer control")]
  [ToolboxBitmap(typeof(FSFilesExplorer),"DALDELIO.Windows.Forms.LRControl.bmp")]
  [DefaultEvent("FileSelected")]
  public class FSFilesExplorer: FSFilesExplorerBase
  {
    public FSFilesExplorer() {}
    /// <summary>
    /// Scans folder for files and updates list with found files
    /// </summary>
    override public void SetFolder(string path)
    { // Clear list
      // Cleared first so an unreadable or missing folder leaves an empty list.
      Items.Clear();
      // Got to scan the folder for files...
      try
      { DirectoryInfo folder=new DirectoryInfo(path);
        // Locate all matching files
        foreach(FileInfo finfo in folder.GetFiles())
        { // We have found a file
          ListViewItem item=new ListViewItem(finfo.Name);
          // Rounds up to whole Kb: 1 byte gives 1Kb, 1024 gives 1Kb, 1025 gives 2Kb; an empty file
          // gives 1Kb.
          item.SubItems.Add(string.Format("{0}Kb",1+(finfo.Length-1)/1024));
          item.SubItems.Add(string.Format("{0:dd/MM/yyyy HH:mm}",finfo.LastWriteTime));
          // Tag holds the full path; selection properties and the event read it from there.
          item.Tag=finfo.FullName;
          Items.Add(item);
        }
      }
      catch {} // no error if we find no files...
    }
  }
}
