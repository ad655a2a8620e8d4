using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Defines the mapping modes used to specify the unit of linear measure to transform world units into device units.
	/// </summary>
	[Flags]
	public enum Win32MapMode {
		/// <summary>
		/// Although marked Flags, these modes are single values and are not combined.
		/// </summary>
		MM_NONE = 0,		// There is no mapping mode defined.
		MM_TEXT = 1,		//  One device unit equals one logical unit. The x-coordinate increases to the right on the display surface. The y-coordinate increases downward on the display surface.
		MM_LOMETRIC = 2,	//  One logical unit equals 0.1 millimeter in physical world units. The x-coordinate increases to the right on the display surface. The y-coordinate increases upward on the display surface.
		MM_HIMETRIC = 3,	//  One logical unit equals 0.01 millimeter in physical world units. The x-coordinate increases to the right on the display surface. The y-coordinate increases upward on the display surface.
		MM_LOENGLISH = 4,	//  One logical unit equals 0.01 inches in the physical world. The x-coordinate increases to the right on the display surface. The y-coordinate increases upward on the display surface.
		MM_HIENGLISH = 5,	//  One logical unit equals 0.001 inches in the physical world. The x-coordinate increases to the right on the display surface. The y-coordinate increases upward on the display surface.
		MM_TWIPS = 6,		//  One logical unit equals one-twentieth of a printer's point, or approximately 1/1440 of a logical inch. The x-coordinate increases to the right on the display surface. The y-coordinate increases upward on the display surface.
		MM_ISOTROPIC = 7,	//  One logical unit equals one arbitrary unit defined by the application. When using this mapping mode, define the x-extent and y-extent of the viewport relative to the window.
							//  The X and Y units are constrained to the same scale, even if the requested values for the x-extent and the y-extent are not the same. The units change if the window changes shape.
							//  The x-coordinate is increasing to the right. The y-coordinate is increasing downward.
		MM_ANISOTROPIC = 8	//  One logical unit can be transformed into an arbitrary physical measurement. 
							//  The actual units and the orientations of the axes are defined by the application. 
							// When using this mapping mode, define the x-extent and y-extent of the viewport relative to the window. The x and y units can always be adapted to any drawing area.
	}
	
}
