/*
 * Extra mouse-event data: a wheel step of 120 and X-button identifiers.
 */
using System;

namespace DALDELIO.Win32 {
	[Flags]
	public enum Win32MouseEventExtraFlags {
		DELTA = 120,
		XBUTTON1 = 0x0001,
		XBUTTON2 = 0x0002,
	}
}
