/*
 * A file picker for image or icon/resource files, built from a folder tree docked on top, a
 * splitter and a file list filling the rest. Picking a folder in the tree fills the list with the
 * files whose extension suits the current Mode. Picking a list entry records its full path as
 * SelectedFile and raises FileSelected. SetSelectedFile points the tree at a file's folder and
 * raises FileSelected for that file. GetImageList builds wildcard patterns from the same suffix
 * table for a directory scan of the selected folder.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms.Widgets
{
    //------------------------------------------------------------------------
    /// <summary>
    /// Image files explorer control
    /// </summary>
    [Description("Image files explorer control")]
    [ToolboxBitmap(typeof(FSImagesExplorer), "DALDELIO.Windows.Forms.LRControl.bmp")]
    [ToolboxItem(true)]
    public class FSImagesExplorer : BaseControl
	{
        //--------------------------------------------------------------------
        public delegate void FileSelectedEventHandler(
            FSImagesExplorer sender,
            string fname
            );

        //--------------------------------------------------------------------
        public event FileSelectedEventHandler
            FileSelected
        {
            // Subscriptions go straight to the private delegate fd, which OnFileSelected invokes.
            add { fd += value; }
            remove { fd -= value; }
        }

        //--------------------------------------------------------------------
        public enum ImageMode
        {
            /// <summary>
            /// Mode picks both the suffix table in SupportedSuffixes and the icon branch in
            /// GetFileType; Image is 0, so it is the default for a new control.
            /// </summary>
            Image = 0,
            IconOrResource = 1,
        }
        
        //--------------------------------------------------------------------
        private static readonly string[] SUPPORTED_TYPES_IMG_SUFFS =
            { ".jpg", ".jpeg", ".png", ".gif", ".tiff", ".tif", ".bmp" };
            
        //--------------------------------------------------------------------
        private static readonly string[] SUPPORTED_TYPES_RES_SUFFS =
            { ".ico", ".exe", ".dll", ".resx", ".resources" };

        //--------------------------------------------------------------------
        /// <summary>
        /// Create the Image files explorer control
        /// </summary>
        public FSImagesExplorer()
        {
            InitializeComponent();
        }

        //--------------------------------------------------------------------
        public IEnumerator GetImageList()
        {
            return GetImageList(true);
        }

        //--------------------------------------------------------------------
        public IEnumerator GetImageList(bool recursive)
        {
            // With no folder chosen in the tree there is nothing to scan, so the caller gets null
            // instead of an enumerator.
            string path = m_tvFSDirectories.SelectedFolder;
            if(path == null)
                return null;

            DALDELIO.IO.DirectoryScanner scanner =
                new DALDELIO.IO.DirectoryScanner();
                
            string recursiveStr = (recursive) ? ("**/*") : ("*");
            string includes = "";
            foreach(string suffix in SupportedSuffixes)
            {
                if(includes.Length != 0)
                    includes += ";";
                includes += recursiveStr + suffix;
            }
            scanner.BaseDirectory = path;
            scanner.Includes.Add(includes);

            return scanner.FileNames;
        }
        
        //--------------------------------------------------------------------
        /// <summary>
        /// Selects the specified file in this control
        /// </summary>
        /// <param name="fname">File name including path</param>
        /// <returns>True if selection succeeded</returns>
        public bool SetSelectedFile(string fname)
        {
            // Null and unsupported names return false before the tree or the selected file is
            // touched.
            if(fname == null)
                return false;
            if(! IsSupported(fname))
                return false;

            // Only the directory part goes to the tree, e.g. "C:\pics\a.png" selects the folder
            // "C:\pics".
            string path = Path.GetDirectoryName(fname);
            
            m_tvFSDirectories.SetSelectedFolder(path);
            
            OnFileSelected(fname);

            return true;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Determines if is supported the specified file name
        /// </summary>
        /// <param name="fname">File name to query about</param>
        /// <returns>True if supported, false otherwise</returns>
        public bool IsSupported(string fname)
        {
            // The extension is lowered first, so "Photo.PNG" matches ".png"; the match uses the
            // current Mode's table, so an ".ico" file counts only in IconOrResource mode.
            string suffix = Path.GetExtension(fname).ToLowerInvariant();

            foreach(string s in SupportedSuffixes)
                if(s.Equals(suffix))
                    return true;
            return false;
        }

        //--------------------------------------------------------------------
        protected virtual void OnFileSelected(string fname)
        {
            // A null name is ignored and leaves the previous selection in place, which covers list
            // items whose Tag is not a string.
            if( fname == null )
                return;
                
            // The path is stored before handlers run, so a handler that reads SelectedFile sees
            // the new value.
            m_selnFile = fname;
            
            if(fd != null)
                fd(this, fname);
        }

        //--------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new
                System.Resources.ResourceManager(typeof(FSImagesExplorer));
                
            this.m_tvFSDirectories = new FSFoldersExplorer();
            this.m_splitter = new System.Windows.Forms.Splitter();
            this.m_lsFSFiles = new System.Windows.Forms.ListView();
            this.m_imgListFT = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_tvFSDirectories
            // 
            this.m_tvFSDirectories.BackColor = System.Drawing.SystemColors.Control;
            this.m_tvFSDirectories.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_tvFSDirectories.Location = new System.Drawing.Point(0, 0);
            this.m_tvFSDirectories.Name = "m_tvFSDirectories";
            this.m_tvFSDirectories.Size = new System.Drawing.Size(256, 160);
            this.m_tvFSDirectories.TabIndex = 9;
            this.m_tvFSDirectories.FolderSelected +=
                new FSFoldersExplorerBase.FolderSelectedEventHandler(
                    this.m_tvFSDirectories_OnFolderSelected);
            // 
            // m_splitter
            // 
            this.m_splitter.BackColor = System.Drawing.Color.Silver;
            this.m_splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_splitter.Location = new System.Drawing.Point(0, 160);
            this.m_splitter.MinExtra = 1;
            this.m_splitter.MinSize = 1;
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.Size = new System.Drawing.Size(256, 3);
            this.m_splitter.TabIndex = 10;
            this.m_splitter.TabStop = false;
            // 
            // m_lsFSFiles
            // 
            this.m_lsFSFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lsFSFiles.Location = new System.Drawing.Point(0, 163);
            this.m_lsFSFiles.Name = "m_lsFSFiles";
            this.m_lsFSFiles.Size = new System.Drawing.Size(256, 173);
            this.m_lsFSFiles.SmallImageList = this.m_imgListFT;
            this.m_lsFSFiles.TabIndex = 11;
            this.m_lsFSFiles.View = System.Windows.Forms.View.List;
            this.m_lsFSFiles.SelectedIndexChanged +=
                new System.EventHandler(this.m_lsFSFiles_Click);
            // 
            // m_imgListFT
            // 
            this.m_imgListFT.ImageSize = new System.Drawing.Size(16, 16);
            this.m_imgListFT.ImageStream =
                ((System.Windows.Forms.ImageListStreamer)
                    (resources.GetObject("m_imgListFT.ImageStream")));
            this.m_imgListFT.TransparentColor = System.Drawing.Color.Black;
            // 
            // FSImagesExplorer
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_lsFSFiles);
            this.Controls.Add(this.m_splitter);
            this.Controls.Add(this.m_tvFSDirectories);
            this.Name = "FSImagesExplorer";
            this.Size = new System.Drawing.Size(256, 336);
            this.Resize +=
                new System.EventHandler(this.FSImagesExplorer_Resize);
            this.ResumeLayout(false);
        }
        
        //--------------------------------------------------------------------
        /// <summary>
        /// Disposes of the resources (other than memory) used by the control
        /// </summary>
        /// <param name="disposing">true to release disposable managed
        /// objects</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the image list, which was created with it, so disposing it
            // releases the list's images too.
            if(disposing)
            {
                if(components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        //--------------------------------------------------------------------
        private void FSImagesExplorer_Resize(
            object sender,
            System.EventArgs e
            )
		{
			// The tree's Parent is this control, so the tree keeps 45 percent of its height;
			// multiplying before the integer division keeps precision, e.g. 336 gives 45 * 336 /
			// 100 = 151.
			m_tvFSDirectories.Height =
				(45 * m_tvFSDirectories.Parent.Height / 100);
		}

        //--------------------------------------------------------------------
        private void m_tvFSDirectories_OnFolderSelected(
            FSFoldersExplorerBase sender,
            string path)
        {
            // The list is cleared before reading the folder, so a folder that cannot be read
            // leaves the list empty rather than showing the old folder's files.
            m_lsFSFiles.Items.Clear();
            try
            {
                DirectoryInfo dir = new DirectoryInfo( path );

                FileInfo[] flist = dir.GetFiles();
                
                foreach(FileInfo file in flist)
                {
                    // A type of -1 means the extension does not suit the current Mode, so the file
                    // is left out of the list.
                    int fileType = GetFileType(file);
                    
                    if(fileType != -1)
                    {
                        ListViewItem lsItem = new ListViewItem();
                        lsItem.ImageIndex = fileType;
                        // Both indexes take the same image from the icon list, which is the list
                        // view's SmallImageList.
                        lsItem.StateImageIndex = fileType;
                        lsItem.Text = file.Name;
                        // The full path kept in Tag is what the list click handler passes on as
                        // the selected file.
                        lsItem.Tag = file.FullName;
                        m_lsFSFiles.Items.Add(lsItem);
                    }
                }
            }
            catch(DirectoryNotFoundException)
            {
                // A missing folder is reported to the user with a message key and the path; any
                // other exception ends the scan without a message, keeping the items added so far.
                MsgBox.Error("0_errDirectoryNotFound", path);
            }
            catch(Exception)
            {
            }
        }
        
        //--------------------------------------------------------------------
        private void m_lsFSFiles_Click(object sender, System.EventArgs e)
        {
            // This runs on SelectedIndexChanged, which also fires when the selection is cleared;
            // an empty selection returns here without raising the event.
            System.Collections.IList list = m_lsFSFiles.SelectedItems;
            if( list == null || list.Count < 1 )
                return;

            ListViewItem item = list[0] as ListViewItem;
            if( item == null )
                return;
                
            OnFileSelected(item.Tag as string);
        }

        //--------------------------------------------------------------------
        private int GetFileType(System.IO.FileInfo file)
        {
            // The returned number is an index into the image list; the lowered extension picks it,
            // e.g. ".JPEG" becomes ".jpeg" and gives 1, ".dll" in IconOrResource mode gives 6.
            string s = file.Extension.ToLowerInvariant();

            switch(Mode)
            {
                // Extensions that belong to the other mode, or to neither, fall through to -1.
                default:
                    break;
                case ImageMode.IconOrResource:
					if(s.Equals(".ico"))
						return 5;
					else if(s.Equals(".exe") || s.Equals(".dll"))
						return 6;
					else if(s.Equals(".resx") || s.Equals(".resources"))
						return 6;
                    break;
                case ImageMode.Image:
					if(s.Equals(".gif"))
						return 0;
					else if(s.Equals(".jpg") || s.Equals(".jpeg"))
						return 1;
					else if(s.Equals(".bmp"))
						return 2;
					else if(s.Equals(".tif") || s.Equals(".tiff"))
						return 3;
					else if(s.Equals(".png"))
						return 4;
                    break;
            }
            
            return -1;
        }

        //--------------------------------------------------------------------
        private FileSelectedEventHandler fd;
        
        //--------------------------------------------------------------------
        private ImageMode m_mode;
        
        /// <summary>
        /// Indicates in which mode the image explorer will explore
        /// </summary>
        public ImageMode Mode
        {
            // Changing the mode does not reload the list; the new filter applies at the next
            // folder selection and at the next IsSupported or GetImageList call.
            set { m_mode = value; }
            get { return m_mode; }
        }
        
        //--------------------------------------------------------------------
        private string m_selnFile;
            
        /// <summary>
        /// Gets or sets the selected file, including its path
        /// </summary>
        public string SelectedFile
        {
            // Setting goes through SetSelectedFile, so a null or unsupported name is ignored
            // without an error and the getter keeps its old value.
            set { SetSelectedFile(value); }
            get { return m_selnFile; }
        }
        
        //--------------------------------------------------------------------
        public string[] SupportedSuffixes
        {
            get
            {
                // The same mode switch decides which extensions IsSupported accepts and which
                // GetImageList scans for.
                switch(Mode)
                {
                    case ImageMode.IconOrResource:
                        return SUPPORTED_TYPES_RES_SUFFS;
                    case ImageMode.Image:
                        return SUPPORTED_TYPES_IMG_SUFFS;
                }

                return null;
            }
        }

        /// <summary>
        /// Child controls created in InitializeComponent: the folder tree, the splitter, the
        /// file-type icons and the file list.
        /// </summary>
        private FSFoldersExplorer m_tvFSDirectories;
        private System.Windows.Forms.Splitter m_splitter;
        private System.Windows.Forms.ImageList m_imgListFT;
        private System.Windows.Forms.ListView m_lsFSFiles;
        
    }
}
