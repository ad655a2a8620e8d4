/*
 * Wraps a System.Drawing.Font so its raw font file bytes can be read from GDI and written to a
 * file or a zip stream. Setting Font stores it, refreshes the OUTLINETEXTMETRIC descriptor through
 * DrawingUtil.GetFontDescr and raises FontChanged. Equality, hashing and FullName all rest on that
 * descriptor. To extract the bytes, the font is selected into a memory DC. If GDI answers for a
 * 'ttcf' table, a standalone copy is rebuilt table by table; otherwise the whole font is read with
 * table 0.
 */
using System;
using System.Runtime.InteropServices;
using DALDELIO.Win32;
using System.Drawing;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace DALDELIO.Drawing
{
    public class EmbeddedFont
    {
		public static bool operator ==(EmbeddedFont a, EmbeddedFont b) 
		{
			// Two null references compare equal; a null left side never calls Equals.
			if((object)a == null) return (object)b == null;
			return a.Equals(b);
		}

		public static bool operator !=(EmbeddedFont a, EmbeddedFont b) 
		{
			return !(a == b);
		}

		public delegate void FontChangedEventHandler(EmbeddedFont sender);

		public event FontChangedEventHandler FontChanged;

        public System.Drawing.Font Font
        {
            get { return _Font; }
			set
			{
                 _Font = value;
				// The descriptor is refreshed before the event fires, so handlers already see the
				// matching FullName and equality.
				m_otm = DrawingUtil.GetFontDescr(value);
				OnFontChanged();
			}
        }

		public string FullName
		{
			get { return m_otm.otmpFullName;}
		}

        public EmbeddedFont()
        {
        }

		public EmbeddedFont(Font font)
		{
			Font = font;
		}

	    public bool HasSameDescriptor(EmbeddedFont f)
	    {
		    return Equals(f);
	    }

		public string SaveFont()
		{
			// GetTempFileName creates an empty file, so when no font data is found the returned
			// path names an empty file.
			string fontFile = Path.GetTempFileName();
			SaveFont(fontFile);
			return fontFile;
		}

	    public void SaveFont(string fname)
	    {
		    byte[] fontData = GetFontData();
		    if(fontData == null) return;
		    using(FileStream fs = File.Create(fname))
		    {
			    fs.Write(fontData, 0, fontData.Length);
		    }
	    }

	    public void Archive(ZipOutputStream zos)
	    {
			byte[] fontData = GetFontData();
			if(fontData == null) return;

			// Only raw bytes go into the stream's current entry; no zip entry is created here.
			zos.Write(fontData, 0, fontData.Length);
	    }

		public override bool Equals(object obj)
		{
			EmbeddedFont f = obj as EmbeddedFont;
			// Anything that is not an EmbeddedFont falls back to reference equality.
			if((object)f == null) return base.Equals(obj);
			// Two fonts without descriptors, such as two made with the parameterless constructor,
			// compare equal.
			if(m_otm == null) return f.m_otm == null;
			if(f.m_otm == null) return false;
			return m_otm.Equals(f.m_otm);
		}

		public override int GetHashCode()
		{
			// Hashes the same descriptor that Equals compares, so equal fonts hash alike.
			return m_otm == null ? 0 : m_otm.GetHashCode();
		}

		public override string ToString()
		{
			if(Font == null || m_otm == null) return base.ToString();
			return m_otm.otmpFullName + " [" + Font.ToString() + "]";
		}

		protected virtual void OnFontChanged()
		{
			// Copying the delegate first keeps a handler removed on another thread from leaving a
			// null between the test and the call.
			FontChangedEventHandler font = FontChanged;
			if(font != null) font(this);
		}

		DALDELIO.Win32.OUTLINETEXTMETRIC m_otm;
        private System.Drawing.Font _Font;

	    #region font access
        private byte[] GetFontData()
        {
            IntPtr hdc = Win32API.CreateCompatibleDC(IntPtr.Zero);
            IntPtr hFont = _Font.ToHfont();
            IntPtr hOldFont = Win32API.SelectObject(hdc, hFont);

            // MM_TEXT is set for the read and the previous map mode restored afterwards.
            Win32MapMode vOldMap = Win32API.SetMapMode(hdc, Win32MapMode.MM_TEXT);
            try
            {
                byte[] fontData = GetFontDataTTC(hdc);
                if (fontData == null)
                    fontData = GetFontData(hdc);
                return fontData;
            }
            finally
            {
                // The cleanup reverses the setup: the old font is reselected before the HFONT is
                // deleted, since GDI objects should not be deleted while selected into a DC.
                Win32API.SetMapMode(hdc, vOldMap);
                Win32API.SelectObject(hdc, hOldFont);
                Win32API.DeleteObject(hFont);
                Win32API.DeleteDC(hdc);
            }
        }

        private byte[] GetFontData(IntPtr hdc)
        {
            IntPtr vPtr = IntPtr.Zero;
            try
            {
                // A null buffer with size 0 asks GDI for the size of the whole font (table 0,
                // offset 0).
                int length = Win32API.GetFontData(hdc, 0, 0, IntPtr.Zero, 0);
                if (length < 1)
                    throw new Exception("Cannot access font data!");
                vPtr = Marshal.AllocCoTaskMem(length);
                int ret = Win32API.GetFontData(hdc, 0, 0, vPtr, length);
                // A short read throws, not returning partial data.
                if (ret != length)
                    throw new Exception("Cannot read font data!");

                byte[] buffer = new byte[ret];
                Marshal.Copy(vPtr, buffer, 0, ret);
                return buffer;
            }
            finally
            {
                Marshal.FreeCoTaskMem(vPtr);
            }
        }
		
        /// <summary>
        /// Returns null when GDI does not answer for the 'ttcf' table or any read comes up short.
        /// Otherwise it copies the header and its 16-byte records, appends each record's table and
        /// rewrites that record's offset to the new position.
        /// </summary>
        private byte[] GetFontDataTTC(IntPtr hdc)
        {
            IntPtr vPtr = IntPtr.Zero;
            const int TTCF_TAG = 0x66637474; // 'ttcf'
            // -1 from the size query means GDI has no such table for this font, so the caller
            // falls back to the plain read.
            if (Win32API.GetFontData(hdc, TTCF_TAG, 0, IntPtr.Zero, 0) == -1)
                return null;
            int numFonts;
            try
            {
                vPtr = Marshal.AllocHGlobal(2);
                if (Win32API.GetFontData(hdc, 0, 4, vPtr, 2) != 2)
                    return null;
                // The count is the 16-bit big-endian value at byte 4 of the data.
                numFonts = ReadShort(vPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(vPtr);
            }
            if (numFonts <= 0)
                return null;
            const int TTCFONTENTRY_SIZE = 16;
            // For example, numFonts 3 gives 12 + 3 * 16 = 60 header bytes.
            int ttcHeaderSize = 12 + numFonts * TTCFONTENTRY_SIZE;
            IntPtr vTTCPtr = IntPtr.Zero;
            int dataLength;
            int offsetLength;
            int offsetTable;
            byte[] fontData;
            int destOffset;
            int startOffset;
            int tag;
            int length;
            IntPtr dataPtr;
            try
            {
                vTTCPtr = Marshal.AllocHGlobal(ttcHeaderSize);
                if (Win32API.GetFontData(hdc, 0, 0, vTTCPtr, ttcHeaderSize) != ttcHeaderSize)
                    return null;
				dataLength = ttcHeaderSize;
				// 24 is the 12-byte header plus 12, the length field of the first record.
				offsetLength = 24;
				for (int i = 0; i < numFonts; i++)
				{
					length = ReadInt(vTTCPtr, offsetLength); // length is a 4 byte value
					if (i < numFonts-1)
						length = (length + 3) & ~3; // padding
						
					dataLength += length;
					offsetLength += TTCFONTENTRY_SIZE;
				}

                fontData = new byte[dataLength];
                Marshal.Copy(vTTCPtr, fontData, 0, ttcHeaderSize);

                // Correct the table offsets
                destOffset = ttcHeaderSize;
                //We've already copied the header 
                startOffset = 4 + 4 + 4; // 12
				// Each record holds tag, checksum, offset and length; offset sits 8 bytes into it.
				offsetTable = 12 + 8; // offset field of the first table entry
				for (int i = 0; i < numFonts; i++)
				{
					tag = ReadTag(vTTCPtr, startOffset);
					length = ReadInt(vTTCPtr, startOffset + 3 * 4);

                    // The rewritten offset points to where this table is about to be copied in
                    // fontData.
                    WriteInt(fontData, offsetTable, destOffset);

                    dataPtr = Marshal.AllocHGlobal(length);
                    if (Win32API.GetFontData(hdc, tag, 0, dataPtr, length) != length)
                    {
                        Marshal.FreeHGlobal(dataPtr);
                        return null;
                    }
                    Marshal.Copy(dataPtr, fontData, destOffset, length);
                    Marshal.FreeHGlobal(dataPtr);
                    destOffset += length;
                    if (i != numFonts - 1)
                    {
                        // Zero-padding to a 4-byte boundary here matches the rounding used when
                        // dataLength was summed, so the array is exactly filled.
                        while (destOffset % 4 != 0)
                        {
                            fontData[destOffset] = 0;
                            destOffset++;
                        }
                    }

	                startOffset += TTCFONTENTRY_SIZE;
                    offsetTable += TTCFONTENTRY_SIZE;
                }

                return fontData;
            }
            finally
            {
                Marshal.FreeHGlobal(vTTCPtr);
            }
        }

#region low-level read/write
        /// <summary>
        /// Unlike ReadInt, the first byte becomes the lowest, so the int's in-memory byte order
        /// matches the tag bytes, the same form as TTCF_TAG.
        /// </summary>
        private int ReadTag(IntPtr ptr, int offset)
        {

            int b0 = Marshal.ReadByte(ptr, offset + 0);
            int b1 = Marshal.ReadByte(ptr, offset + 1);
            int b2 = Marshal.ReadByte(ptr, offset + 2);
            int b3 = Marshal.ReadByte(ptr, offset + 3);

            return (b3 << 24 | b2 << 16 | b1 << 8 | b0);
        }

        /// <summary>
        /// Big-endian read: the first byte is the most significant, as stored in font files.
        /// </summary>
        private int ReadInt(IntPtr ptr, int offset)
        {

            int b0 = Marshal.ReadByte(ptr, offset + 0);
            int b1 = Marshal.ReadByte(ptr, offset + 1);
            int b2 = Marshal.ReadByte(ptr, offset + 2);
            int b3 = Marshal.ReadByte(ptr, offset + 3);

            return (b0 << 24 | b1 << 16 | b2 << 8 | b3);
        }

        private int ReadShort(IntPtr ptr)
        {
            int b0 = Marshal.ReadByte(ptr, 0);
            int b1 = Marshal.ReadByte(ptr, 1);

            return (b0 << 8 | b1);
        }

        /// <summary>
        /// Big-endian write, the inverse of ReadInt.
        /// </summary>
        private void WriteInt(byte[] data, int offset, int value)
        {
            data[offset + 0] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)(value >> 0);
        }
#endregion

#endregion
	}

}
