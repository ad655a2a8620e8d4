/*
 * A Windows Forms tail viewer. The user enters a file name on an options tab and presses the start
 * button, which starts one background thread. That thread polls the file every 100 or 200 ms and
 * appends whatever was added since the last poll to a read-only rich text box. The read offset,
 * last character and line count live in one TailedFile object owned by that thread. Right-clicking
 * the text box offers clear, copy and save. Right-click or double-click on the tab header opens
 * About, and picking a culture stores it in the config.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DALDELIO;
using DALDELIO.App;
using DALDELIO.Windows.Forms;

namespace Shell.NET.TailW {
//+-+-+ AppForm +-+-++-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
	/// <summary>Custom main form.</summary>
	public class AppForm : BaseForm {
		/// <summary>
		/// Set once by StartListening and never cleared, so later clicks on the start button do not
		/// start a second poller.
		/// </summary>
		private System.Threading.Thread TailThread;
		private DALDELIO.Windows.Forms.Specialized.ActionButton btnStartTail;
		private System.Windows.Forms.CheckBox ShowLineNo;
		private System.Windows.Forms.Label lblFileName;
		private DALDELIO.Windows.Forms.FilenameTextBox txtFileName;
		private System.Windows.Forms.GroupBox grpPrintFormat;
		private DALDELIO.Windows.Forms.EnhTabControl m_tabHeader;
		private DALDELIO.Windows.Forms.EnhTabPage m_tabMain;
		private DALDELIO.Windows.Forms.RichTextBoxEnh rtfMessages;
		private DALDELIO.Windows.Forms.EnhTabPage m_tabOptions2;
		private DALDELIO.Windows.Forms.SeparationLine separationLine1;
		private DALDELIO.Windows.Forms.EnhTabPage m_tabOptions1;
		private DALDELIO.Windows.Forms.IntlEFI m_selnCulture;
		private DALDELIO.Windows.Forms.SeparationLine separationLine2;

		public AppForm (AppConfig config, CmdLineApp app) : base(config, app) {
			InitializeComponent();
			Shared.Localizer.AddCompiledResourceManager("Shell.NET.MyResources");
			//+ Dirty fix for resumed form position.
			this.Name = "Shell.NET.SysLogListenerW.AppForm";
			this.ShowInTaskbar = true;
		}

		/// <summary>Initialize the components and GUIs of this form.</summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(typeof(AppForm));
			this.m_tabHeader = new DALDELIO.Windows.Forms.EnhTabControl();
			this.m_tabMain = new DALDELIO.Windows.Forms.EnhTabPage();
			this.rtfMessages = new DALDELIO.Windows.Forms.RichTextBoxEnh();
			this.m_tabOptions1 = new DALDELIO.Windows.Forms.EnhTabPage();
			this.txtFileName = new DALDELIO.Windows.Forms.FilenameTextBox();
			this.separationLine1 = new DALDELIO.Windows.Forms.SeparationLine();
			this.btnStartTail = new DALDELIO.Windows.Forms.Specialized.ActionButton();
			this.lblFileName = new System.Windows.Forms.Label();
			this.m_tabOptions2 = new DALDELIO.Windows.Forms.EnhTabPage();
			this.grpPrintFormat = new System.Windows.Forms.GroupBox();
			this.ShowLineNo = new System.Windows.Forms.CheckBox();
			this.separationLine2 = new DALDELIO.Windows.Forms.SeparationLine();
			this.m_selnCulture = new DALDELIO.Windows.Forms.IntlEFI();
			this.m_tabHeader.SuspendLayout();
			this.m_tabMain.SuspendLayout();
			this.m_tabOptions1.SuspendLayout();
			this.m_tabOptions2.SuspendLayout();
			this.grpPrintFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabHeader
			// 
			this.m_tabHeader.AccessibleDescription =
				((string)(resources.GetString("m_tabHeader.AccessibleDescription")));
			this.m_tabHeader.AccessibleName =
				((string)(resources.GetString("m_tabHeader.AccessibleName")));
			this.m_tabHeader.Alignment =
				((System.Windows.Forms.TabAlignment)(resources.GetObject
					("m_tabHeader.Alignment")));
			this.m_tabHeader.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject
					("m_tabHeader.Anchor")));
			this.m_tabHeader.Appearance =
				((System.Windows.Forms.TabAppearance)(resources.GetObject
					("m_tabHeader.Appearance")));
			this.m_tabHeader.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("m_tabHeader.BackgroundImage")));
			this.m_tabHeader.Controls.Add(this.m_tabMain);
			this.m_tabHeader.Controls.Add(this.m_tabOptions1);
			this.m_tabHeader.Controls.Add(this.m_tabOptions2);
			this.m_tabHeader.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject
					("m_tabHeader.Dock")));
			this.m_tabHeader.Enabled =
				((bool)(resources.GetObject("m_tabHeader.Enabled")));
			this.m_tabHeader.Font =
				((System.Drawing.Font)(resources.GetObject("m_tabHeader.Font")));
			this.m_tabHeader.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("m_tabHeader.ImeMode")));
			this.m_tabHeader.ItemSize =
				((System.Drawing.Size)(resources.GetObject("m_tabHeader.ItemSize")));
			this.m_tabHeader.Location =
				((System.Drawing.Point)(resources.GetObject
					("m_tabHeader.Location")));
			this.m_tabHeader.Name = "m_tabHeader";
			this.m_tabHeader.Padding =
				((System.Drawing.Point)(resources.GetObject
					("m_tabHeader.Padding")));
			this.m_tabHeader.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("m_tabHeader.RightToLeft")));
			this.m_tabHeader.SelectedIndex = 0;
			this.m_tabHeader.ShowToolTips =
				((bool)(resources.GetObject("m_tabHeader.ShowToolTips")));
			this.m_tabHeader.Size =
				((System.Drawing.Size)(resources.GetObject("m_tabHeader.Size")));
			this.m_tabHeader.TabIndex =
				((int)(resources.GetObject("m_tabHeader.TabIndex")));
			this.m_tabHeader.Text = resources.GetString("m_tabHeader.Text");
			this.m_tabHeader.Visible =
				((bool)(resources.GetObject("m_tabHeader.Visible")));
			this.m_tabHeader.MouseUp +=
				new System.Windows.Forms.MouseEventHandler(
					this.m_tabHeader_MouseUp);
			this.m_tabHeader.DoubleClick +=
				new System.EventHandler(this.m_tabHeader_DoubleClick);
			// 
			// m_tabMain
			// 
			this.m_tabMain.AccessibleDescription =
				((string)(resources.GetString("m_tabMain.AccessibleDescription")));
			this.m_tabMain.AccessibleName =
				((string)(resources.GetString("m_tabMain.AccessibleName")));
			this.m_tabMain.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject
					("m_tabMain.Anchor")));
			this.m_tabMain.AutoScroll =
				((bool)(resources.GetObject("m_tabMain.AutoScroll")));
			this.m_tabMain.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject
					("m_tabMain.AutoScrollMargin")));
			this.m_tabMain.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject
					("m_tabMain.AutoScrollMinSize")));
			this.m_tabMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_tabMain.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("m_tabMain.BackgroundImage")));
			this.m_tabMain.Controls.Add(this.rtfMessages);
			this.m_tabMain.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject
					("m_tabMain.Dock")));
			this.m_tabMain.Enabled =
				((bool)(resources.GetObject("m_tabMain.Enabled")));
			this.m_tabMain.Font =
				((System.Drawing.Font)(resources.GetObject("m_tabMain.Font")));
			this.m_tabMain.ImageIndex =
				((int)(resources.GetObject("m_tabMain.ImageIndex")));
			this.m_tabMain.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("m_tabMain.ImeMode")));
			this.m_tabMain.Location =
				((System.Drawing.Point)(resources.GetObject
					("m_tabMain.Location")));
			this.m_tabMain.Name = "m_tabMain";
			this.m_tabMain.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("m_tabMain.RightToLeft")));
			this.m_tabMain.Size =
				((System.Drawing.Size)(resources.GetObject("m_tabMain.Size")));
			this.m_tabMain.TabIndex =
				((int)(resources.GetObject("m_tabMain.TabIndex")));
			this.m_tabMain.Text = resources.GetString("m_tabMain.Text");
			this.m_tabMain.ToolTipText =
				((string)(resources.GetString("m_tabMain.ToolTipText")));
			this.m_tabMain.Visible =
				((bool)(resources.GetObject("m_tabMain.Visible")));
			// 
			// rtfMessages
			// 
			this.rtfMessages.AccessibleDescription =
				((string)(resources.GetString("rtfMessages.AccessibleDescription")));
			this.rtfMessages.AccessibleName =
				((string)(resources.GetString("rtfMessages.AccessibleName")));
			this.rtfMessages.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject
					("rtfMessages.Anchor")));
			this.rtfMessages.AutoSize =
				((bool)(resources.GetObject("rtfMessages.AutoSize")));
			this.rtfMessages.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("rtfMessages.BackgroundImage")));
			this.rtfMessages.BulletIndent =
				((int)(resources.GetObject("rtfMessages.BulletIndent")));
			this.rtfMessages.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject
					("rtfMessages.Dock")));
			this.rtfMessages.Enabled =
				((bool)(resources.GetObject("rtfMessages.Enabled")));
			this.rtfMessages.Font =
				((System.Drawing.Font)(resources.GetObject
					("rtfMessages.Font")));
			this.rtfMessages.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("rtfMessages.ImeMode")));
			this.rtfMessages.Location =
				((System.Drawing.Point)(resources.GetObject
					("rtfMessages.Location")));
			this.rtfMessages.MaxLength =
				((int)(resources.GetObject("rtfMessages.MaxLength")));
			this.rtfMessages.Multiline =
				((bool)(resources.GetObject("rtfMessages.Multiline")));
			this.rtfMessages.Name = "rtfMessages";
			this.rtfMessages.ReadOnly = true;
			this.rtfMessages.RightMargin =
				((int)(resources.GetObject("rtfMessages.RightMargin")));
			this.rtfMessages.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("rtfMessages.RightToLeft")));
			this.rtfMessages.ScrollBars =
				((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject
					("rtfMessages.ScrollBars")));
			this.rtfMessages.Size =
				((System.Drawing.Size)(resources.GetObject("rtfMessages.Size")));
			this.rtfMessages.TabIndex =
				((int)(resources.GetObject("rtfMessages.TabIndex")));
			this.rtfMessages.Text = resources.GetString("rtfMessages.Text");
			this.rtfMessages.Visible =
				((bool)(resources.GetObject("rtfMessages.Visible")));
			this.rtfMessages.WordWrap =
				((bool)(resources.GetObject("rtfMessages.WordWrap")));
			this.rtfMessages.ZoomFactor =
				((float)(resources.GetObject("rtfMessages.ZoomFactor")));
			this.rtfMessages.MouseDown +=
				new System.Windows.Forms.MouseEventHandler(
					this.rtfMessages_MouseDown);
			// 
			// m_tabOptions1
			// 
			this.m_tabOptions1.AccessibleDescription =
				((string)(resources.GetString
					("m_tabOptions1.AccessibleDescription")));
			this.m_tabOptions1.AccessibleName =
				((string)(resources.GetString("m_tabOptions1.AccessibleName")));
			this.m_tabOptions1.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject
					("m_tabOptions1.Anchor")));
			this.m_tabOptions1.AutoScroll =
				((bool)(resources.GetObject("m_tabOptions1.AutoScroll")));
			this.m_tabOptions1.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions1.AutoScrollMargin")));
			this.m_tabOptions1.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions1.AutoScrollMinSize")));
			this.m_tabOptions1.BackColor = System.Drawing.Color.Transparent;
			this.m_tabOptions1.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("m_tabOptions1.BackgroundImage")));
			this.m_tabOptions1.Controls.Add(this.txtFileName);
			this.m_tabOptions1.Controls.Add(this.separationLine1);
			this.m_tabOptions1.Controls.Add(this.btnStartTail);
			this.m_tabOptions1.Controls.Add(this.lblFileName);
			this.m_tabOptions1.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject
					("m_tabOptions1.Dock")));
			this.m_tabOptions1.Enabled =
				((bool)(resources.GetObject("m_tabOptions1.Enabled")));
			this.m_tabOptions1.Font =
				((System.Drawing.Font)(resources.GetObject
					("m_tabOptions1.Font")));
			this.m_tabOptions1.ImageIndex =
				((int)(resources.GetObject("m_tabOptions1.ImageIndex")));
			this.m_tabOptions1.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("m_tabOptions1.ImeMode")));
			this.m_tabOptions1.Location =
				((System.Drawing.Point)(resources.GetObject
					("m_tabOptions1.Location")));
			this.m_tabOptions1.Name = "m_tabOptions1";
			this.m_tabOptions1.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("m_tabOptions1.RightToLeft")));
			this.m_tabOptions1.Size =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions1.Size")));
			this.m_tabOptions1.TabIndex =
				((int)(resources.GetObject("m_tabOptions1.TabIndex")));
			this.m_tabOptions1.Text = resources.GetString("m_tabOptions1.Text");
			this.m_tabOptions1.ToolTipText =
				((string)(resources.GetString("m_tabOptions1.ToolTipText")));
			this.m_tabOptions1.Visible =
				((bool)(resources.GetObject("m_tabOptions1.Visible")));
			// 
			// txtFileName
			// 
			this.txtFileName.AccessibleDescription =
				((string)(resources.GetString(
					"txtFileName.AccessibleDescription")));
			this.txtFileName.AccessibleName =
				((string)(resources.GetString("txtFileName.AccessibleName")));
			this.txtFileName.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"txtFileName.Anchor")));
			this.txtFileName.AutoScroll =
				((bool)(resources.GetObject("txtFileName.AutoScroll")));
			this.txtFileName.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject(
					"txtFileName.AutoScrollMargin")));
			this.txtFileName.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject(
					"txtFileName.AutoScrollMinSize")));
			this.txtFileName.BackColor = System.Drawing.SystemColors.Window;
			this.txtFileName.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject(
					"txtFileName.BackgroundImage")));
			this.txtFileName.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"txtFileName.Dock")));
			this.txtFileName.Enabled =
				((bool)(resources.GetObject("txtFileName.Enabled")));
			this.txtFileName.Font =
				((System.Drawing.Font)(resources.GetObject(
					"txtFileName.Font")));
			this.txtFileName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFileName.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"txtFileName.ImeMode")));
			this.txtFileName.Location =
				((System.Drawing.Point)(resources.GetObject(
					"txtFileName.Location")));
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject(
					"txtFileName.RightToLeft")));
			this.txtFileName.SaveFileMode = false;
			this.txtFileName.Size =
				((System.Drawing.Size)(resources.GetObject(
					"txtFileName.Size")));
			this.txtFileName.TabIndex =
				((int)(resources.GetObject("txtFileName.TabIndex")));
			this.txtFileName.Tooltip =
				"Enter or drag and drop a filename, or use the selection button.";
			this.txtFileName.Visible =
				((bool)(resources.GetObject("txtFileName.Visible")));
			// 
			// separationLine1
			// 
			this.separationLine1.AccessibleDescription =
				((string)(resources.GetString(
					"separationLine1.AccessibleDescription")));
			this.separationLine1.AccessibleName =
				((string)(resources.GetString("separationLine1.AccessibleName")));
			this.separationLine1.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"separationLine1.Anchor")));
			this.separationLine1.BackColor = System.Drawing.Color.Transparent;
			this.separationLine1.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"separationLine1.Dock")));
			this.separationLine1.Font =
				((System.Drawing.Font)(resources.GetObject(
					"separationLine1.Font")));
			this.separationLine1.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"separationLine1.ImeMode")));
			this.separationLine1.Location =
				((System.Drawing.Point)(resources.GetObject(
					"separationLine1.Location")));
			this.separationLine1.Name = "separationLine1";
			this.separationLine1.Size =
				((System.Drawing.Size)(resources.GetObject(
					"separationLine1.Size")));
			this.separationLine1.TabIndex =
				((int)(resources.GetObject("separationLine1.TabIndex")));
			this.separationLine1.TabStop = false;
			this.separationLine1.Visible =
				((bool)(resources.GetObject("separationLine1.Visible")));
			// 
			// btnStartTail
			// 
			this.btnStartTail.AccessibleDescription =
				((string)(resources.GetString(
					"btnStartTail.AccessibleDescription")));
			this.btnStartTail.AccessibleName =
				((string)(resources.GetString("btnStartTail.AccessibleName")));
			this.btnStartTail.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"btnStartTail.Anchor")));
			this.btnStartTail.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnStartTail.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"btnStartTail.Dock")));
			this.btnStartTail.Enabled =
				((bool)(resources.GetObject("btnStartTail.Enabled")));
			this.btnStartTail.HoverBackColor = System.Drawing.Color.SlateBlue;
			this.btnStartTail.HoverBorderColor = System.Drawing.Color.SlateBlue;
			this.btnStartTail.HoverForeColor = System.Drawing.Color.White;
			this.btnStartTail.Icon =
				((System.Drawing.Icon)(resources.GetObject(
					"btnStartTail.Icon")));
			this.btnStartTail.Image = null;
			this.btnStartTail.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"btnStartTail.ImeMode")));
			this.btnStartTail.Location =
				((System.Drawing.Point)(resources.GetObject(
					"btnStartTail.Location")));
			this.btnStartTail.Name = "btnStartTail";
			this.btnStartTail.NormalBackColor = System.Drawing.Color.Transparent;
			this.btnStartTail.NormalBorderColor = System.Drawing.Color.DarkBlue;
			this.btnStartTail.NormalForeColor = System.Drawing.Color.DarkBlue;
			this.btnStartTail.Size =
				((System.Drawing.Size)(resources.GetObject(
					"btnStartTail.Size")));
			this.btnStartTail.TabIndex =
				((int)(resources.GetObject("btnStartTail.TabIndex")));
			this.btnStartTail.Text = resources.GetString("btnStartTail.Text");
			this.btnStartTail.Visible =
				((bool)(resources.GetObject("btnStartTail.Visible")));
			this.btnStartTail.Click +=
				new System.EventHandler(this.btnStartTailClick);
			// 
			// lblFileName
			// 
			this.lblFileName.AccessibleDescription =
				((string)(resources.GetString(
					"lblFileName.AccessibleDescription")));
			this.lblFileName.AccessibleName =
				((string)(resources.GetString("lblFileName.AccessibleName")));
			this.lblFileName.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"lblFileName.Anchor")));
			this.lblFileName.AutoSize =
				((bool)(resources.GetObject("lblFileName.AutoSize")));
			this.lblFileName.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"lblFileName.Dock")));
			this.lblFileName.Enabled =
				((bool)(resources.GetObject("lblFileName.Enabled")));
			this.lblFileName.Font =
				((System.Drawing.Font)(resources.GetObject(
					"lblFileName.Font")));
			this.lblFileName.Image =
				((System.Drawing.Image)(resources.GetObject(
					"lblFileName.Image")));
			this.lblFileName.ImageAlign =
				((System.Drawing.ContentAlignment)(resources.GetObject(
					"lblFileName.ImageAlign")));
			this.lblFileName.ImageIndex =
				((int)(resources.GetObject("lblFileName.ImageIndex")));
			this.lblFileName.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"lblFileName.ImeMode")));
			this.lblFileName.Location =
				((System.Drawing.Point)(resources.GetObject(
					"lblFileName.Location")));
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject(
					"lblFileName.RightToLeft")));
			this.lblFileName.Size =
				((System.Drawing.Size)(resources.GetObject(
					"lblFileName.Size")));
			this.lblFileName.TabIndex =
				((int)(resources.GetObject("lblFileName.TabIndex")));
			this.lblFileName.Text = resources.GetString("lblFileName.Text");
			this.lblFileName.TextAlign =
				((System.Drawing.ContentAlignment)(resources.GetObject(
					"lblFileName.TextAlign")));
			this.lblFileName.Visible =
				((bool)(resources.GetObject("lblFileName.Visible")));
			// 
			// m_tabOptions2
			// 
			this.m_tabOptions2.AccessibleDescription =
				((string)(resources.GetString
					("m_tabOptions2.AccessibleDescription")));
			this.m_tabOptions2.AccessibleName =
				((string)(resources.GetString("m_tabOptions2.AccessibleName")));
			this.m_tabOptions2.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject
					("m_tabOptions2.Anchor")));
			this.m_tabOptions2.AutoScroll =
				((bool)(resources.GetObject("m_tabOptions2.AutoScroll")));
			this.m_tabOptions2.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions2.AutoScrollMargin")));
			this.m_tabOptions2.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions2.AutoScrollMinSize")));
			this.m_tabOptions2.BackColor = System.Drawing.Color.Transparent;
			this.m_tabOptions2.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("m_tabOptions2.BackgroundImage")));
			this.m_tabOptions2.Controls.Add(this.grpPrintFormat);
			this.m_tabOptions2.Controls.Add(this.separationLine2);
			this.m_tabOptions2.Controls.Add(this.m_selnCulture);
			this.m_tabOptions2.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject
					("m_tabOptions2.Dock")));
			this.m_tabOptions2.Enabled =
				((bool)(resources.GetObject("m_tabOptions2.Enabled")));
			this.m_tabOptions2.Font =
				((System.Drawing.Font)(resources.GetObject
					("m_tabOptions2.Font")));
			this.m_tabOptions2.ImageIndex =
				((int)(resources.GetObject("m_tabOptions2.ImageIndex")));
			this.m_tabOptions2.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("m_tabOptions2.ImeMode")));
			this.m_tabOptions2.Location =
				((System.Drawing.Point)(resources.GetObject
					("m_tabOptions2.Location")));
			this.m_tabOptions2.Name = "m_tabOptions2";
			this.m_tabOptions2.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("m_tabOptions2.RightToLeft")));
			this.m_tabOptions2.Size =
				((System.Drawing.Size)(resources.GetObject
					("m_tabOptions2.Size")));
			this.m_tabOptions2.TabIndex =
				((int)(resources.GetObject("m_tabOptions2.TabIndex")));
			this.m_tabOptions2.Text = resources.GetString("m_tabOptions2.Text");
			this.m_tabOptions2.ToolTipText =
				((string)(resources.GetString("m_tabOptions2.ToolTipText")));
			this.m_tabOptions2.Visible =
				((bool)(resources.GetObject("m_tabOptions2.Visible")));
			// 
			// grpPrintFormat
			// 
			this.grpPrintFormat.AccessibleDescription =
				((string)(resources.GetString(
					"grpPrintFormat.AccessibleDescription")));
			this.grpPrintFormat.AccessibleName =
				((string)(resources.GetString("grpPrintFormat.AccessibleName")));
			this.grpPrintFormat.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"grpPrintFormat.Anchor")));
			this.grpPrintFormat.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject(
					"grpPrintFormat.BackgroundImage")));
			this.grpPrintFormat.Controls.Add(this.ShowLineNo);
			this.grpPrintFormat.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"grpPrintFormat.Dock")));
			this.grpPrintFormat.Enabled =
				((bool)(resources.GetObject("grpPrintFormat.Enabled")));
			this.grpPrintFormat.Font =
				((System.Drawing.Font)(resources.GetObject(
					"grpPrintFormat.Font")));
			this.grpPrintFormat.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"grpPrintFormat.ImeMode")));
			this.grpPrintFormat.Location =
				((System.Drawing.Point)(resources.GetObject(
					"grpPrintFormat.Location")));
			this.grpPrintFormat.Name = "grpPrintFormat";
			this.grpPrintFormat.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject(
					"grpPrintFormat.RightToLeft")));
			this.grpPrintFormat.Size =
				((System.Drawing.Size)(resources.GetObject(
					"grpPrintFormat.Size")));
			this.grpPrintFormat.TabIndex =
				((int)(resources.GetObject("grpPrintFormat.TabIndex")));
			this.grpPrintFormat.TabStop = false;
			this.grpPrintFormat.Text = resources.GetString("grpPrintFormat.Text");
			this.grpPrintFormat.Visible =
				((bool)(resources.GetObject("grpPrintFormat.Visible")));
			// 
			// ShowLineNo
			// 
			this.ShowLineNo.AccessibleDescription =
				((string)(resources.GetString(
					"ShowLineNo.AccessibleDescription")));
			this.ShowLineNo.AccessibleName =
				((string)(resources.GetString("ShowLineNo.AccessibleName")));
			this.ShowLineNo.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"ShowLineNo.Anchor")));
			this.ShowLineNo.Appearance =
				((System.Windows.Forms.Appearance)(resources.GetObject(
					"ShowLineNo.Appearance")));
			this.ShowLineNo.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject(
					"ShowLineNo.BackgroundImage")));
			this.ShowLineNo.CheckAlign =
				((System.Drawing.ContentAlignment)(resources.GetObject(
					"ShowLineNo.CheckAlign")));
			this.ShowLineNo.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"ShowLineNo.Dock")));
			this.ShowLineNo.Enabled =
				((bool)(resources.GetObject("ShowLineNo.Enabled")));
			this.ShowLineNo.FlatStyle =
				((System.Windows.Forms.FlatStyle)(resources.GetObject(
					"ShowLineNo.FlatStyle")));
			this.ShowLineNo.Font =
				((System.Drawing.Font)(resources.GetObject(
					"ShowLineNo.Font")));
			this.ShowLineNo.Image =
				((System.Drawing.Image)(resources.GetObject(
					"ShowLineNo.Image")));
			this.ShowLineNo.ImageAlign =
				((System.Drawing.ContentAlignment)(resources.GetObject(
					"ShowLineNo.ImageAlign")));
			this.ShowLineNo.ImageIndex =
				((int)(resources.GetObject("ShowLineNo.ImageIndex")));
			this.ShowLineNo.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"ShowLineNo.ImeMode")));
			this.ShowLineNo.Location =
				((System.Drawing.Point)(resources.GetObject(
					"ShowLineNo.Location")));
			this.ShowLineNo.Name = "ShowLineNo";
			this.ShowLineNo.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject(
					"ShowLineNo.RightToLeft")));
			this.ShowLineNo.Size =
				((System.Drawing.Size)(resources.GetObject(
					"ShowLineNo.Size")));
			this.ShowLineNo.TabIndex =
				((int)(resources.GetObject("ShowLineNo.TabIndex")));
			this.ShowLineNo.Text = resources.GetString("ShowLineNo.Text");
			this.ShowLineNo.TextAlign =
				((System.Drawing.ContentAlignment)(resources.GetObject(
					"ShowLineNo.TextAlign")));
			this.ShowLineNo.Visible =
				((bool)(resources.GetObject("ShowLineNo.Visible")));
			// 
			// separationLine2
			// 
			this.separationLine2.AccessibleDescription =
				((string)(resources.GetString(
					"separationLine2.AccessibleDescription")));
			this.separationLine2.AccessibleName =
				((string)(resources.GetString("separationLine2.AccessibleName")));
			this.separationLine2.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"separationLine2.Anchor")));
			this.separationLine2.BackColor = System.Drawing.Color.Transparent;
			this.separationLine2.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"separationLine2.Dock")));
			this.separationLine2.Font =
				((System.Drawing.Font)(resources.GetObject(
					"separationLine2.Font")));
			this.separationLine2.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"separationLine2.ImeMode")));
			this.separationLine2.Location =
				((System.Drawing.Point)(resources.GetObject(
					"separationLine2.Location")));
			this.separationLine2.Name = "separationLine2";
			this.separationLine2.Size =
				((System.Drawing.Size)(resources.GetObject(
					"separationLine2.Size")));
			this.separationLine2.TabIndex =
				((int)(resources.GetObject("separationLine2.TabIndex")));
			this.separationLine2.TabStop = false;
			this.separationLine2.Visible =
				((bool)(resources.GetObject("separationLine2.Visible")));
			// 
			// m_selnCulture
			// 
			this.m_selnCulture.AccessibleDescription =
				((string)(resources.GetString(
					"m_selnCulture.AccessibleDescription")));
			this.m_selnCulture.AccessibleName =
				((string)(resources.GetString("m_selnCulture.AccessibleName")));
			this.m_selnCulture.Anchor =
				((System.Windows.Forms.AnchorStyles)(resources.GetObject(
					"m_selnCulture.Anchor")));
			this.m_selnCulture.AutoScroll =
				((bool)(resources.GetObject("m_selnCulture.AutoScroll")));
			this.m_selnCulture.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject(
					"m_selnCulture.AutoScrollMargin")));
			this.m_selnCulture.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject(
					"m_selnCulture.AutoScrollMinSize")));
			this.m_selnCulture.AutoSet = true;
			this.m_selnCulture.BackColor = System.Drawing.Color.Transparent;
			this.m_selnCulture.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject(
					"m_selnCulture.BackgroundImage")));
			this.m_selnCulture.Dock =
				((System.Windows.Forms.DockStyle)(resources.GetObject(
					"m_selnCulture.Dock")));
			this.m_selnCulture.Enabled =
				((bool)(resources.GetObject("m_selnCulture.Enabled")));
			this.m_selnCulture.Font =
				((System.Drawing.Font)(resources.GetObject(
					"m_selnCulture.Font")));
			this.m_selnCulture.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject(
					"m_selnCulture.ImeMode")));
			this.m_selnCulture.Location =
				((System.Drawing.Point)(resources.GetObject(
					"m_selnCulture.Location")));
			this.m_selnCulture.Name = "m_selnCulture";
			this.m_selnCulture.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject(
					"m_selnCulture.RightToLeft")));
			this.m_selnCulture.Size =
				((System.Drawing.Size)(resources.GetObject(
					"m_selnCulture.Size")));
			this.m_selnCulture.TabIndex =
				((int)(resources.GetObject("m_selnCulture.TabIndex")));
			this.m_selnCulture.Visible =
				((bool)(resources.GetObject("m_selnCulture.Visible")));
			this.m_selnCulture.CultureSelected +=
				new DALDELIO.Windows.Forms.IntlEFI.EventHandler(
					this.m_selnCulture_CultureSelected);
			// 
			// AppForm
			// 
			this.AccessibleDescription =
				((string)(resources.GetString("$this.AccessibleDescription")));
			this.AccessibleName =
				((string)(resources.GetString("$this.AccessibleName")));
			this.AutoScaleBaseSize =
				((System.Drawing.Size)(resources.GetObject
					("$this.AutoScaleBaseSize")));
			this.AutoScroll =
				((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin =
				((System.Drawing.Size)(resources.GetObject
					("$this.AutoScrollMargin")));
			this.AutoScrollMinSize =
				((System.Drawing.Size)(resources.GetObject
					("$this.AutoScrollMinSize")));
			this.BackgroundImage =
				((System.Drawing.Image)(resources.GetObject
					("$this.BackgroundImage")));
			this.ClientSize =
				((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_tabHeader);
			this.Enabled =
				((bool)(resources.GetObject("$this.Enabled")));
			this.Font =
				((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon =
				((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode =
				((System.Windows.Forms.ImeMode)(resources.GetObject
					("$this.ImeMode")));
			this.Location =
				((System.Drawing.Point)(resources.GetObject
					("$this.Location")));
			this.MaximumSize =
				((System.Drawing.Size)(resources.GetObject
					("$this.MaximumSize")));
			this.MinimumSize =
				((System.Drawing.Size)(resources.GetObject
					("$this.MinimumSize")));
			this.Name = "AppForm";
			this.RightToLeft =
				((System.Windows.Forms.RightToLeft)(resources.GetObject
					("$this.RightToLeft")));
			this.StartPosition =
				((System.Windows.Forms.FormStartPosition)(resources.GetObject
					("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.m_tabHeader.ResumeLayout(false);
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions1.ResumeLayout(false);
			this.m_tabOptions2.ResumeLayout(false);
			this.grpPrintFormat.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected override void LoadConfig () {
			base.LoadConfig();
		}

		protected override void SaveConfig () {
			base.SaveConfig();
		}

		/// <summary>Needed by the Framework designer (for surface rendering).</summary>
		private AppForm() : this(null, null) {}

		private void m_tabHeader_DoubleClick(object sender, System.EventArgs e) {
			About();
		}

		private void m_tabHeader_MouseUp(object sender,
		System.Windows.Forms.MouseEventArgs e) {
			// A right click on the tab header does the same as a double click and opens About.
			if (e.Button == MouseButtons.Right) {
				m_tabHeader_DoubleClick(null, null);
			}
		}

		private void btnStartTailClick(object sender, System.EventArgs e) {
			StartListening(); //+ A thread is started...
			m_tabHeader.SelectedIndex = 0; //+ Go to the first tab page
		}

		private void m_selnCulture_CultureSelected(string name) {
			if (m_config != null) {
				m_config.Set("culture", name);
			}
		}

		private void rtfMessages_MouseDown(object sender,
		System.Windows.Forms.MouseEventArgs e) {
			// Tested as a flag, so the menu also opens when other buttons are held with the right
			// one; any failure building or showing the menu is swallowed.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right) {
				try {
					ContextMenu contextMenu = new ContextMenu();
					contextMenu.MenuItems.Add(
						MenuItemWithIcon.Create(
							DALDELIO.Windows.Forms.Images.CommonIcons.
								IconId.Erase, new EventHandler(OnMsgClear))
					);
					contextMenu.MenuItems.Add(
						MenuItemWithIcon.Create(
							DALDELIO.Windows.Forms.Images.CommonIcons.
								IconId.Copy, new EventHandler(OnMsgCopy))
					);
					contextMenu.MenuItems.Add(
						MenuItemWithIcon.Create(
							DALDELIO.Windows.Forms.Images.CommonIcons.
								IconId.Save, new EventHandler(OnMsgSave))
					);
					// The click arrives in text box coordinates, but the menu is shown relative to
					// the form, so the point goes through screen coordinates to form coordinates.
					System.Drawing.Point P =
						PointToClient(
							rtfMessages.PointToScreen(new Point(e.X, e.Y))
						);
					contextMenu.Show(this, P);
				} catch {}
			}
		}

		private void OnMsgClear(object sender, System.EventArgs e) {
			rtfMessages.Clear();
		}

		private void OnMsgCopy(object sender, System.EventArgs e) {
			if (rtfMessages.SelectionLength > 0) {
				rtfMessages.Copy();
			} else {
				// With no selection the whole content is selected and copied, then the caret goes
				// back to its old start with nothing selected.
				int savedStart = rtfMessages.SelectionStart;
				rtfMessages.SelectionStart = 0;
				rtfMessages.SelectionLength = rtfMessages.Rtf.Length;
				rtfMessages.Copy();
				rtfMessages.SelectionStart = savedStart;
				rtfMessages.SelectionLength = 0;
			}
		}

		private void OnMsgSave(object sender, System.EventArgs e) {
			System.Windows.Forms.SaveFileDialog saveFileDialog =
				new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.ShowHelp = false;
			saveFileDialog.Title = "Save syslog messages in...";
			// A cancelled dialog or an empty name returns without writing anything; otherwise the
			// box is saved as plain text and errors go to MsgBox.Error with the file name.
			if (saveFileDialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}
			if ((saveFileDialog.FileName == null)
			|| (saveFileDialog.FileName == "")) {
				return;
			}
			try {
				rtfMessages.SaveFile(saveFileDialog.FileName,
					RichTextBoxStreamType.PlainText);
			} catch (System.Exception E) {
				MsgBox.Error(E, "0_errSaveFile", saveFileDialog.FileName);
			}
		}

		private void StartListening() {
			if (TailThread == null) {
				ThreadStart TailThreadDelegate =
					new ThreadStart(TailMsgLoop);
				// Background, so the endless polling loop does not keep the process alive after
				// the form closes.
				TailThread = new Thread(TailThreadDelegate);
				TailThread.IsBackground = true;
				TailThread.Start();
			}
		}

		private void TailMsgLoop () {
			// Starts with an empty name, so the first poll that sees a file name resets the state
			// and clears the view.
			TailedFile tailedFile = new TailedFile("");
			while (true) {
				// Waits 200 ms after an idle poll and 100 ms after one that read new data; the
				// loop never exits.
				int sleepDelay = 200;
				if (GetTailText(tailedFile)) {
					sleepDelay = 100;
				}
				Thread.Sleep(sleepDelay);
			}
		}

		/// <summary>Tail the last modifications, if any.</summary>
		/// <returns>True if some changes were found.</returns>
		private bool GetTailText(TailedFile file) {
			string filename = txtFileName.Text.Trim();
			if (StdLib.IsNullOrEmpty(filename)) { return false; }
			// A new or changed file name restarts reading from byte 0 and clears the view, so the
			// whole file is shown.
			if (StdLib.IsNullOrEmpty(file.Name) || file.Name != filename) {
				file.Name = filename;
				file.LastLength = 0;
				rtfMessages.Clear();
			}
			FileInfo fi = new FileInfo(file.Name);
			if (!fi.Exists) { return false; }
			if (fi.Length == file.LastLength) { return false; }
			// A shorter file is reread from the start without clearing the view; e.g. LastLength
			// 500 and a new length of 120 reads those 120 bytes from offset 0.
			if (fi.Length < file.LastLength) { file.LastLength = 0; }
			StreamReader sr;
			try {
				sr = DALDELIO.IO.FileLib.OpenTextFileForRead(file.Name);
				sr.BaseStream.Seek(file.LastLength, SeekOrigin.Begin);
			} catch (IOException) {
				return false;
			}
			int ch;
			StringBuilder s;
			try {
				s = new StringBuilder();
				while ((ch=sr.Read()) != -1) {
					// Lines are counted from the file's start; the option prefixes each new one.
					if (file.LastLength == 0 || file.LastChar == '\n') {
						file.LineNo = (file.LastLength == 0) ? 1 : file.LineNo + 1;
						if (ShowLineNo.Checked) { s.AppendFormat("{0,6}: ", file.LineNo); }
					}
					s.AppendFormat("{0}", (char)ch);
					// Counted in bytes, as the file's length and the seek are.
					file.LastLength += sr.CurrentEncoding.GetByteCount(new char[] { (char)ch });
					file.LastChar = ch;
				}
				rtfMessages.AppendTextAndScroll(s.ToString());
			} catch (IOException) {
			}
			try {
				sr.Close();
			} catch (IOException) {}
			// Reached whenever the length changed and the file opened, so the next poll comes
			// after 100 ms.
			return true;
		}

	} // AppForm class
} // namespace
