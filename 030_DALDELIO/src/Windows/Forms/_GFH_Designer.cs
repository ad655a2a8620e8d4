/*
 * Design-time support for GradientFormHeader. The designer removes a fixed set of inherited
 * properties from the property grid and supplies one smart-tag action list. That list shows the
 * header's Color1 and Color2 under a "Colors" heading.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace DALDELIO.Windows.Forms {
    public class GradientFormHeaderDesigner : ControlDesigner{
		#region Properties

		private DesignerActionListCollection _ActionLists;
		public override DesignerActionListCollection ActionLists {
			get {
				// Built on first access and cached, so every later request returns the same
				// collection.
				if (_ActionLists == null) {
					_ActionLists = new DesignerActionListCollection();
                    _ActionLists.Add(new GradientFormHeaderDesignerActionListBasic(this.Component));
				}
				return _ActionLists;
			}
		}
    #endregion

    #region Ctor
    public GradientFormHeaderDesigner():base() {}

		#endregion

		#region Overrides

		/// <summary>
		/// Runs after the base filtering and removes these property names, so they do not appear in
		/// the designer's property grid.
		/// </summary>
		protected override void PostFilterProperties(System.Collections.IDictionary Properties) {
			Properties.Remove("AllowDrop");
			Properties.Remove("Anchor");
			Properties.Remove("AutoScroll");
			Properties.Remove("AutoScrollMargin");
			Properties.Remove("AutoScrollMinSize");
			Properties.Remove("ContextMenu");
			Properties.Remove("Cursor");
			Properties.Remove("Dock");
			Properties.Remove("FlatStyle");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("RightToLeft");
			Properties.Remove("TextAlign");
		}
		#endregion
	}

	public class GradientFormHeaderDesignerActionListBasic : DesignerActionList {
		#region Properties
		private GradientFormHeader MyFormHeader;
		public System.Drawing.Color Color1 {
			get { return MyFormHeader.Color1; }
			set { MyFormHeader.Color1 = value; }
		}
		public System.Drawing.Color Color2 {
			get { return MyFormHeader.Color2; }
			set { MyFormHeader.Color2 = value; }
		}
		#endregion

		#region Ctor
		public GradientFormHeaderDesignerActionListBasic(System.ComponentModel.IComponent component)
			: base(component) {
			// Keeps a typed reference so the Color1 and Color2 properties below can forward to the
			// header being designed.
			MyFormHeader = component as GradientFormHeader;
		}
		#endregion

		#region Overrides

		public override DesignerActionItemCollection GetSortedActionItems() {
			DesignerActionItemCollection col = new DesignerActionItemCollection();
			col.Add(new DesignerActionHeaderItem("Colors"));
			// The first argument must match a public property name on this list (Color1, Color2),
			// because the smart-tag panel binds to it by name. The remaining arguments are the
			// display caption, the category that groups it under the "Colors" header, and the
			// description.
			col.Add(new DesignerActionPropertyItem("Color1", "Start color", "Colors", "Initial color of the gradient"));
			col.Add(new DesignerActionPropertyItem("Color2", "Stop color", "Colors", "Final color of the gradient"));
			return col;
		}
		#endregion
	}
}
