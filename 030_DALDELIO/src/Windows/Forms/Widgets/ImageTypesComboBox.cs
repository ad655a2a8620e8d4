/*
 * Combo box listing the installed GDI+ image encoders by MIME type, used to pick an output format
 * and to rewrite a file name's extension to match it. Each item wraps an ImageCodecInfo;
 * SelectedCodec and SelectedSuffix read the current item, and GetDestinationFile builds on
 * SelectedSuffix.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using DALDELIO.Drawing;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Summary description for ImageTypesComboBox
	/// </summary>
	[ToolboxBitmap(typeof(ComboBox)),System.ComponentModel.Description("ComboBox for selecting an image type"),ToolboxItem(true)]
	public class ImageTypesComboBox:ComboBox
	{
		/// <summary>
		/// Wraps a codec so the list displays its MIME type through ToString.
		/// </summary>
		private class UICodecInfo
		{
			private ImageCodecInfo m_codec;
			public UICodecInfo(ImageCodecInfo codec)
			{
				m_codec = codec;
			}
			
			public override string ToString()
			{
				return m_codec.MimeType;
			}
			public ImageCodecInfo Codec
			{
				get
				{
					return m_codec;
				}
			}
		}

		/// <summary>
		/// The currently selected codec
		/// </summary>
		public ImageCodecInfo SelectedCodec
		{
			get
			{
				if (SelectedItem == null)
					return null;
				return ((UICodecInfo) SelectedItem).Codec;
			}
		}

		public string SelectedSuffix
		{
			get
			{
				if (SelectedItem == null)
					return null;
				ImageCodecInfo codec = SelectedCodec;
				string[] sufs = codec.FilenameExtension.Split(';');
				if (sufs == null || sufs.Length < 1)
					return null;
				// Takes the first extension only: "*.JPG;*.JPEG" gives "*.jpg", and the prefix is
				// then cut to leave "jpg".
				string suf = sufs[0].ToLowerInvariant();
				if (suf.StartsWith("."))
					suf = suf.Substring(1);
				else if (suf.StartsWith("*."))
					suf = suf.Substring(2);
				return suf;
			}
		}

		public ImageTypesComboBox()
		{
			this.Items.Clear();
			if (!this.DesignMode)
			{
				foreach (ImageCodecInfo codec 
					in ImageCodecInfo.GetImageEncoders())
				{
					Items.Add(new UICodecInfo(codec));
				}
			}
		}
		
		public void SelectFromFilename(string fname)
		{
			ImageCodecInfo c = DrawingUtil.GetCodec(fname);
			// Selects the first item with the same MIME type; if none matches, the selection is
			// left as it was.
			foreach (UICodecInfo uic in Items)
			{
				if (uic.Codec.MimeType.Equals(c.MimeType)) 
				{
					SelectedItem = uic;
					return;
				}
			}
		}
		
		public string GetDestinationFile(string fname)
		{
			string suf = SelectedSuffix;
			if (suf == null || suf.Length < 1)
				return fname;
			int p = fname.LastIndexOf('.');
			// Only a dot after position 0 starts an extension: with suffix "png", "photo.bmp"
			// gives "photo.png", "notes" gives "notes.png" and ".cfg" gives ".cfg.png".
			if (p > 0)
				fname = fname.Substring(0,p);
			return fname + "." + suf;
		}
	}
}
