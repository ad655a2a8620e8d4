/*
 * Draws its own menu item, with a 16-pixel icon in a 26-pixel left strip and the text to its
 * right. The Create overloads build items either from a type's full name plus an item name, with
 * text from the localizer key "<FullName>.menuitem<name>" and an icon from Shared.GetIcon, or from
 * a CommonIcons id. OnMeasureItem reserves the same 26-pixel strip and text margin that OnDrawItem
 * uses, so the two must change together. Text that is empty or "-" is treated as a separator: no
 * text is drawn and it is never highlighted.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	public class MenuItemWithIcon : MenuItem 
	{
		/// <summary>
		/// The icon sits IMAGE_MARGIN in from the top-left, so 5 + 16 + 5 = 26, the width of the
		/// icon strip used in drawing and measuring.
		/// </summary>
		private const int IMAGE_WIDTH = 16;
		private const int IMAGE_MARGIN = 5;
		private const int TEXT_LEFT_MARGIN = 10;

		public static MenuItemWithIcon Create(object o, string name, System.EventHandler handler)
		{
			// Uses the runtime type of o, so a derived object gets the keys and icon of its own
			// type.
			return Create(o.GetType(), name, handler);
		}

		public static MenuItemWithIcon Create(Type type, string name, System.EventHandler handler)
		{
			string baseKey = type.FullName;

			MenuItemWithIcon mi = new MenuItemWithIcon();
			mi.Click += handler;
			mi.Text = Shared.Localizer.GetString(baseKey + ".menuitem" + name);
			// Any exception from the icon lookup is swallowed, and the item is still returned with
			// its text but no icon.
			try {
				mi.Icon = Shared.GetIcon(type, name);
			} catch (Exception ) {
			}
			return mi;
		}

		public static MenuItemWithIcon Create(DALDELIO.Windows.Forms.Images.CommonIcons.IconId id, string name, System.EventHandler handler)
		{
			MenuItemWithIcon mi = new MenuItemWithIcon();
			mi.Click += handler;
			// Here name is used as the whole localizer key, with no type prefix.
			mi.Text = Shared.Localizer.GetString(name);
			mi.Icon = DALDELIO.Windows.Forms.Images.CommonIcons.Instance.IconOf(id);
			return mi;
		}

		public static MenuItemWithIcon Create(DALDELIO.Windows.Forms.Images.CommonIcons.IconId id, System.EventHandler handler)
		{
			MenuItemWithIcon mi = new MenuItemWithIcon();
			mi.Click += handler;
			mi.Text = DALDELIO.Windows.Forms.Images.CommonIcons.Instance.TextOf(id);
			mi.Icon = DALDELIO.Windows.Forms.Images.CommonIcons.Instance.IconOf(id);
			return mi;
		}

		private System.Drawing.Icon _Icon;
		public System.Drawing.Icon Icon {
			get { return _Icon; }
			set { _Icon = value; }
		}

		System.Drawing.Font _Font;

		public System.Drawing.Font Font {
			get { return _Font; }
			set { _Font = value; }
		}

		public MenuItemWithIcon() 
		{
			OwnerDraw = true;
			// The system menu font is the default for both measuring and drawing the text.
			Font = SystemInformation.MenuFont;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Brush b=null;
			base.OnDrawItem (e);
			bool isSeparator = 
				StdLib.IsNullOrEmpty(this.Text)
				|| this.Text.Equals("-");

			bool isSelected = (!isSeparator)
				&& ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

			Rectangle r;
			r = new Rectangle(
				new Point(e.Bounds.Location.X, e.Bounds.Location.Y),
				e.Bounds.Size);

			if (isSelected)
			{
				b = new SolidBrush(SystemColors.InactiveCaptionText);
				e.Graphics.FillRectangle(b, r);
				b.Dispose();

				// An outline drawn with DrawRectangle covers Width+1 by Height+1 pixels, so
				// shrinking by one keeps the border inside the item; the size is restored for the
				// drawing below.
				r.Width -= 1;
				r.Height -= 1;

				Pen p = new Pen(SystemColors.InactiveCaption);
				e.Graphics.DrawRectangle(p, r);
				r.Width += 1;
				r.Height += 1;
			}

			// menu background
			if (!isSelected)
			{
				e.Graphics.FillRectangle(SystemBrushes.Menu, r);
				// Only unselected items get the light strip behind the icon; a selected item has
				// one fill across its whole width.
				e.Graphics.FillRectangle(SystemBrushes.ControlLight, r.X, r.Y, 26, r.Height);
			}

			// draw icon
			if (Icon != null) 
			{
				// A selected item's icon shifts one pixel down and right.
				int x = isSelected ? 1 : 0;
				int y = isSelected ? 1 : 0;
				Rectangle rImage = new Rectangle(r.Left + IMAGE_MARGIN + x, r.Top + IMAGE_MARGIN + y, IMAGE_WIDTH, IMAGE_WIDTH);
				e.Graphics.DrawIcon(Icon, rImage);
			}

			// From here r covers only the text area to the right of the strip.
			r.X += 26;
			r.Width -= 26;

			// Tab stops every 32 space widths let text after a tab line up in a column;
			// OnMeasureItem computes the same value so widths match.
			float tabStops = 32.0f * e.Graphics.MeasureString(" ", this.Font).Width;

			if (!isSeparator)
			{
				StringFormat stringFormat= new StringFormat();
				stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
				stringFormat.SetTabStops(0, new float[] { tabStops, tabStops, tabStops });


				float x = r.Left + TEXT_LEFT_MARGIN;
				float cyStringHeight = e.Graphics.MeasureString(this.Text, this.Font).Height;
				// Centers the text vertically: with height 26 and text height 13, y is top + 6.5,
				// plus 1 when selected.
				float y = r.Top + ((r.Height - cyStringHeight) / 2.0f);

				if (isSelected)
				{
					y++;
					b = SystemBrushes.WindowText;
				}
				else
				{
					b = SystemBrushes.WindowText;
				}

				e.Graphics.DrawString(this.Text, this.Font, b, x, y, stringFormat);
			}

		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem (e);
			float dpi = 32.0f;
			float tabs;
			SizeF s = e.Graphics.MeasureString(" ", this.Font);
			tabs = dpi * s.Width;

			StringFormat stringFormat= new StringFormat();
			stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
			stringFormat.SetTabStops(0, new float[] { tabs, tabs, tabs });


			int itemHeight = 26;
			// Because itemHeight is 26, any font under 26 pixels high gives every item, separators
			// included, a height of 26; the separator height of 11 and Font.Height + 6 apply only
			// to taller fonts.
			if (itemHeight > Font.Height) 
			{
				e.ItemHeight = itemHeight;
			} else 
				if (StdLib.IsNullOrEmpty(this.Text) || this.Text.Equals("-"))
			{
				e.ItemHeight = 11;
			}
			else 
			{
				e.ItemHeight = Font.Height + 6; 
			}
			int itemWidth = (int) (e.Graphics.MeasureString(this.Text, this.Font, 1000, stringFormat).Width);
			// The width is the measured text (at most 1000 wide, with the same tab stops) plus the
			// 26-pixel strip and the 10-pixel text margin.
			e.ItemWidth = itemWidth + 26 + TEXT_LEFT_MARGIN;
		}
	}
}
