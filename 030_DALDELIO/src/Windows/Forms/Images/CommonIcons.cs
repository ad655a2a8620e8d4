/*
 * Keeps one shared table of icons keyed by IconId, filled once when the static Instance is
 * created; the private constructor prevents other copies. Callers read icons through the indexer
 * or IconOf. Display text comes from TextOf, which asks the localizer instead of the table.
 */
using System.Collections;
using System.Drawing;
using System.Resources;

namespace DALDELIO.Windows.Forms.Images
{
	public sealed class CommonIcons
	{
		private Hashtable Icons = new Hashtable();

		public static readonly CommonIcons Instance = new CommonIcons();

		public enum IconId
		{
			ICON_CLEAR,
			ICON_COPY,
			ICON_EDIT,
			ICON_SAVE_AS,
			ICON_SCROLL_OFF,
			ICON_SCROLL_ON,
			// The short names the programs' menus use.
			Clear,
			Copy,
			Erase,
			Save,
			SaveAs
		}

		public Icon this[IconId id]
		{
			get
            {
                return IconOf(id);
            }
		}

        public Icon IconOf(IconId id)
        {
            // The as cast yields null when the id was never loaded or its entry is not an Icon.
            return Icons[id] as Icon;
        }

        public string TextOf(IconId id)
        {
            // The key is the full type name plus the enum name, for example
            // DALDELIO.Windows.Forms.Images.CommonIcons.SaveAs.
            return Shared.Localizer.GetString(typeof(CommonIcons).ToString()+"."+id.ToString());
        }

        private CommonIcons()
		{
			LoadIcons();
		}

		private void LoadIcons()
		{
			LoadIcon( IconId.ICON_CLEAR, "icoClear");
			LoadIcon( IconId.ICON_COPY, "icoCopy");
			LoadIcon( IconId.ICON_EDIT, "icoEdit");
			LoadIcon( IconId.ICON_SAVE_AS, "icoSaveAs");
			LoadIcon( IconId.ICON_SCROLL_OFF, "icoScrollOff");
			LoadIcon( IconId.ICON_SCROLL_ON, "icoScrollOn");
			// The short names reuse the same resources: Erase shares icoClear, and Save and SaveAs
			// share icoSaveAs.
			LoadIcon( IconId.Clear, "icoClear");
			LoadIcon( IconId.Copy, "icoCopy");
			LoadIcon( IconId.Erase, "icoClear");
			LoadIcon( IconId.Save, "icoSaveAs");
			LoadIcon( IconId.SaveAs, "icoSaveAs");
		}

		private void LoadIcon( IconId id, string name)
		{
			Icons[id] = Shared.GetIcon(typeof(CommonIcons), name);
		}
	}
}
