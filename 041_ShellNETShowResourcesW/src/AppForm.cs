/*
 * Lets the user pick a resource file, has a ResourceBrowser walk it, and shows its entries in a
 * tree. It then adds a second branch that groups the same entries by type. During browsing,
 * BrowsingFile creates the file root and a resources node, and ResourceFound adds each entry under
 * the node held in m_cparent. BeginEmbedded and EndEmbedded move that parent down to the last
 * found entry and back up again. After browsing, BuildTypedTree and then SetResTreeIcons run over
 * the finished tree. Selecting an entry node shows its type and value, with a picture, icon list
 * or cursor preview for known types.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DALDELIO.Tools;
using DALDELIO.Drawing;
using DALDELIO.Tools.ResBrowsing;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Widgets;

namespace Shell.NET.ShowResourcesW
{
	public class AppForm
		: DALDELIO.Windows.Forms.FormWithToolTip
	{
		private System.ComponentModel.IContainer components;
		private DALDELIO.Windows.Forms.Widgets.IconImageListBox m_listIcons;
		private System.Windows.Forms.ImageList m_ilIcons;
		private System.Windows.Forms.Panel pnlNorth;
		private System.Windows.Forms.Panel pnlEast;
		private System.Windows.Forms.Panel pnlSouth;
		private System.Windows.Forms.Panel pnlWest;
		private System.Windows.Forms.Panel pnlCenter;
		private System.Windows.Forms.PictureBox picConfigure;
		private System.Windows.Forms.PictureBox picAbout;
		private System.Windows.Forms.PictureBox picOpen;
		private System.Windows.Forms.PictureBox picExit;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TreeView m_tvResources;
		private System.Windows.Forms.Panel m_pnlInfoback;
		private System.Windows.Forms.Panel m_pnlInfo;
		private System.Windows.Forms.Label m_lblValue;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.Label m_lblType;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Panel m_pnlExtendedInfos;
		private System.Windows.Forms.PictureBox m_pnlIcon;
		private System.Windows.Forms.Panel m_pnlInfosData;
		/// <summary>
		/// Node that receives new entries from OnResourceFound; OnResBrowsingFile sets it and the
		/// embed handlers move it.
		/// </summary>
		private TreeNode m_cparent = null;
		/// <summary>
		/// Most recently added entry node; OnResBeginEmbedded makes it the parent so embedded
		/// entries nest beneath it.
		/// </summary>
		private TreeNode m_lastres = null;
		/// <summary>
		/// Text of the type node for entries whose Type is null; this node is created in advance
		/// under the other-types node.
		/// </summary>
		private readonly string NULL_TYPE = "<null>";
		/// <summary>
		/// These types become the first children of the types branch, in this order; the child at
		/// index PREDEFINED_TYPES.Length is the other-types node, and GetNodeForType depends on
		/// that position.
		/// </summary>
		private readonly Type[] PREDEFINED_TYPES = new Type[]{
			typeof(Bitmap),
			typeof(Icon),
			typeof(System.Windows.Forms.Cursor),
			typeof(string)
		};

		public AppForm(DALDELIO.App.AppConfig config, DALDELIO.App.CmdLineApp app)
			: base(config, app)
		{
			InitializeComponent();

			// Option 'f' gives a maximized borderless window without a control box, so picExit is
			// shown in its place.
			if (m_app != null && m_app.IsOptionSet('f'))
			{
				WindowState = FormWindowState.Maximized;
				MaximizeBox = false;
				MinimizeBox = false;
				ControlBox = false;
				FormBorderStyle = FormBorderStyle.None;
				picExit.Visible = true;
			}
			else
			{
				picExit.Visible = false;
				// Without picExit the two right-hand buttons shift one slot right: configure moves
				// from 536 to 568 and about from 568 to 600. Configure must read about's old
				// position before about moves.
				picConfigure.Left = picAbout.Left;
				picAbout.Left = picExit.Left;
			}

			this.Name = "ShowResourcesW.AppForm";

			RefreshOptions();
		}

		/// <summary>
		/// Loads parameters from current configuration.
		/// </summary>
		protected override void LoadConfig()
		{
			base.LoadConfig();
		}

		/// <summary>
		/// Saves parameters to current configuration.
		/// </summary>
		protected override void SaveConfig()
		{
			base.SaveConfig();
		}

		//---------------------------------------------------------------------
		#region form designer code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.Resources.ResourceManager(typeof(AppForm));
			this.pnlNorth = new System.Windows.Forms.Panel();
			this.picExit = new System.Windows.Forms.PictureBox();
			this.picAbout = new System.Windows.Forms.PictureBox();
			this.picConfigure = new System.Windows.Forms.PictureBox();
			this.picOpen = new System.Windows.Forms.PictureBox();
			this.pnlEast = new System.Windows.Forms.Panel();
			this.pnlSouth = new System.Windows.Forms.Panel();
			this.pnlWest = new System.Windows.Forms.Panel();
			this.pnlCenter = new System.Windows.Forms.Panel();
			this.m_pnlInfoback = new System.Windows.Forms.Panel();
			this.m_pnlInfo = new System.Windows.Forms.Panel();
			this.m_pnlExtendedInfos = new System.Windows.Forms.Panel();
			this.m_listIcons = new DALDELIO.Windows.Forms.Widgets.IconImageListBox();
			this.m_pnlIcon = new System.Windows.Forms.PictureBox();
			this.m_pnlInfosData = new System.Windows.Forms.Panel();
			this.m_lblValue = new System.Windows.Forms.Label();
			this.lblValue = new System.Windows.Forms.Label();
			this.m_lblType = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.m_tvResources = new System.Windows.Forms.TreeView();
			this.m_ilIcons = new System.Windows.Forms.ImageList(this.components);
			this.pnlNorth.SuspendLayout();
			this.pnlCenter.SuspendLayout();
			this.m_pnlInfoback.SuspendLayout();
			this.m_pnlInfo.SuspendLayout();
			this.m_pnlExtendedInfos.SuspendLayout();
			this.m_pnlInfosData.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlNorth
			// 
			this.pnlNorth.BackColor = System.Drawing.Color.Transparent;
			this.pnlNorth.Controls.Add(this.picExit);
			this.pnlNorth.Controls.Add(this.picAbout);
			this.pnlNorth.Controls.Add(this.picConfigure);
			this.pnlNorth.Controls.Add(this.picOpen);
			this.pnlNorth.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlNorth.Location = new System.Drawing.Point(0, 0);
			this.pnlNorth.Name = "pnlNorth";
			this.pnlNorth.Size = new System.Drawing.Size(632, 40);
			this.pnlNorth.TabIndex = 0;
			// 
			// picExit
			// 
			this.picExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picExit.Image = ((System.Drawing.Image)(resources.GetObject("picExit.Image")));
			this.picExit.Location = new System.Drawing.Point(600, 8);
			this.picExit.Name = "picExit";
			this.picExit.Size = new System.Drawing.Size(24, 24);
			this.picExit.TabIndex = 6;
			this.picExit.TabStop = false;
			this.picExit.Visible = false;
			this.picExit.Click += new System.EventHandler(this.OnExit);
			// 
			// picAbout
			// 
			this.picAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picAbout.Image = ((System.Drawing.Image)(resources.GetObject("picAbout.Image")));
			this.picAbout.Location = new System.Drawing.Point(568, 8);
			this.picAbout.Name = "picAbout";
			this.picAbout.Size = new System.Drawing.Size(24, 24);
			this.picAbout.TabIndex = 5;
			this.picAbout.TabStop = false;
			this.picAbout.Click += new System.EventHandler(this.OnAbout);
			// 
			// picConfigure
			// 
			this.picConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picConfigure.Image = ((System.Drawing.Image)(resources.GetObject("picConfigure.Image")));
			this.picConfigure.Location = new System.Drawing.Point(536, 8);
			this.picConfigure.Name = "picConfigure";
			this.picConfigure.Size = new System.Drawing.Size(24, 24);
			this.picConfigure.TabIndex = 4;
			this.picConfigure.TabStop = false;
			this.picConfigure.Click += new System.EventHandler(this.OnConfigure);
			// 
			// picOpen
			// 
			this.picOpen.Image = ((System.Drawing.Image)(resources.GetObject("picOpen.Image")));
			this.picOpen.Location = new System.Drawing.Point(8, 8);
			this.picOpen.Name = "picOpen";
			this.picOpen.Size = new System.Drawing.Size(24, 24);
			this.picOpen.TabIndex = 1;
			this.picOpen.TabStop = false;
			this.picOpen.Click += new System.EventHandler(this.OnOpenFile);
			// 
			// pnlEast
			// 
			this.pnlEast.BackColor = System.Drawing.Color.Transparent;
			this.pnlEast.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlEast.Location = new System.Drawing.Point(624, 40);
			this.pnlEast.Name = "pnlEast";
			this.pnlEast.Size = new System.Drawing.Size(8, 406);
			this.pnlEast.TabIndex = 1;
			// 
			// pnlSouth
			// 
			this.pnlSouth.BackColor = System.Drawing.Color.Transparent;
			this.pnlSouth.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlSouth.Location = new System.Drawing.Point(0, 422);
			this.pnlSouth.Name = "pnlSouth";
			this.pnlSouth.Size = new System.Drawing.Size(624, 24);
			this.pnlSouth.TabIndex = 2;
			// 
			// pnlWest
			// 
			this.pnlWest.BackColor = System.Drawing.Color.Transparent;
			this.pnlWest.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlWest.Location = new System.Drawing.Point(0, 40);
			this.pnlWest.Name = "pnlWest";
			this.pnlWest.Size = new System.Drawing.Size(8, 382);
			this.pnlWest.TabIndex = 3;
			// 
			// pnlCenter
			// 
			this.pnlCenter.BackColor = System.Drawing.Color.Transparent;
			this.pnlCenter.Controls.Add(this.m_pnlInfoback);
			this.pnlCenter.Controls.Add(this.splitter1);
			this.pnlCenter.Controls.Add(this.m_tvResources);
			this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCenter.Location = new System.Drawing.Point(8, 40);
			this.pnlCenter.Name = "pnlCenter";
			this.pnlCenter.Size = new System.Drawing.Size(616, 382);
			this.pnlCenter.TabIndex = 0;
			// 
			// m_pnlInfoback
			// 
			this.m_pnlInfoback.Controls.Add(this.m_pnlInfo);
			this.m_pnlInfoback.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlInfoback.Location = new System.Drawing.Point(376, 0);
			this.m_pnlInfoback.Name = "m_pnlInfoback";
			this.m_pnlInfoback.Size = new System.Drawing.Size(240, 382);
			this.m_pnlInfoback.TabIndex = 7;
			// 
			// m_pnlInfo
			// 
			this.m_pnlInfo.Controls.Add(this.m_pnlExtendedInfos);
			this.m_pnlInfo.Controls.Add(this.m_pnlInfosData);
			this.m_pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlInfo.Location = new System.Drawing.Point(0, 0);
			this.m_pnlInfo.Name = "m_pnlInfo";
			this.m_pnlInfo.Size = new System.Drawing.Size(240, 382);
			this.m_pnlInfo.TabIndex = 4;
			this.m_pnlInfo.Visible = false;
			// 
			// m_pnlExtendedInfos
			// 
			this.m_pnlExtendedInfos.Controls.Add(this.m_pnlIcon);
			this.m_pnlExtendedInfos.Controls.Add(this.m_listIcons);
			this.m_pnlExtendedInfos.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlExtendedInfos.Location = new System.Drawing.Point(0, 72);
			this.m_pnlExtendedInfos.Name = "m_pnlExtendedInfos";
			this.m_pnlExtendedInfos.Size = new System.Drawing.Size(240, 310);
			this.m_pnlExtendedInfos.TabIndex = 9;
			// 
			// m_listIcons
			// 
			this.m_listIcons.BackColor = System.Drawing.Color.White;
			this.m_listIcons.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_listIcons.ForeColor = System.Drawing.Color.Black;
			this.m_listIcons.Icon = null;
			this.m_listIcons.Location = new System.Drawing.Point(32, 168);
			this.m_listIcons.Name = "m_listIcons";
			this.m_listIcons.SelectedIcon = -1;
			this.m_listIcons.Size = new System.Drawing.Size(96, 104);
			this.m_listIcons.TabIndex = 4;
			this.m_listIcons.Visible = false;
			// 
			// m_pnlIcon
			// 
			this.m_pnlIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlIcon.Location = new System.Drawing.Point(88, 8);
			this.m_pnlIcon.Name = "m_pnlIcon";
			this.m_pnlIcon.Size = new System.Drawing.Size(80, 88);
			this.m_pnlIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.m_pnlIcon.TabIndex = 0;
			this.m_pnlIcon.TabStop = false;
			// 
			// m_pnlInfosData
			// 
			this.m_pnlInfosData.Controls.Add(this.m_lblValue);
			this.m_pnlInfosData.Controls.Add(this.lblValue);
			this.m_pnlInfosData.Controls.Add(this.m_lblType);
			this.m_pnlInfosData.Controls.Add(this.lblType);
			this.m_pnlInfosData.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnlInfosData.Location = new System.Drawing.Point(0, 0);
			this.m_pnlInfosData.Name = "m_pnlInfosData";
			this.m_pnlInfosData.Size = new System.Drawing.Size(240, 72);
			this.m_pnlInfosData.TabIndex = 8;
			// 
			// m_lblValue
			// 
			this.m_lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblValue.ForeColor = System.Drawing.Color.MidnightBlue;
			this.m_lblValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblValue.Location = new System.Drawing.Point(56, 16);
			this.m_lblValue.Name = "m_lblValue";
			this.m_lblValue.Size = new System.Drawing.Size(280, 48);
			this.m_lblValue.TabIndex = 11;
			this.m_lblValue.UseMnemonic = false;
			// 
			// lblValue
			// 
			this.lblValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblValue.Location = new System.Drawing.Point(0, 16);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(48, 16);
			this.lblValue.TabIndex = 10;
			this.lblValue.Text = "Value:";
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_lblType
			// 
			this.m_lblType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblType.ForeColor = System.Drawing.Color.MidnightBlue;
			this.m_lblType.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblType.Location = new System.Drawing.Point(56, 0);
			this.m_lblType.Name = "m_lblType";
			this.m_lblType.Size = new System.Drawing.Size(280, 16);
			this.m_lblType.TabIndex = 9;
			this.m_lblType.UseMnemonic = false;
			// 
			// lblType
			// 
			this.lblType.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblType.Location = new System.Drawing.Point(0, 0);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(48, 16);
			this.lblType.TabIndex = 8;
			this.lblType.Text = "Type:";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.Gray;
			this.splitter1.Location = new System.Drawing.Point(372, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 382);
			this.splitter1.TabIndex = 8;
			this.splitter1.TabStop = false;
			// 
			// m_tvResources
			// 
			this.m_tvResources.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_tvResources.ImageList = this.m_ilIcons;
			this.m_tvResources.Location = new System.Drawing.Point(0, 0);
			this.m_tvResources.Name = "m_tvResources";
			this.m_tvResources.Size = new System.Drawing.Size(372, 382);
			this.m_tvResources.TabIndex = 9;
			this.m_tvResources.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvResources_AfterSelect);
			// 
			// m_ilIcons
			// 
			this.m_ilIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.m_ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilIcons.ImageStream")));
			this.m_ilIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// AppForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Controls.Add(this.pnlCenter);
			this.Controls.Add(this.pnlWest);
			this.Controls.Add(this.pnlSouth);
			this.Controls.Add(this.pnlEast);
			this.Controls.Add(this.pnlNorth);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AppForm";
			this.Text = "AppForm";
			this.pnlNorth.ResumeLayout(false);
			this.pnlCenter.ResumeLayout(false);
			this.m_pnlInfoback.ResumeLayout(false);
			this.m_pnlInfo.ResumeLayout(false);
			this.m_pnlExtendedInfos.ResumeLayout(false);
			this.m_pnlInfosData.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		//---------------------------------------------------------------
		#region event handlers

		private AppForm()
			: this(null, null)
		{
		}

		private void RefreshOptions()
		{
			// Tool tips //
			ToolTip.SetToolTip(picExit, DALDELIO.Shared.Localizer.GetString("picExitTp"));
			ToolTip.SetToolTip(picConfigure, DALDELIO.Shared.Localizer.GetString("picConfigureTp"));
			ToolTip.SetToolTip(picAbout, DALDELIO.Shared.Localizer.GetString("picAboutTp"));
			ToolTip.SetToolTip(picOpen, DALDELIO.Shared.Localizer.GetString("picOpenTp"));
		}

		private void OnAbout(object sender, System.EventArgs e)
		{
			About();
		}

		private void OnConfigure(object sender, System.EventArgs e)
		{
			// Tooltips are re-read only when the dialog returns OK.
			ConfigForm form = new ConfigForm(m_config, m_app);
			if (form.ShowDialog(this) == DialogResult.OK)
				RefreshOptions();
			form.Dispose();
		}

		private void OnExit(object sender, System.EventArgs e)
		{
			// Quits only after confirmation; if Close throws, Application.Exit ends the
			// application instead.
			if (!MsgBox.QryQuit())
				return;
			try
			{
				Close();
			}
			catch (Exception)
			{
				Application.Exit();
			}
		}

		private void OnOpenFile(object sender, System.EventArgs e)
		{
			string filter = DALDELIO.Shared.Localizer.GetString("msgResFilter");
			// A null result, or one equal to the key itself, counts as no localized filter, and an
			// empty filter is used.
			if (filter == null || filter.Equals("msgResFilter"))
				filter = "";

			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = filter;
			fd.FilterIndex = 0;
			fd.Title = DALDELIO.Shared.Localizer.GetString("msgOpenRes");
			if (fd.ShowDialog(this) != DialogResult.OK)
				return;
			OpenFile(fd.FileName);
		}

		private void OpenFile(string fname)
		{
			// Clearing first makes the new file's root Nodes[0], which every later tree step
			// indexes.
			m_tvResources.Nodes.Clear();
			ResourceBrowser browser = ResourceBrowser.GetInstance(fname);
			if (browser == null)
			{
				MsgBox.Error("0_errLoadingFile", fname);
				return;
			}

			// Handlers are attached before Browse is called, so the events it raises fill the
			// tree.
			browser.BrowsingFile += new ResourceBrowser.BrowsingFileEventHandler(OnResBrowsingFile);
			browser.ResourceFound += new ResourceBrowser.ResourceFoundEventHandler(OnResourceFound);
			browser.UnknownResourceType += new ResourceBrowser.UnknownResourceTypeEventHandler(OnResUnknownResourceType);
			browser.BeginEmbedded += new ResourceBrowser.BeginEmbeddedEventHandler(OnResBeginEmbedded);
			browser.EndEmbedded += new ResourceBrowser.EndEmbeddedEventHandler(OnResEndEmbedded);
			try
			{
				Cursor = Cursors.WaitCursor;
				browser.Browse(fname);
			}
			catch (Exception ex)
			{
				MsgBox.Error(ex, "0_errLoadingFile", fname);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// The typed branch and icons are added only when browsing produced a root; nodes added
			// before an exception are kept and processed too.
			if (m_tvResources.Nodes.Count > 0)
			{
				BuildTypedTree();
				SetResTreeIcons();
				m_tvResources.Nodes[0].Expand();
			}
		}

		private void OnResBrowsingFile(ResourceBrowser browser, string fname)
		{
			// The file root is named with the relative path, and its resources child becomes the
			// first parent for entries.
			TreeNode tnode = new TreeNode(DALDELIO.IO.FileLib.RelativeName(fname));
			m_tvResources.Nodes.Add(tnode);
			m_cparent = new TreeNode(DALDELIO.Shared.Localizer.GetString("msgResources"));
			tnode.Nodes.Add(m_cparent);
		}

		private void OnResBeginEmbedded(ResourceBrowser browser, string name)
		{
			// Entries that arrive between begin and end nest under the last found entry; if there
			// is none, the current parent stays.
			if (m_lastres != null)
				m_cparent = m_lastres;
		}

		private void OnResEndEmbedded(ResourceBrowser browser, string name)
		{
			// Steps back up one level, but never past a node that has no parent.
			if (m_cparent.Parent != null)
				m_cparent = m_cparent.Parent;
		}

		private void OnResUnknownResourceType(ResourceBrowser browser, string name)
		{
		}

		private void OnResourceFound(ResourceBrowser browser, string name, int level, ResourceBrowserEntry entry)
		{
			m_lastres = new TreeNode(name);
			// The entry in Tag is what selection and the typed branch read later.
			m_lastres.Tag = entry;
			m_cparent.Nodes.Add(m_lastres);
		}

		private void BuildTypedTree()
		{
			if (m_tvResources.Nodes.Count < 1)
				return;
			if (m_tvResources.Nodes[0].Nodes.Count < 1)
				return;
			// Requires a root with a resources child; the types node is appended as the root's
			// second child, index 1, which SetResTreeIcons expects.
			TreeNode typesNode = new TreeNode(DALDELIO.Shared.Localizer.GetString("msgTypes"));
			m_tvResources.Nodes[0].Nodes.Add(typesNode);
			for (int n = 0; n < PREDEFINED_TYPES.Length; n++)
			{
				TreeNode tn = new TreeNode(PREDEFINED_TYPES[n].ToString());
				tn.Tag = PREDEFINED_TYPES[n];
				typesNode.Nodes.Add(tn);
			}
			// With four predefined types at indices 0 to 3, the other-types node lands at index 4,
			// and the <null> node is pre-created beneath it.
			typesNode.Nodes.Add(DALDELIO.Shared.Localizer.GetString("msgOtherTypes"));
			typesNode.Nodes[PREDEFINED_TYPES.Length].Nodes.Add(NULL_TYPE);
			BuildTypedTree(typesNode, m_tvResources.Nodes[0].Nodes[0]);
		}

		private void BuildTypedTree(TreeNode root, TreeNode scanned)
		{
			if (scanned == null)
				return;
			// Nodes without an entry tag, such as the resources node, are skipped, but their
			// children are still walked. Embedded entries therefore also appear, flattened, in the
			// typed branch.
			ResourceBrowserEntry entry = scanned.Tag as ResourceBrowserEntry;
			if (entry != null)
				AddTypedNode(root, scanned.Text, entry);
			foreach (TreeNode tn in scanned.Nodes)
				BuildTypedTree(root, tn);
		}

		private TreeNode AddTypedNode(TreeNode root, string text, ResourceBrowserEntry entry)
		{
			// The original node stays in place; a new node with the same text and entry goes under
			// the type node.
			TreeNode typeRoot = GetNodeForType(root, entry.Type);
			TreeNode node = new TreeNode(text);
			node.Tag = entry;
			typeRoot.Nodes.Add(node);
			return node;
		}

		private TreeNode GetNodeForType(TreeNode root, Type type)
		{
			// IconImage entries are grouped under the Icon node.
			if (type != null && type == typeof(IconImage))
				type = typeof(Icon);

			string text = type == null ? NULL_TYPE : type.ToString();
			// First matches a predefined type node by Type.ToString(), then looks under
			// other-types, and otherwise creates the node there. For example, a first System.Int32
			// entry creates "System.Int32" under index 4, and a second Int32 entry finds that
			// node.
			foreach (TreeNode tn in root.Nodes)
				if (tn.Text.Equals(text))
					return tn;
			foreach (TreeNode tn in root.Nodes[PREDEFINED_TYPES.Length].Nodes)
				if (tn.Text.Equals(text))
					return tn;
			TreeNode node = new TreeNode(text);
			root.Nodes[PREDEFINED_TYPES.Length].Nodes.Add(node);
			return node;
		}

		private void SetResTreeIcons()
		{
			// Indices select images in m_ilIcons: 0 is the file root, 1 the resources node, 6 the
			// types node.
			m_tvResources.Nodes[0].ImageIndex = 0;
			m_tvResources.Nodes[0].SelectedImageIndex = 0;
			if (m_tvResources.Nodes[0].Nodes.Count > 0)
			{
				TreeNode resNode = m_tvResources.Nodes[0].Nodes[0];
				if (resNode != null)
				{
					resNode.ImageIndex = 1;
					resNode.SelectedImageIndex = 1;
					foreach (TreeNode tn in resNode.Nodes)
						SetResTreeIcons(tn);
				}
			}
			// The types node exists only if BuildTypedTree added it as the second child.
			if (m_tvResources.Nodes[0].Nodes.Count > 1)
			{
				TreeNode typesNode = m_tvResources.Nodes[0].Nodes[1];
				if (typesNode != null)
				{
					typesNode.ImageIndex = 6;
					typesNode.SelectedImageIndex = 6;
					foreach (TreeNode tn in typesNode.Nodes)
						SetResTreeIcons(tn);
				}
			}
		}

		private void SetResTreeIcons(TreeNode node)
		{
			if (node == null)
				return;
			// A parent gets its index before its children, which matters because children can copy
			// or test the parent's index.
			SetResTreeIconsForNode(node);
			foreach (TreeNode tn in node.Nodes)
				SetResTreeIcons(tn);
		}

		private void SetResTreeIconsForNode(TreeNode node)
		{
			// Takes the type from an entry tag, or else from a Type tag on a predefined type node.
			if (node.Tag != null)
			{
				Type type = null;
				ResourceBrowserEntry entry = node.Tag as ResourceBrowserEntry;
				if (entry != null)
					type = entry.Type;
				if (type == null)
					type = node.Tag as Type;
				if (type != null)
				{
					if (type == typeof(string))
					{
						node.ImageIndex = 7;
						node.SelectedImageIndex = 7;
					}
					else
						if (type == typeof(Icon) || type == typeof(DALDELIO.Drawing.IconImage))
					{
						node.ImageIndex = 4;
						node.SelectedImageIndex = 4;
					}
					else
						if (type == typeof(Bitmap))
					{
						node.ImageIndex = 2;
						node.SelectedImageIndex = 2;
					}
					else
						if (type == typeof(System.Windows.Forms.Cursor))
					{
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
					}
					else
						if (type == typeof(System.Windows.Forms.ImageListStreamer))
					{
						node.ImageIndex = 9;
						node.SelectedImageIndex = 9;
					}
					else
						if (entry != null)
					{
						node.ImageIndex = node.Parent.ImageIndex;
						node.SelectedImageIndex = node.Parent.ImageIndex;
					}
					else
					{
						node.ImageIndex = 8;
						node.SelectedImageIndex = 8;
					}
					return;
				}
			}

			// Untagged nodes: the other-types node, whose parent is the types node (6), gets 8,
			// and nodes under it, such as <null> or "System.Int32", get 5.
			if (node.Parent.ImageIndex == 6)
			{
				node.ImageIndex = 8;
				node.SelectedImageIndex = 8;
			}
			else
			{
				node.ImageIndex = 5;
				node.SelectedImageIndex = 5;
			}
		}

		private void m_tvResources_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Resets any cursor left by a previous Cursor preview.
			m_pnlInfoback.Cursor = Cursors.Default;
			TreeNode tn = e.Node;
			if (tn == null)
			{
				m_pnlInfo.Visible = false;
				return;
			}

			// Roots and type nodes carry no entry, so they hide the details panel.
			ResourceBrowserEntry entry = tn.Tag as ResourceBrowserEntry;
			if (entry == null)
			{
				m_pnlInfo.Visible = false;
				return;
			}

			ShowEntry(entry);

			m_pnlInfo.Visible = true;
		}

		private void ShowEntry(ResourceBrowserEntry entry)
		{
			if (entry.Type != null)
				m_lblType.Text = entry.Type.ToString();
			else
				m_lblType.Text = DALDELIO.Shared.Localizer.GetString("msgNULL");
			if (entry.Value != null)
				m_lblValue.Text = entry.Value.ToString();
			else
				m_lblValue.Text = DALDELIO.Shared.Localizer.GetString("msgNULL");

			// When the type or value is null, only the two labels are shown.
			if (entry.Type == null || entry.Value == null)
			{
				m_pnlExtendedInfos.Visible = false;
				return;
			}

			// An IconImage fills the panel with the icon list; an Icon is converted to a bitmap
			// for the picture box.
			if (entry.Type == typeof(DALDELIO.Drawing.IconImage))
			{
				m_pnlExtendedInfos.Visible = true;
				m_pnlIcon.Visible = false;
				m_listIcons.Visible = true;
				m_listIcons.Dock = DockStyle.Fill;
				m_listIcons.Icon = (IconImage) entry.Value;
			}
			else
				if (entry.Type == typeof(Icon))
			{
				m_pnlIcon.Image = ((Icon) entry.Value).ToBitmap();
				m_pnlExtendedInfos.Visible = true;
				m_pnlIcon.Visible = true;
				m_listIcons.Visible = false;
			}
			else
				if (entry.Type == typeof(Bitmap))
			{
				m_pnlIcon.Image = (Bitmap) entry.Value;
				m_pnlExtendedInfos.Visible = true;
				m_pnlIcon.Visible = true;
				m_listIcons.Visible = false;
			}
			else
				if (entry.Type == typeof(System.Windows.Forms.Cursor))
			{
				// The cursor preview is shown by setting it on the info area, so it appears when
				// the pointer hovers there.
				m_pnlInfoback.Cursor = (System.Windows.Forms.Cursor) entry.Value;
				m_pnlIcon.Visible = false;
				m_listIcons.Visible = false;
			}
			else
				m_pnlExtendedInfos.Visible = false;
		}
		#endregion

	}
}
