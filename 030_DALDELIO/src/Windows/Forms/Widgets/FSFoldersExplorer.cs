namespace DALDELIO.Windows.Forms.Widgets {
	using System;
	using System.IO;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;

	/// <summary>
	/// Implements a file system directory explorer.
	/// </summary>
	[Description("Windows file systems folder explorer control")] 
	[ToolboxBitmapAttribute(typeof(FSFoldersExplorer), "DALDELIO.Windows.Forms.LRControl.bmp")]
    [DefaultEvent("FolderSelected")]
	public class FSFoldersExplorer : Windows.Forms.Widgets.FSFoldersExplorerBase {
		/// <summary>
		/// Constructor.
		/// </summary>
		public FSFoldersExplorer() : base() {}

		/// <summary>
        /// Returns root node.
        /// </summary>
		protected override TreeNode GetRootDirectories() {
			// Get Desktop directory and create desktop node.
			String strDesktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

			// The desktop node has no Tag and no parent, so PopulateSubDirectory never lists it;
			// its children are all added here.
			TreeNode desktop = null;
			desktop = new TreeNode(Path.GetFileName(strDesktop));
			desktop.ImageIndex = 9;
			desktop.SelectedImageIndex = 9;
						
			// Add default computer.
			TreeNode thisComputer = new TreeNode(Environment.MachineName);
			// A null Tag means this node is never listed as a directory; its children are only the
			// drives added by LoadDrives.
			thisComputer.Tag = null;
			thisComputer.ImageIndex = 0;
			thisComputer.SelectedImageIndex = 0;
			desktop.Nodes.Add(thisComputer);
				
			// Add default user's directory.
			String strUserDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The single empty child added below marks the node as not yet loaded and still gives
			// it an expand marker.
			TreeNode userDir = new TreeNode(Path.GetFileName(strUserDir));
			userDir.Tag = strUserDir;
			userDir.ImageIndex = 8;
			userDir.SelectedImageIndex = 8;
			desktop.Nodes.Add(userDir);
			// add empty child node
			userDir.Nodes.Add("");

			// Add "My Pictures" directory.
			String strPicturesDir = 
				Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			TreeNode picturesDir = new TreeNode(Path.GetFileName(strPicturesDir));
			picturesDir.Tag = strPicturesDir;
			picturesDir.ImageIndex = 10;
			picturesDir.SelectedImageIndex = 10;
			desktop.Nodes.Add(picturesDir);
			// add empty child node
			picturesDir.Nodes.Add("");

            // Drives
            LoadDrives(thisComputer);

			// The returned root has no Parent, which is what PopulateSubDirectory uses to skip it.
			return desktop;
        }


		/// <summary>
		/// Called to populate <paramref name="seln"/> node with directories.
		/// </summary>
		/// <param name="seln">Parent selected node.</param>
		/// <param name="depth">Depth of recursive call.</param>
		protected override void PopulateSubDirectory(TreeNode seln, int depth) {
            // Depth 0 still loads one level, so depth d loads d + 1 levels below seln. For
            // example, depth 1 fills the children and the grandchildren.
            if (depth < 0 || seln.Parent == null)
                return;

            // If the node does not hold just a single empty placeholder node,
            // ask each subnode to populate subnodes.
            if (seln.Nodes.Count != 1 || !StdLib.IsNullOrEmpty(seln.Nodes[0].Text)) {
                // An already loaded node passes the call to its children so that deeper levels are
                // filled in.
                foreach (TreeNode child in seln.Nodes)
                    PopulateSubDirectory(child, depth - 1);
                return;
            }

            // Clear all sub nodes due to the preceding comparison.
            seln.Nodes.Clear();

            // Cast selected node tag into directory path.
            string path = seln.Tag as string;
            // With no path, the node is left with no children at all, because the placeholder is
            // already gone.
            if (path == null)
				return;

            // Get child directories of this path.
            DirectoryInfo[] dirs = null;
            // If listing fails, for example for an empty drive or a denied folder, the node stays
            // empty and is not retried.
            try {
                DirectoryInfo dir = new DirectoryInfo(path);
                dirs = dir.GetDirectories();
            }
            catch (Exception) {
                return;
            }
            
            // Populate this node with fetched directories.
            try {
                foreach (DirectoryInfo d in dirs) {
                    // Only shows directories that do not have system attribute set.
                    if ((d.Attributes & FileAttributes.System) != FileAttributes.System) {
                        // Each child gets its own placeholder before the recursive call, so it can
                        // be loaded later or loaded right away while depth allows.
                        TreeNode node = new TreeNode();
                        node.Text = d.Name;
                        node.Tag = d.FullName;
                        node.ImageIndex = 5;
                        node.SelectedImageIndex = 6;
                        
                        // Add this new node.
                        seln.Nodes.Add(node);
                        
                        // Check if parent is set.
                        if (seln.Checked)
                            node.Checked = true;

                        // Create an empty subnode.
                        node.Nodes.Add("");
                        // Make a recursive call.
                        PopulateSubDirectory(node, depth - 1);
                    }
                }
            }
            catch (Exception ex) {
				// Nodes added before the failure stay in the tree.
				MsgBox.Error("0_errDirectoryNotFound", path);
				throw ex;
            }
		}

		/// <summary>
		/// Loads drives.
		/// </summary>
		/// <param name="root">Root node</param>
		private void LoadDrives(TreeNode root) {
			TreeNode node;
			// The Tag holds the drive root path so that it can be listed like any other folder.
			foreach (String strDrive in Environment.GetLogicalDrives()) {
				node = new TreeNode(strDrive);
				node.Tag = strDrive;
				switch(Win32.Win32API.GetDriveType(strDrive)) {
					case 2:
						node.ImageIndex = 2;
						node.SelectedImageIndex = 2;
						break;
					case 5:
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
						break;
					case 4:
						node.ImageIndex = 4;
						node.SelectedImageIndex = 4;
						break;
					case 3:
						node.ImageIndex = 1;
						node.SelectedImageIndex = 1;
						break;
					default:
						node.ImageIndex = 5;
						node.SelectedImageIndex = 5;
						break;
				} // switch
				// The placeholder lets the drive show as expandable without reading its media.
				root.Nodes.Add(node);
				node.Nodes.Add("");
			} // foreach name of drives
		} // LoadDrives

    } // FSFoldersExplorer

} // DALDELIO.Windows.Forms.Widgets
