/*
 * Preset buttons built on BaseButton and ActionButton, each fixing its caption, normal and hover
 * colors, and an icon loaded from its own type's resources under "$this.Icon". Derived buttons
 * rely on constructor order: the base constructor runs first, so any color or text set afterwards
 * replaces the inherited one. SpecializedButtonDesigner hides these preset properties from the
 * designer so they are not edited there.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Resources;

namespace DALDELIO.Windows.Forms.Specialized
{
	/// <summary>
	/// Common iconless action button.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.ActionButton), "DALDELIO.Windows.Forms.Specialized.ActionButton.bmp"),System.ComponentModel.Description("Common iconless action button"),ToolboxItem(true),Designer(typeof(BaseButtonDesigner))]
	public class BaseActionButton:BaseButton 
	{
		/// <summary>
		/// Dark blue text and border on a transparent background, turning to white on slate blue
		/// under the mouse.
		/// </summary>
		public BaseActionButton()
		{
			this.InitializeComponent();
			NormalBackColor = Color.Transparent;
			NormalForeColor = Color.DarkBlue;
			NormalBorderColor = Color.DarkBlue;
			HoverBackColor = Color.SlateBlue;
			HoverForeColor = Color.White;
			HoverBorderColor = Color.SlateBlue;
		}
		private void InitializeComponent()
		{
			this.Name = "BaseActionButton";
		}
	}
	
	/// <summary>
	/// Summary description for AboutButton.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.AboutButton), "DALDELIO.Windows.Forms.Specialized.AboutButton.bmp"),System.ComponentModel.Description("Common About button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class AboutButton:ActionButton  
	{
		public AboutButton()
		{
			this.InitializeComponent();
			Text = "About";
		}
		private void InitializeComponent()
		{
		    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutButton));
		    Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		    this.Name = "AboutButton";
		}
	}


	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.CancelButton), "DALDELIO.Windows.Forms.Specialized.CancelButton.bmp"),System.ComponentModel.Description("Common Cancel button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class CancelButton:BaseButton  
	{
		public CancelButton()
		{
			this.InitializeComponent();
			Text = "Cancel";
			// Crimson outline on a transparent background, filled crimson with white text under
			// the mouse; NoButton keeps these colors, and PrintButton inherits them until it
			// replaces them.
			NormalBackColor = Color.Transparent;
			NormalForeColor = Color.Crimson;
			NormalBorderColor = Color.Crimson;
			HoverBackColor = Color.Crimson;
			HoverForeColor = Color.White;
			HoverBorderColor = Color.Crimson;
		}
		private void InitializeComponent()
		{
		    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CancelButton));
		    Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		    this.Name = "CancelButton";
		}
	}
	
	/// <summary>
	/// Common Close button.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.CloseButton), "DALDELIO.Windows.Forms.Specialized.CloseButton.bmp"),System.ComponentModel.Description("Common Close button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class CloseButton:BaseButton  
	{
		public CloseButton()
		{
			this.InitializeComponent();
			Text = "Close";
			NormalBackColor = Color.Transparent;
			NormalForeColor = Color.Crimson;
			NormalBorderColor = Color.Crimson;
			HoverBackColor = Color.Crimson;
			HoverForeColor = Color.White;
			HoverBorderColor = Color.Crimson;
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CloseButton));
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CloseButton";
		}
	}
	
	/// <summary>
	/// Common No button.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.NoButton), "DALDELIO.Windows.Forms.Specialized.CancelButton.bmp"),System.ComponentModel.Description("Common No button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class NoButton:CancelButton  
	{
		public NoButton()
		{
			// InitializeComponent is private in each class, so this calls NoButton's own;
			// CancelButton's constructor has already run its version, so the icon and Name are
			// loaded twice and the later ones win, while the crimson colors are kept.
			this.InitializeComponent();
			Text = "No";
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NoButton));
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "NoButton";
		}
	}

	/// <summary>
	/// Summary description for PrintButton.
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.PrintButton), "DALDELIO.Windows.Forms.Specialized.PrintButton.bmp"),System.ComponentModel.Description("Common Print button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class PrintButton:CancelButton
	{
		public PrintButton()
		{
			this.InitializeComponent();
			Text = "Print";
			// Replaces the crimson colors set by the CancelButton constructor with steel blue.
			NormalBackColor = Color.Transparent;
			NormalForeColor = Color.SteelBlue;
			NormalBorderColor = Color.SteelBlue;
			HoverBackColor = Color.SteelBlue;
			HoverForeColor = Color.White;
			HoverBorderColor = Color.SteelBlue;
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintButton));
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PrintButton";
		}
	}
	
	/// <summary>
	/// EditButton button
	/// </summary>
	[ToolboxBitmap(typeof(DALDELIO.Windows.Forms.Specialized.EditButton), "DALDELIO.Windows.Forms.Specialized.EditButton.bmp"),System.ComponentModel.Description("Common Edit button"),ToolboxItem(true),Designer(typeof(SpecializedButtonDesigner))]
	public class EditButton:ActionButton  
	{
		public EditButton()
		{
			this.InitializeComponent();
			Text = "Edit";
		}
		private void InitializeComponent()
		{
		    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditButton));
		    Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		    this.Name = "EditButton";
		}
	}
}

namespace DALDELIO.Windows.Forms
{
	#region Designers
	public class SpecializedButtonDesigner:BaseButtonDesigner
	{
		public SpecializedButtonDesigner()
		{
		}
		
		protected override void PostFilterProperties(IDictionary Properties)
		{
			// The base filter runs first; then the icon, image, caption and all six color
			// properties are removed from the property list, since each button sets them in its
			// constructor.
			base.PostFilterProperties (Properties);
			Properties.Remove("Image");
			Properties.Remove("Icon");
			Properties.Remove("NormalBackColor");
			Properties.Remove("NormalForeColor");
			Properties.Remove("NormalBorderColor");
			Properties.Remove("HoverBackColor");
			Properties.Remove("HoverForeColor");
			Properties.Remove("HoverBorderColor");
			Properties.Remove("Text");
		}
	}
	#endregion
}
