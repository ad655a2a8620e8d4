/*
 * Shows a fixed-size dialog with a file's name, folder, dates, size and shell type and display
 * names, plus a browsable set of its icons. The FileInfo constructor fills the labels. It then
 * builds two parallel arrays with the shell's default icon at index 0, followed by each entry of
 * the shell's icon dictionary. The numeric up-down picks an index into those arrays, and its
 * change handler swaps the picture and caption. Open and Edit pass the stored full path to shell
 * helpers and send the returned code to ParseWinErr.
 */
namespace DALDELIO.Windows.Forms.Widgets
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using DALDELIO.Win32.Shell;
	using DALDELIO.Windows.Forms.Specialized;

	public class ShowFileInfo : BaseForm
	{
		/// <summary>
		/// Full path of the shown file, set only by the FileInfo constructor and used by the Open
		/// and Edit buttons.
		/// </summary>
		string		 m_file;
		/// <summary>
		/// Parallel to m_inames: slot i of each describes the same icon, and a slot stays null when
		/// no Icon was available.
		/// </summary>
		Bitmap[]	 m_ibitmaps;
		string[]	 m_inames;

		private DALDELIO.Windows.Forms.Specialized.OkButton cmdOK;
		private System.Windows.Forms.Label m_txtPathname;
		private System.Windows.Forms.Label m_txtCreateDate;
		private System.Windows.Forms.Label m_txtWriteDate;
		private System.Windows.Forms.Label m_txtLength;
		private System.Windows.Forms.Label m_txtAccessDate;
		private System.Windows.Forms.PictureBox m_iconFile;
		private System.Windows.Forms.Label m_txtDisplayName;
		private System.Windows.Forms.Label m_txtTypeName;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label m_txtFilename;
		private System.Windows.Forms.NumericUpDown nupIcon;
		private System.Windows.Forms.Label m_iconName;
		private DALDELIO.Windows.Forms.Specialized.OpenButton cmdOpen;
		private DALDELIO.Windows.Forms.Specialized.EditButton cmdEdit;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.Label lblCreateDT;
		private System.Windows.Forms.Label lblReadDT;
		private System.Windows.Forms.Label lblWriteDT;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.Label lblDisplayName;
		private System.Windows.Forms.Label lblType;

		#region Constructors

		public ShowFileInfo()
		{
			InitializeComponent();

			this.Name = "DALDELIO.Windows.Forms.ShowFileInfo";
		}

		public ShowFileInfo(FileInfo fi) : this()
		{
			// Captions
			m_file = fi.FullName;
			m_txtPathname.Text		= fi.DirectoryName;
			m_txtFilename.Text		= fi.Name;
			m_txtCreateDate.Text	= String.Format("{0:g}", fi.CreationTime);
			m_txtAccessDate.Text	= String.Format("{0:g}", fi.LastAccessTime);
			m_txtWriteDate.Text		= String.Format("{0:g}", fi.LastWriteTime);
			// Integer division truncates, so 1500 bytes shows "1 Kb" and anything under 1024 bytes
			// shows "0 Kb".
			m_txtLength.Text		= String.Format("{0:0} Kb", fi.Length / 1024);

			// Retrieve Shell info
			SHFileInfo shinfo = new SHFileInfo(fi.FullName);
			m_txtTypeName.Text		= shinfo.TypeName;
			m_txtDisplayName.Text	= shinfo.DisplayName;

			// Build an array of icons
			int n = 1 + shinfo.FileIcons.Count; // default icon + count
			m_ibitmaps = new Bitmap[n];
			m_inames = new string[n];
			
			// Display only the default icon when there is no alternatives
			if (n==1 && shinfo.FileIcon == null)
			{
				nupIcon.Visible = false;
			}

			if (shinfo.FileIcon == null)
			{
				m_ibitmaps[0] = null;
				m_inames[0] = "(default)";
			}
			else
			{
				m_ibitmaps[0] = shinfo.FileIcon.ToBitmap();
				m_inames[0] = "default";
			}

			int i = 1;
			IDictionaryEnumerator myEnumerator = shinfo.FileIcons.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				// A key that is not a string leaves a null name in this slot.
				m_inames[i] = myEnumerator.Key as string;
				Icon ico = myEnumerator.Value as Icon;
				if (ico != null)
				{
					m_ibitmaps[i] = ico.ToBitmap();
				}
				i++;
			}

			// make icon(s) visible
			m_iconName.Visible = true;
			m_iconFile.Visible = true;
			nupIcon.Visible = true;
			nupIcon.Minimum = 0;
			// Bounding Maximum by the array length keeps every selectable value a valid index.
			nupIcon.Maximum = m_ibitmaps.Length - 1;
			nupIcon.Value = 0;
			// Value already starts at 0, so assigning 0 may raise no ValueChanged; the direct call
			// makes sure slot 0 is shown.
			nupIcon_ValueChanged(null, null);
		}

		#endregion Constructors

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowFileInfo));
			this.m_iconFile = new System.Windows.Forms.PictureBox();
			this.m_txtFilename = new System.Windows.Forms.Label();
			this.cmdOK = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.m_txtPathname = new System.Windows.Forms.Label();
			this.lblFile = new System.Windows.Forms.Label();
			this.lblPath = new System.Windows.Forms.Label();
			this.lblCreateDT = new System.Windows.Forms.Label();
			this.m_txtCreateDate = new System.Windows.Forms.Label();
			this.m_txtAccessDate = new System.Windows.Forms.Label();
			this.lblReadDT = new System.Windows.Forms.Label();
			this.m_txtWriteDate = new System.Windows.Forms.Label();
			this.lblWriteDT = new System.Windows.Forms.Label();
			this.lblSize = new System.Windows.Forms.Label();
			this.m_txtLength = new System.Windows.Forms.Label();
			this.lblDisplayName = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.m_txtDisplayName = new System.Windows.Forms.Label();
			this.m_txtTypeName = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmdOpen = new DALDELIO.Windows.Forms.Specialized.OpenButton();
			this.cmdEdit = new DALDELIO.Windows.Forms.Specialized.EditButton();
			this.m_iconName = new System.Windows.Forms.Label();
			this.nupIcon = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nupIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// m_iconFile
			// 
			this.m_iconFile.BackColor = System.Drawing.Color.Transparent;
			this.m_iconFile.Image = ((System.Drawing.Image)(resources.GetObject("m_iconFile.Image")));
			this.m_iconFile.Location = new System.Drawing.Point(0, 120);
			this.m_iconFile.Name = "m_iconFile";
			this.m_iconFile.Size = new System.Drawing.Size(80, 80);
			this.m_iconFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_iconFile.TabIndex = 0;
			this.m_iconFile.TabStop = false;
			this.m_iconFile.Visible = false;
			// 
			// m_txtFilename
			// 
			this.m_txtFilename.BackColor = System.Drawing.Color.Transparent;
			this.m_txtFilename.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtFilename.ForeColor = System.Drawing.Color.Navy;
			this.m_txtFilename.Location = new System.Drawing.Point(160, 8);
			this.m_txtFilename.Name = "m_txtFilename";
			this.m_txtFilename.Size = new System.Drawing.Size(288, 24);
			this.m_txtFilename.TabIndex = 4;
			this.m_txtFilename.Text = "123";
			this.m_txtFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtFilename.UseMnemonic = false;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cmdOK.Location = new System.Drawing.Point(496, 192);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(88, 32);
			this.cmdOK.TabIndex = 7;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// m_txtPathname
			// 
			this.m_txtPathname.BackColor = System.Drawing.Color.Transparent;
			this.m_txtPathname.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtPathname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtPathname.ForeColor = System.Drawing.Color.Navy;
			this.m_txtPathname.Location = new System.Drawing.Point(160, 32);
			this.m_txtPathname.Name = "m_txtPathname";
			this.m_txtPathname.Size = new System.Drawing.Size(424, 24);
			this.m_txtPathname.TabIndex = 8;
			this.m_txtPathname.Text = "123";
			this.m_txtPathname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtPathname.UseMnemonic = false;
			// 
			// lblFile
			// 
			this.lblFile.BackColor = System.Drawing.Color.Transparent;
			this.lblFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFile.ForeColor = System.Drawing.Color.Black;
			this.lblFile.Location = new System.Drawing.Point(80, 8);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(72, 24);
			this.lblFile.TabIndex = 9;
			this.lblFile.Text = "File :";
			this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblFile.UseMnemonic = false;
			// 
			// lblPath
			// 
			this.lblPath.BackColor = System.Drawing.Color.Transparent;
			this.lblPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPath.ForeColor = System.Drawing.Color.Black;
			this.lblPath.Location = new System.Drawing.Point(80, 32);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(72, 24);
			this.lblPath.TabIndex = 10;
			this.lblPath.Text = "Path :";
			this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblPath.UseMnemonic = false;
			// 
			// lblCreateDT
			// 
			this.lblCreateDT.BackColor = System.Drawing.Color.Transparent;
			this.lblCreateDT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblCreateDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCreateDT.ForeColor = System.Drawing.Color.Black;
			this.lblCreateDT.Location = new System.Drawing.Point(88, 72);
			this.lblCreateDT.Name = "lblCreateDT";
			this.lblCreateDT.Size = new System.Drawing.Size(128, 24);
			this.lblCreateDT.TabIndex = 11;
			this.lblCreateDT.Text = "Create date/time";
			this.lblCreateDT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblCreateDT.UseMnemonic = false;
			// 
			// m_txtCreateDate
			// 
			this.m_txtCreateDate.BackColor = System.Drawing.Color.Transparent;
			this.m_txtCreateDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtCreateDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtCreateDate.ForeColor = System.Drawing.Color.Navy;
			this.m_txtCreateDate.Location = new System.Drawing.Point(88, 96);
			this.m_txtCreateDate.Name = "m_txtCreateDate";
			this.m_txtCreateDate.Size = new System.Drawing.Size(128, 24);
			this.m_txtCreateDate.TabIndex = 12;
			this.m_txtCreateDate.Text = "123";
			this.m_txtCreateDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_txtCreateDate.UseMnemonic = false;
			// 
			// m_txtAccessDate
			// 
			this.m_txtAccessDate.BackColor = System.Drawing.Color.Transparent;
			this.m_txtAccessDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtAccessDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtAccessDate.ForeColor = System.Drawing.Color.Navy;
			this.m_txtAccessDate.Location = new System.Drawing.Point(248, 96);
			this.m_txtAccessDate.Name = "m_txtAccessDate";
			this.m_txtAccessDate.Size = new System.Drawing.Size(128, 24);
			this.m_txtAccessDate.TabIndex = 14;
			this.m_txtAccessDate.Text = "123";
			this.m_txtAccessDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_txtAccessDate.UseMnemonic = false;
			// 
			// lblReadDT
			// 
			this.lblReadDT.BackColor = System.Drawing.Color.Transparent;
			this.lblReadDT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblReadDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblReadDT.ForeColor = System.Drawing.Color.Black;
			this.lblReadDT.Location = new System.Drawing.Point(248, 72);
			this.lblReadDT.Name = "lblReadDT";
			this.lblReadDT.Size = new System.Drawing.Size(128, 24);
			this.lblReadDT.TabIndex = 13;
			this.lblReadDT.Text = "Read date/time";
			this.lblReadDT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblReadDT.UseMnemonic = false;
			// 
			// m_txtWriteDate
			// 
			this.m_txtWriteDate.BackColor = System.Drawing.Color.Transparent;
			this.m_txtWriteDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtWriteDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtWriteDate.ForeColor = System.Drawing.Color.Navy;
			this.m_txtWriteDate.Location = new System.Drawing.Point(408, 96);
			this.m_txtWriteDate.Name = "m_txtWriteDate";
			this.m_txtWriteDate.Size = new System.Drawing.Size(128, 24);
			this.m_txtWriteDate.TabIndex = 16;
			this.m_txtWriteDate.Text = "123";
			this.m_txtWriteDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_txtWriteDate.UseMnemonic = false;
			// 
			// lblWriteDT
			// 
			this.lblWriteDT.BackColor = System.Drawing.Color.Transparent;
			this.lblWriteDT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblWriteDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblWriteDT.ForeColor = System.Drawing.Color.Black;
			this.lblWriteDT.Location = new System.Drawing.Point(408, 72);
			this.lblWriteDT.Name = "lblWriteDT";
			this.lblWriteDT.Size = new System.Drawing.Size(128, 24);
			this.lblWriteDT.TabIndex = 15;
			this.lblWriteDT.Text = "Write date/time";
			this.lblWriteDT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblWriteDT.UseMnemonic = false;
			// 
			// lblSize
			// 
			this.lblSize.BackColor = System.Drawing.Color.Transparent;
			this.lblSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSize.ForeColor = System.Drawing.Color.Black;
			this.lblSize.Location = new System.Drawing.Point(456, 8);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(56, 24);
			this.lblSize.TabIndex = 18;
			this.lblSize.Text = "Size :";
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblSize.UseMnemonic = false;
			// 
			// m_txtLength
			// 
			this.m_txtLength.BackColor = System.Drawing.Color.Transparent;
			this.m_txtLength.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtLength.ForeColor = System.Drawing.Color.Navy;
			this.m_txtLength.Location = new System.Drawing.Point(520, 8);
			this.m_txtLength.Name = "m_txtLength";
			this.m_txtLength.Size = new System.Drawing.Size(64, 24);
			this.m_txtLength.TabIndex = 17;
			this.m_txtLength.Text = "123";
			this.m_txtLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtLength.UseMnemonic = false;
			// 
			// lblDisplayName
			// 
			this.lblDisplayName.BackColor = System.Drawing.Color.Transparent;
			this.lblDisplayName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblDisplayName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDisplayName.ForeColor = System.Drawing.Color.Black;
			this.lblDisplayName.Location = new System.Drawing.Point(88, 136);
			this.lblDisplayName.Name = "lblDisplayName";
			this.lblDisplayName.Size = new System.Drawing.Size(200, 24);
			this.lblDisplayName.TabIndex = 19;
			this.lblDisplayName.Text = "Display name";
			this.lblDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblDisplayName.UseMnemonic = false;
			// 
			// lblType
			// 
			this.lblType.BackColor = System.Drawing.Color.Transparent;
			this.lblType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblType.ForeColor = System.Drawing.Color.Black;
			this.lblType.Location = new System.Drawing.Point(368, 136);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(200, 24);
			this.lblType.TabIndex = 20;
			this.lblType.Text = "Type";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblType.UseMnemonic = false;
			// 
			// m_txtDisplayName
			// 
			this.m_txtDisplayName.BackColor = System.Drawing.Color.Transparent;
			this.m_txtDisplayName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtDisplayName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtDisplayName.ForeColor = System.Drawing.Color.Navy;
			this.m_txtDisplayName.Location = new System.Drawing.Point(88, 160);
			this.m_txtDisplayName.Name = "m_txtDisplayName";
			this.m_txtDisplayName.Size = new System.Drawing.Size(200, 24);
			this.m_txtDisplayName.TabIndex = 21;
			this.m_txtDisplayName.Text = "?";
			this.m_txtDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_txtDisplayName.UseMnemonic = false;
			// 
			// m_txtTypeName
			// 
			this.m_txtTypeName.BackColor = System.Drawing.Color.Transparent;
			this.m_txtTypeName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_txtTypeName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtTypeName.ForeColor = System.Drawing.Color.Navy;
			this.m_txtTypeName.Location = new System.Drawing.Point(368, 160);
			this.m_txtTypeName.Name = "m_txtTypeName";
			this.m_txtTypeName.Size = new System.Drawing.Size(200, 24);
			this.m_txtTypeName.TabIndex = 22;
			this.m_txtTypeName.Text = "?";
			this.m_txtTypeName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_txtTypeName.UseMnemonic = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(64, 64);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 23;
			this.pictureBox1.TabStop = false;
			// 
			// cmdOpen
			// 
			this.cmdOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOpen.Location = new System.Drawing.Point(402, 192);
			this.cmdOpen.Name = "cmdOpen";
			this.cmdOpen.Size = new System.Drawing.Size(88, 32);
			this.cmdOpen.TabIndex = 24;
			this.cmdOpen.Text = "Open";
			this.cmdOpen.Click += new System.EventHandler(this.m_cmdOpen_Click);
			// 
			// cmdEdit
			// 
			this.cmdEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdEdit.Location = new System.Drawing.Point(306, 192);
			this.cmdEdit.Name = "cmdEdit";
			this.cmdEdit.Size = new System.Drawing.Size(88, 32);
			this.cmdEdit.TabIndex = 25;
			this.cmdEdit.Text = "Edit";
			this.cmdEdit.Click += new System.EventHandler(this.m_cmdEdit_Click);
			// 
			// m_iconName
			// 
			this.m_iconName.BackColor = System.Drawing.Color.Transparent;
			this.m_iconName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_iconName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_iconName.ForeColor = System.Drawing.Color.Black;
			this.m_iconName.Location = new System.Drawing.Point(0, 200);
			this.m_iconName.Name = "m_iconName";
			this.m_iconName.Size = new System.Drawing.Size(80, 24);
			this.m_iconName.TabIndex = 26;
			this.m_iconName.Text = "dddddddddd";
			this.m_iconName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_iconName.UseMnemonic = false;
			this.m_iconName.Visible = false;
			// 
			// nupIcon
			// 
			this.nupIcon.Location = new System.Drawing.Point(80, 200);
			this.nupIcon.Name = "nupIcon";
			this.nupIcon.ReadOnly = true;
			this.nupIcon.Size = new System.Drawing.Size(40, 20);
			this.nupIcon.TabIndex = 27;
			this.nupIcon.ValueChanged += new System.EventHandler(this.nupIcon_ValueChanged);
			// 
			// ShowFileInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(5, 13);
			this.ClientSize = new System.Drawing.Size(594, 232);
			this.Controls.Add(this.nupIcon);
			this.Controls.Add(this.m_iconName);
			this.Controls.Add(this.cmdEdit);
			this.Controls.Add(this.cmdOpen);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_txtTypeName);
			this.Controls.Add(this.m_txtDisplayName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblDisplayName);
			this.Controls.Add(this.lblSize);
			this.Controls.Add(this.m_txtLength);
			this.Controls.Add(this.m_txtWriteDate);
			this.Controls.Add(this.lblWriteDT);
			this.Controls.Add(this.m_txtAccessDate);
			this.Controls.Add(this.lblReadDT);
			this.Controls.Add(this.m_txtCreateDate);
			this.Controls.Add(this.lblCreateDT);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.m_txtPathname);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.m_txtFilename);
			this.Controls.Add(this.m_iconFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ShowFileInfo";
			this.Text = "File information";
			((System.ComponentModel.ISupportInitialize)(this.nupIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void cmdOK_Click(object sender, System.EventArgs e)
		{	
			try
			{
				// Any exception while closing is reported to the user instead of propagating.
				this.Close();
			}
			catch (Exception exc)
			{
				MsgBox.Error(exc);
			}
		}
		private void m_cmdEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The shell helper's return code is interpreted by ParseWinErr rather than thrown.
				ParseWinErr(SHExecute.SHEditFile(m_file));
			}
			catch (Exception exc)
			{
				MsgBox.Error(exc);
			}
		}

		private void m_cmdOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				ParseWinErr(SHExecute.SHExecFile(m_file));
			}
			catch (Exception exc)
			{
				MsgBox.Error(exc);
			}
		}

		#endregion Event Handlers

		#region Utility methods
		/// <summary>
		/// Maps a shell return code to user feedback: 31 gives the no-association message, -1 stays
		/// silent, and any other value shows the generic error with the code.
		/// </summary>
		private void ParseWinErr(int rc)
		{
			switch(rc)
			{
				case 31:
					MsgBox.Error("0_errNoAssocFile");
					break;

				case -1:
					break;
					
				default:
					MsgBox.Error("0_errIntErrOccured", rc);
					break;
			}
		}

		private void nupIcon_ValueChanged(object sender, System.EventArgs e)
		{
			int index = (int)nupIcon.Value;
			// Ignores values that fall outside the icon arrays.
			if (index >= 0 && index < m_ibitmaps.Length)
			{
				m_iconFile.Image = m_ibitmaps[index];
				m_iconName.Text	= m_inames[index];
			}
		}
		#endregion Utility methods
	}
}
