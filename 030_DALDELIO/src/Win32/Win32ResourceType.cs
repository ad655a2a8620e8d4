/*
 * Int constants for the predefined Win32 resource type identifiers, values 1 through 23, with no
 * entries for 13, 15 or 18.
 */
namespace DALDELIO.Win32 {
	public static class Win32ResourceType {
		public const int RT_CURSOR          = 1;
		public const int RT_BITMAP          = 2;
		public const int RT_ICON            = 3;
		public const int RT_MENU            = 4;
		public const int RT_DIALOG          = 5;
		public const int RT_STRING          = 6;
		public const int RT_FONTDIR         = 7;
		public const int RT_FONT            = 8;
		public const int RT_ACCELERATOR     = 9;
		public const int RT_RCDATA          = 10;
		public const int RT_MESSAGETABLE    = 11;
		/// <summary>
		/// Group types are the base type plus 11, as in RT_CURSOR 1 + 11 = 12 and RT_ICON 3 + 11 =
		/// 14.
		/// </summary>
		public const int RT_GROUP_CURSOR    = 12;
		public const int RT_GROUP_ICON      = 14;
		public const int RT_VERSION         = 16;
		public const int RT_DLGINCLUDE      = 17;
		public const int RT_PLUGPLAY        = 19;
		public const int RT_VXD             = 20;
		public const int RT_ANICURSOR       = 21;
		public const int RT_ANIICON         = 22;
		public const int RT_HTML            = 23;
		// ADD 11 TO THEM -28-II-2006
		private const int DIFFERENCE        = 11;
	}
}
