/*
 * Holds the look and behaviour of one virtual key on a pad, read from an XML element and exposed
 * as properties that announce their changes. The XML constructor mutes notification while it fills
 * the properties, and turns it back on at the end. Colors come either from plain bgcolor/fgcolor
 * attributes or, when a layout name is given, from the shared layout manager. Every setter except
 * Shape's stores the value and calls OnPropertyChanged, which raises PropertyChanged only when
 * someone listens and m_events is set. Because the class derives from EventArgs, a key object can
 * itself be passed as an event argument.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using Tools = DALDELIO.Tools;
using Shared = DALDELIO.Shared;
using DALDELIO.Xml;
using DALDELIO.Windows.Forms;

namespace DALDELIO.Windows.Components
{
	//============================================================
	// Class VKey
	//
	/// <summary>Virtual key for VPad.</summary>
	//============================================================
	public class VKey: EventArgs
	{
		/// <summary>
		/// Leaves every field at its initializer value, with notification on; the XML constructor
		/// chains here first.
		/// </summary>
		public VKey()
		{
		}

		//-------------------------------------------------------------
		// VKey (constructor)
		//
		/// <summary>Initialize a new instance of VKey</summary>
		/// <param name="node">XmlNode containing the key definition</param>
		//-------------------------------------------------------------
		public VKey(XmlNode node): this()
		{
			// Switched off so the assignments below raise no PropertyChanged while the key is only
			// partly built.
			m_events = false;
			Name = XmlLib.GetAttr(node, "name");
			Caption = XmlLib.GetAttr(node, "caption");
			Layout = XmlLib.GetAttr(node, "layout", "");
			// The attribute counts from 1 but the property from 0: col="3" gives Col 2, and the
			// default of 1 gives 0. Row below works the same way.
			Col = XmlLib.GetAttr(node, "col", 1) - 1;
			Row = XmlLib.GetAttr(node, "row", 1) - 1;
			Action = XmlLib.GetAttr(node, "action");
			// With no layout name the key reads only its two main colors from the element; Shape
			// and the six normal and hover colors keep their field defaults.
			if (StdLib.IsNullOrEmpty(Layout)) {
				// Color.FromName takes known color names; a name it does not know yields a color
				// with an ARGB value of zero rather than an exception.
				BackColor = Color.FromName(XmlLib.GetAttr(node, "bgcolor", "White"));
				ForeColor = Color.FromName(XmlLib.GetAttr(node, "fgcolor", "Black"));
			}
			else {
				// A layout name makes the layout manager the source of the shape and all eight
				// colors; bgcolor and fgcolor attributes are not read in this branch.
				Shape = Shared.LayoutManager.VKeyShape(Layout);
				NormalColorBorder = Shared.LayoutManager.VKeyNormalColorBorder(Layout);
				NormalColor1 = Shared.LayoutManager.VKeyNormalColor1(Layout);
				NormalColor2 = Shared.LayoutManager.VKeyNormalColor2(Layout);
				HoverColorBorder = Shared.LayoutManager.VKeyHoverColorBorder(Layout);
				HoverColor1 = Shared.LayoutManager.VKeyHoverColor1(Layout);
				HoverColor2 = Shared.LayoutManager.VKeyHoverColor2(Layout);
				BackColor = Shared.LayoutManager.VKeyBackColor(Layout);
				ForeColor = Shared.LayoutManager.VKeyForeColor(Layout);
			}
			// The attribute is taken as a file path; an empty or missing one leaves the key
			// without an image.
			string file = XmlLib.GetAttr(node, "image", "");
			if (StdLib.IsNullOrEmpty(file)) {
				Image = null;
			}
			else {
				// Image.FromFile throws when the file is missing or not a readable image; the
				// error is traced with the path and the key simply gets no image, so a bad path
				// never stops the key from being built.
				try {
					// Image here names the System.Drawing type, so this is the static loader, not
					// the property.
					Image = Image.FromFile(file);
				}
				catch (Exception e) {
					Shared.Tracer.Write(e, "VKey: cannot load image '{0}'", file);
					Image = null;
				}
			}
			// From here on each setter notifies listeners again.
			m_events = true;
		}

		//-------------------------------------------------------------
		// PropertyChanged
		//
		/// <summary>Occurs when a property changed</summary>
		//-------------------------------------------------------------
		public event PropertyChangedEventHandler PropertyChanged;

		//-------------------------------------------------------------
		// Name
		//
		/// <summary>Gets or sets key name</summary>
		//-------------------------------------------------------------
		public string Name
		{
			get { return m_name; }
			set {
				m_name = value;
				OnPropertyChanged("Name", value);
			}
		}

		//-------------------------------------------------------------
		// Caption
		//
		/// <summary>Gets or sets key's text.</summary>
		//-------------------------------------------------------------
		public string Caption
		{
			get { return m_caption; }
			set {
				m_caption = value;
				OnPropertyChanged("Caption", value);
			}
		}

		//-------------------------------------------------------------
		// Shape
		//
		/// <summary>Gets or sets key's shape.</summary>
		//-------------------------------------------------------------
		public ButtonShapes Shape 
		{ 
			get { return m_shape; }
			// Unlike the other setters, this one raises no PropertyChanged.
			set { m_shape = value; }
		}

		//-------------------------------------------------------------
		// ForeColor
		//
		/// <summary>Gets or sets key's foreground color.</summary>
		//-------------------------------------------------------------
		public Color ForeColor
		{
			get { return m_forecolor; }
			set {
				m_forecolor = value;
				OnPropertyChanged("ForeColor", value);
			}
		}
		
		//-------------------------------------------------------------
		// BackColor
		//
		/// <summary>Gets or sets key's background color.</summary>
		//-------------------------------------------------------------
		public Color BackColor
		{
			get { return m_backcolor; }
			set {
				m_backcolor = value;
				OnPropertyChanged("BackColor", value);
			}
		}

		//-------------------------------------------------------------
		// NormalColorBorder
		//
		/// <summary>Gets or sets key's border normal color.</summary>
		//-------------------------------------------------------------
		public Color NormalColorBorder
		{
			get { return m_NormalColorBorder; }
			set {
				m_NormalColorBorder = value;
				OnPropertyChanged("NormalColorBorder", value);
			}
		}

		//-------------------------------------------------------------
		// NormalColor1
		//
		/// <summary>Gets or sets key's first normal color.</summary>
		//-------------------------------------------------------------
		public Color NormalColor1
		{
			get { return m_NormalColor1; }
			set {
				m_NormalColor1 = value;
				OnPropertyChanged("NormalColor1", value);
			}
		}

		//-------------------------------------------------------------
		// NormalColor2
		//
		/// <summary>Gets or sets key's second normal color.</summary>
		//-------------------------------------------------------------
		public Color NormalColor2
		{
			get { return m_NormalColor2; }
			set {
				m_NormalColor2 = value;
				OnPropertyChanged("NormalColor2", value);
			}
		}
        
		//-------------------------------------------------------------
		// HoverColorBorder
		//
		/// <summary>Gets or sets key's border hover color.</summary>
		//-------------------------------------------------------------
		public Color HoverColorBorder
		{
			get { return m_HoverColorBorder; }
			set {
				m_HoverColorBorder = value;
				OnPropertyChanged("HoverColorBorder", value);
			}
		}
        
		//-------------------------------------------------------------
		// HoverColor1
		//
		/// <summary>Gets or sets key's first hover color.</summary>
		//-------------------------------------------------------------
		public Color HoverColor1
		{
			get { return m_HoverColor1; }
			set {
				m_HoverColor1 = value;
				OnPropertyChanged("HoverColor1", value);
			}
		}
        
		//-------------------------------------------------------------
		// HoverColor2
		//
		/// <summary>Gets or sets key's second hover color.</summary>
		//-------------------------------------------------------------
		public Color HoverColor2
		{
			get { return m_HoverColor2; }
			set {
				m_HoverColor2 = value;
				OnPropertyChanged("HoverColor2", value);
			}
		}

		//-------------------------------------------------------------
		// Layout
		//
		/// <summary>Gets or sets key's layout name.</summary>
		//-------------------------------------------------------------
		public string Layout
		{
			get { return m_layout; }
			set {
				m_layout = value;
				OnPropertyChanged("Layout", value);
			}
		}

		//-------------------------------------------------------------
		// Image
		//
		/// <summary>Gets or sets key's image.</summary>
		//-------------------------------------------------------------
		public Image Image
		{
			get { return m_image; }
			set {
				m_image = value;
				OnPropertyChanged("Image", value);
			}
		}

		//-------------------------------------------------------------
		// Enabled
		//
		/// <summary>Gets or sets key's enable state.</summary>
		//-------------------------------------------------------------
		public bool Enabled
		{
			get { return m_enabled; }
			set { 
				m_enabled = value;
				OnPropertyChanged("Enabled", value);
			}
		}

		//-------------------------------------------------------------
		// Visible
		//
		/// <summary>Gets or sets key's visible state.</summary>
		//-------------------------------------------------------------
		public bool Visible
		{
			get { return m_visible; }
			set { 
				m_visible = value;
				OnPropertyChanged("Visible", value);
			}
		}

		//-------------------------------------------------------------
		// Row
		//
		/// <summary>Gets or sets key's row position.</summary>
		//-------------------------------------------------------------
		public int Row
		{
			// Zero-based, since the XML constructor converts from the 1-based attribute.
			get { return m_row; }
			set {
				m_row = value;
				OnPropertyChanged("Row", value);
			}
		}

		//-------------------------------------------------------------
		// Col
		//
		/// <summary>Gets or sets key's column position.</summary>
		//-------------------------------------------------------------
		public int Col
		{
			get { return m_col; }
			set {
				m_col = value;
				OnPropertyChanged("Col", value);
			}
		}
        
		//-------------------------------------------------------------
		// Action
		//
		/// <summary>Gets or sets key's action.</summary>
		//-------------------------------------------------------------
		public string Action 
		{ 
			get { return m_action; }
			set { 
				m_action = value;
				OnPropertyChanged("Action", value);
			}
		}
		//-------------------------------------------------------------
		// OnPropertyChanged
		//
		/// <summary>Notify subscriber when a property changes.</summary>
		//-------------------------------------------------------------
		private void OnPropertyChanged(string name, object val)
		{
			// Both checks matter: with no subscriber the event field is null, and while m_events
			// is false changes stay silent. Only the property name is sent; listeners read the new
			// value from the key itself.
			if ((PropertyChanged != null) && m_events) {
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Defaults for the parameterless constructor; the XML constructor always overwrites name,
		/// caption, layout, position, action, image and both main colors.
		/// </summary>
		private string	 m_name = "";
		private string	 m_caption = "";
		private ButtonShapes m_shape;
		private Color    m_forecolor = Color.Black;
		/// <summary>
		/// Chartreuse survives only on keys built without XML, since the XML constructor always
		/// assigns BackColor.
		/// </summary>
		private Color    m_backcolor = Color.Chartreuse;
		/// <summary>
		/// The six normal and hover colors stay Transparent unless a layout supplies them.
		/// </summary>
		private Color    m_NormalColorBorder = Color.Transparent;
		private Color    m_NormalColor1 = Color.Transparent;
		private Color    m_NormalColor2 = Color.Transparent;
		private Color    m_HoverColorBorder = Color.Transparent;
		private Color    m_HoverColor1 = Color.Transparent;
		private Color    m_HoverColor2 = Color.Transparent;
		private string	 m_layout = "";
		private Image    m_image = null;
		private bool	 m_enabled = true;
		private bool	 m_visible = true;
		private int      m_row = 0;
		private int      m_col = 0;
		private string   m_action = "";
		/// <summary>
		/// Protected so a subclass can also mute notifications; it starts true so a key built with
		/// the parameterless constructor notifies at once.
		/// </summary>
		protected bool   m_events = true;
	}
}
