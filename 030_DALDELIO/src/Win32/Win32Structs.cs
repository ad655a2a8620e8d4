using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32 {
	/// <summary>
	/// A COLORREF: red, green and blue in the three low bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RGBTRIPLE {
		public int Value;
		/// <summary>
		/// Alpha is dropped, and red lands in the low byte: for example, R 0x12, G 0x34 and B 0x56
		/// give 0x563412.
		/// </summary>
		public RGBTRIPLE(Color c) { Value = c.R | (c.G << 8) | (c.B << 16); }
	}

	[StructLayout(LayoutKind.Sequential)]
	public class SIZE {
		public int cx;
		public int cy;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class POINT {
		public int x;
		public int y;
		public void Clear() { x = y = 0; }
		/// <summary>
		/// Reads 8 bytes, from offset to offset + 7.
		/// </summary>
		public void Initialize(IntPtr p, int offset) {
			x = Marshal.ReadInt32(p, offset);
			y = Marshal.ReadInt32(p, offset + 4);
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public class RECT {
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
		public void Clear() { Left = Top = Right = Bottom = 0; }
		/// <summary>
		/// Reads 16 bytes in the order left, top, right, bottom.
		/// </summary>
		public void Initialize(IntPtr p, int offset) {
			Left = Marshal.ReadInt32(p, offset);
			Top = Marshal.ReadInt32(p, offset + 4);
			Right = Marshal.ReadInt32(p, offset + 8);
			Bottom = Marshal.ReadInt32(p, offset + 12);
		}
	}

	/// <summary>
	/// The ten PANOSE classification bytes of a font.
	/// </summary>
	public class PANOSE {
		public byte[] Values = new byte[10];
		public void Clear() { Array.Clear(Values, 0, Values.Length); }
		public void Initialize(IntPtr p, int offset) {
			// Reads ten consecutive bytes from offset.
			for (int i = 0; i < Values.Length; i++) Values[i] = Marshal.ReadByte(p, offset + i);
		}
	}

	/// <summary>
	/// TEXTMETRIC (Unicode layout: 11 ints, four chars, five bytes).
	/// </summary>
	public class TEXTMETRIC {
		public int tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading, tmAveCharWidth,
			tmMaxCharWidth, tmWeight, tmOverhang, tmDigitizedAspectX, tmDigitizedAspectY;
		public char tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
		public byte tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
		/// <summary>
		/// Null counts as all zeros, so the char and byte fields are cleared too.
		/// </summary>
		public void Clear() { Initialize(null); }
		public void Initialize(IntPtr p, int offset) {
			int[] v = new int[11];
			// The ints fill bytes 0 to 43, the chars take two bytes each from 44, and the bytes
			// sit at 52 to 56, with no padding.
			for (int i = 0; i < v.Length; i++) v[i] = Marshal.ReadInt32(p, offset + 4 * i);
			// Called before the chars and bytes are read, because with tmHeight 0 this call zeroes
			// them.
			Initialize(v);
			tmFirstChar = (char)Marshal.ReadInt16(p, offset + 44);
			tmLastChar = (char)Marshal.ReadInt16(p, offset + 46);
			tmDefaultChar = (char)Marshal.ReadInt16(p, offset + 48);
			tmBreakChar = (char)Marshal.ReadInt16(p, offset + 50);
			tmItalic = Marshal.ReadByte(p, offset + 52);
			tmUnderlined = Marshal.ReadByte(p, offset + 53);
			tmStruckOut = Marshal.ReadByte(p, offset + 54);
			tmPitchAndFamily = Marshal.ReadByte(p, offset + 55);
			tmCharSet = Marshal.ReadByte(p, offset + 56);
		}
		private void Initialize(int[] v) {
			if (v == null) v = new int[11];
			tmHeight = v[0]; tmAscent = v[1]; tmDescent = v[2]; tmInternalLeading = v[3]; tmExternalLeading = v[4];
			tmAveCharWidth = v[5]; tmMaxCharWidth = v[6]; tmWeight = v[7]; tmOverhang = v[8];
			tmDigitizedAspectX = v[9]; tmDigitizedAspectY = v[10];
			// The chars and bytes are cleared only when the height is 0.
			if (v[0] == 0) { tmFirstChar = tmLastChar = tmDefaultChar = tmBreakChar = '\0'; tmItalic = tmUnderlined = tmStruckOut = tmPitchAndFamily = tmCharSet = 0; }
		}
	}

	/// <summary>
	/// LOGFONT, the logical description of a font.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class LOGFONT {
		public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
		public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
		/// <summary>
		/// 32 characters include the terminating null, so a longer face name is cut to 31.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName;

		public LOGFONT() {}

		public LOGFONT(IntPtr p) {
			// p must point at a LOGFONT in the same character set as CharSet.Auto selects.
			Marshal.PtrToStructure(p, this);
		}
	}
}
