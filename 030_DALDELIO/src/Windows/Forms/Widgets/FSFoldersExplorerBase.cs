/*
 * Wraps a TreeView of folders whose nodes carry a full path string in Tag. Subclasses supply the
 * root node and fill children on demand through GetRootDirectories and PopulateSubDirectory.
 * Selecting a node passes its path to the attached FileExplorer's SetFolder and then raises
 * FolderSelected. With CheckBoxes on, the check handlers keep parents and children consistent and
 * mirror checked paths into MyCheckedDirectories; SelectedFolders returns that list when it is
 * non-empty and otherwise walks the tree.
 */
namespace DALDELIO.Windows.Forms.Widgets 
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;

  /// <summary>
  /// File systems folders explorer base class
  /// </summary>
  [Description("Base class for file systems folder explorer control")]
  [ToolboxBitmap(typeof(FSFoldersExplorerBase),"DALDELIO.Windows.Forms.LRControl.bmp")]
  [DefaultEvent("FolderSelected")]
  public abstract class FSFoldersExplorerBase : BaseControl
  {
    #region Events...
    /// <summary>
    /// Event raised when selction changes to a new folder
    /// </summary>
    public event FolderSelectedEventHandler FolderSelected;
    /// <summary>
    /// Signature of the delegate that handles the FolderSelected event.
    /// </summary>
    public delegate void FolderSelectedEventHandler(FSFoldersExplorerBase sender, string folder);
    /// <summary>
    /// Method used internally to raise the FolderSelected event
    /// </summary>
    protected virtual void OnFolderSelected(string path)
    { FSFilesExplorerBase explorer=FileExplorer;
      // FileExplorer is optional; when one is attached, its list is refilled before FolderSelected
      // subscribers run.
      if (explorer!=null)
        explorer.SetFolder(path);
      if (FolderSelected!=null) FolderSelected(this, path);
    }
    /// <summary>
    /// Method used internally to raise the FolderSelected event when a TreeNode is selected
    /// </summary>
    protected virtual void OnFolderSelected(TreeNode node)
    { if (node==null || node.Tag==null) return;
      // A Tag that is not a string is ignored, so such nodes never raise FolderSelected.
      string path=node.Tag as string;
      if (path==null) return;
      OnFolderSelected(path);
    }
    #endregion
    #region Protected attributes
    /// <summary>
    /// Populate adds and expands the returned node; returning null leaves the tree empty.
    /// </summary>
    protected abstract TreeNode GetRootDirectories();
    /// <summary>
    /// BeforeExpand passes depth 2 for nodes two or more levels below a top-level node and 1
    /// otherwise; an exception thrown here cancels the expansion.
    /// </summary>
    protected abstract void PopulateSubDirectory(TreeNode seln, int depth);
    private System.Windows.Forms.TreeView m_tvFSDirectories;
    private System.Windows.Forms.ImageList m_imgListFS;
    // bool flag to indicate when an update is in progress
    private bool m_UpdateInProgress;
    #endregion
    /// <summary>
    /// When a node is checked, its descendants are checked in the tree but left out of this list,
    /// so only the topmost checked paths are kept.
    /// </summary>
    private List<string> MyCheckedDirectories=new List<string>();

    /// <summary>
    /// Instantiates a new FSFoldersExplorerBase control
    /// </summary>
    public FSFoldersExplorerBase()
    { // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }
    /// <summary>
    /// Refils the list of file system folders.
    /// </summary>
    public void Populate()
    {
      // Rebuilds from scratch, so expanded or checked state in the old nodes is lost.
      m_tvFSDirectories.Nodes.Clear();
      TreeNode rootNode=GetRootDirectories();
      if (rootNode!=null)
      { m_tvFSDirectories.Nodes.Add(rootNode);
        rootNode.Expand();
      }
    }
    protected override void OnLoad(EventArgs e)
    { if (m_tvFSDirectories.Nodes.Count==0) Populate();
      base.OnLoad (e);
    }
    /// <summary>
    /// Determines whether values are displayed next to the tree nodes
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always),
    Category("Appearance"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
    Description("Determines whether values are displayed next to the tree nodes"),
    Browsable(true)]
    public bool CheckBoxes
    { get { return m_tvFSDirectories.CheckBoxes; }
      set
      { m_tvFSDirectories.CheckBoxes = value;
        // Any assignment, even of the same value, discards the recorded checked paths.
        MyCheckedDirectories.Clear();
      }
    }
    /// <summary>
    /// FSExplorer wires its file list here; when this is null, selection only raises
    /// FolderSelected.
    /// </summary>
    public FSFilesExplorerBase FileExplorer { get {return _FileExplorer;} set { _FileExplorer=value;} }
    private FSFilesExplorerBase _FileExplorer;
    /// <summary>
    /// Retrieves currently selected folder
    /// </summary>
    public string SelectedFolder
    { get 
      { TreeNode node=m_tvFSDirectories.SelectedNode;
        // Also returns null when Tag holds something other than a string.
        if ((node==null) || (node.Tag==null)) return null;
        return node.Tag as string;
      }
    }
    /// <summary>
    /// Retrieves an array of selected folder names.
    /// </summary>
    public string[] SelectedFolders
    { get
      { string folder;
        // Without checkboxes the result has zero or one entry: the selected folder.
        if (!CheckBoxes)
        { folder=SelectedFolder;
          if (folder==null) return new string[]{};
          return new string[]{folder};
        }
        if (MyCheckedDirectories.Count>0) return MyCheckedDirectories.ToArray();
        // The tree walk is used only when exactly one top-level node exists; otherwise the result
        // is empty.
        if (m_tvFSDirectories.Nodes.Count!=1) return new string[]{};
        TreeNode node=m_tvFSDirectories.Nodes[0];
        if (node==null) return new string[]{};
        List<string> lst=new List<string>();
        PopulateListWithCheckedDirs(lst, node);
        return lst.ToArray();
      }
    }
    public bool SetSelectedFolder(string path)
    { if (m_tvFSDirectories.Nodes.Count==0) return false;
      // Searches from the first top-level node only; on a miss FindFolder may still have moved the
      // selection to a leaf whose path is a prefix of the target.
      TreeNode folder=FindFolder(m_tvFSDirectories.Nodes[0], path);
      if (folder==null || folder.Tag==null) return false;
      OnFolderSelected(folder.Tag as string);
      return true;
    }
    #region Component Designer generated code
    private void InitializeComponent()
    { System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSFoldersExplorerBase));
      this.m_tvFSDirectories = new System.Windows.Forms.TreeView();
      this.m_imgListFS = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // m_tvFSDirectories
      // 
      this.m_tvFSDirectories.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_tvFSDirectories.ImageIndex = 0;
      this.m_tvFSDirectories.ImageList = this.m_imgListFS;
      this.m_tvFSDirectories.Location = new System.Drawing.Point(0, 0);
      this.m_tvFSDirectories.Name = "m_tvFSDirectories";
      this.m_tvFSDirectories.SelectedImageIndex = 0;
      this.m_tvFSDirectories.Size = new System.Drawing.Size(256, 152);
      this.m_tvFSDirectories.TabIndex = 9;
      this.m_tvFSDirectories.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.m_tvFSDirectories_AfterCollapse);
      this.m_tvFSDirectories.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_tvFSDirectories_BeforeExpand);
      this.m_tvFSDirectories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvFSDirectories_AfterSelect);
      this.m_tvFSDirectories.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.m_tvFSDirectories_AfterExpand);
      this.m_tvFSDirectories.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvFSDirectories_AfterCheck);
      // 
      // m_imgListFS
      // 
      this.m_imgListFS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imgListFS.ImageStream")));
      this.m_imgListFS.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // FSFoldersExplorerBase
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.m_tvFSDirectories);
      this.Name = "FSFoldersExplorerBase";
      this.Size = new System.Drawing.Size(256, 152);
      this.ResumeLayout(false);
    }

    #endregion
    #region Folder TreeNode event handlers...
    /// <summary>
    /// Swaps image 5 for 6 on expand, and AfterCollapse does the reverse, so only nodes showing one
    /// of those two images change.
    /// </summary>
    private void m_tvFSDirectories_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    { if (e.Node.ImageIndex==5)
      { e.Node.ImageIndex=6;
        // Keeping SelectedImageIndex equal to ImageIndex makes the node show the same image when
        // selected.
        e.Node.SelectedImageIndex=e.Node.ImageIndex; // Hack: fails to update image!
      }
    }
    private void m_tvFSDirectories_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
    { if (e.Node.ImageIndex==6)
      { e.Node.ImageIndex=5;
        e.Node.SelectedImageIndex=e.Node.ImageIndex; // Hack: fails to update image!
      }
    }
    private void m_tvFSDirectories_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    { if (e==null || e.Node==null) return;
      OnFolderSelected(e.Node);
    }
    // Populate treenode with subdirectories if needed (called when expanding folders)
    private void m_tvFSDirectories_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) 
    { // Change cursor shape to indicate processing...
      Cursor.Current=Cursors.WaitCursor;
      // Nodes without a Tag expand without being populated; an exception cancels the expansion, so
      // the node stays collapsed.
      try
      { if (e.Node.Tag!=null)
        { if (e.Node.Parent!=null && e.Node.Parent.Parent!=null)
            PopulateSubDirectory(e.Node, 2);
          else
            PopulateSubDirectory(e.Node, 1);
        }
      }
      catch (Exception){ e.Cancel=true;}
      // Change cursor back to default
      Cursor.Current=Cursors.Default;
    }
    private TreeNode FindFolder(TreeNode root, string path)
    { if (root==null) return null;
      string folder=root.Tag as string;
      if (folder!=null)
      { // Return null if path is not a descendant of current node...
        // Prunes branches whose path is not a prefix of the target; for the target C:\a\b, the
        // node C:\x is skipped.
        if (!path.StartsWith(folder)) return null;
        // Return root if both strings match
        if (string.Compare(path, folder, true)==0)
        {  m_tvFSDirectories.SelectedNode=root;
           return root;
        }
        // If folder is a leaf node, select it
        if (root.Nodes.Count==0) m_tvFSDirectories.SelectedNode=root;
      }
      // Children are searched depth-first and the first match wins; a prefix leaf found above has
      // already left the selection at that nearest node.
      foreach(TreeNode seln in root.Nodes)
      { TreeNode selected=FindFolder(seln, path);
        if (selected!=null) return selected;
      }
      return null;
    }
    #endregion
    #region Folder TreeNode CheckBox event handlers...
    private void m_tvFSDirectories_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
    { if (m_UpdateInProgress == true) return;
      m_UpdateInProgress = true;
      TreeNode node = e.Node;
      // A check is recorded only for the first top-level node or a node whose parent is unchecked;
      // checking under a checked parent does nothing more.
      if (node.Checked)
      {  if (node==m_tvFSDirectories.Nodes[0] || (node.Parent!=null && !node.Parent.Checked))
         { // if something is newly checked, then deselect everything below
           // Descendants become checked but lose their entries, so only this node is listed before
           // CheckParent may roll it up.
           CheckUncheckChildren(node, true);
           AddCheckedDir(node);
           CheckParent(node);
         }
      }
      else
      { RemoveCheckedDir(node);
        // With P checked over A and B, unchecking A removes A, unchecks and removes P, and adds B,
        // so the list holds only B.
        UncheckParent(node);
        CheckUncheckChildren(node, false);
      }
      m_UpdateInProgress = false;
    }
    private void CheckUncheckChildren(TreeNode node, bool check)
    {   foreach (TreeNode n in node.Nodes)
        { if (n.Checked) RemoveCheckedDir(n);
          // Each checked child drops its own entry before its state changes, in both the check and
          // uncheck direction.
          n.Checked = check;
          CheckUncheckChildren(n, check);
        }
    }
    private void CheckParent(TreeNode node)
    {   if (node == null) return;
        TreeNode parent = node.Parent;
        if (parent == null || parent.Checked) return;
        // Stops at the first unchecked sibling; with P over A and B where B is checked, checking A
        // replaces the entries for A and B with P, and the roll-up repeats upward.
        foreach (TreeNode n in parent.Nodes)
        { if (!n.Checked) return;
        }
        foreach (TreeNode n in parent.Nodes)
        { RemoveCheckedDir(n);
        }
        parent.Checked = true;
        AddCheckedDir(parent);
        CheckParent(parent);
    }
    private void UncheckParent(TreeNode node)
    {   if (node == null) return;
        TreeNode parent = node.Parent;
        if (parent == null || !parent.Checked) return;
        parent.Checked = false;
        RemoveCheckedDir(parent);
        // The node that triggered the uncheck is already unchecked, so only its checked siblings
        // are re-added.
        foreach (TreeNode child in parent.Nodes)
        {   if (child.Checked) AddCheckedDir(child); 
        }
        UncheckParent(parent);
    }
    private void AddCheckedDir(TreeNode node)
    { if (node == null) return;
      string dir = node.Tag as string;
      // A node without a path, such as the computer node, is listed through its children.
      if (dir == null)
      { foreach (TreeNode child in node.Nodes) AddCheckedDir(child);
        return;
      }
      MyCheckedDirectories.Add(dir);
    }
    private void RemoveCheckedDir(TreeNode node)
    {   if (node == null) return;
        string dir = node.Tag as string;
        // Only its checked children stand for a node without a path.
        if (dir == null)
        { foreach (TreeNode child in node.Nodes) if (child.Checked) RemoveCheckedDir(child);
          return;
        }
        // List.Remove drops the first equal string and does nothing if it is absent.
        MyCheckedDirectories.Remove(dir);
    }
    private void PopulateListWithCheckedDirs(List<string> list, TreeNode from)
    {  if (from==null) return;
       // If tag is set...
       string dir=from.Tag as string;
       // A node with a path ends the descent whether or not it is checked, so deeper checked
       // folders below it are never reached.
       if (dir != null)
       { // and checked...
         if(from.Checked) list.Add(dir);
         return;
        }
        foreach (TreeNode seln in from.Nodes)
          PopulateListWithCheckedDirs(list, seln);
    }
    #endregion
  }
}
