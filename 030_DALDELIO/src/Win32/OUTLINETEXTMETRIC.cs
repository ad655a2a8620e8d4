/*
 * Managed copy of a Win32 OUTLINETEXTMETRIC block, filled by reading fields one at a time from
 * unmanaged memory at fixed byte offsets. The constructors allocate the nested text-metric,
 * PANOSE, rectangle and point members and clear them. Initialize then reads every field relative
 * to a base offset and hands each nested block to its own Initialize. The four name fields are
 * stored in the block as offsets, so GetString follows each one to a zero-terminated byte string.
 * The flag properties decode the selection and type bit fields, and equality is keyed on the full
 * font name.
 */
namespace DALDELIO.Win32 {
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    public class OUTLINETEXTMETRIC { // TT Outline Text Metric
        /// <summary>
        /// Bits of otmfsType, tested by IsLicensed and ReadOnly.
        /// </summary>
        public const int OTMFS_TYPE_CAN_EMBBED    = (0x2); // 0010
        public const int OTMFS_TYPE_READONLY      = (0x4); // 0100
        /// <summary>
        /// Bits of otmfsSelection, each tested on its own by the matching Is property.
        /// OTMFS_SELN_UNDERSCORE shares the value 0x2 with OTMFS_TYPE_CAN_EMBBED, but the two are
        /// applied to different fields.
        /// </summary>
        public const int OTMFS_SELN_ITALIC        = (0x1); // 00000001
        public const int OTMFS_SELN_UNDERSCORE    = (0x2); // 00000010
        public const int OTMFS_SELN_NEGATIVE      = (0x4); // 00000100
        public const int OTMFS_SELN_OUTLINE       = (0x8); // 00001000
        public const int OTMFS_SELN_STRIKEOUT     = (0x10);// 00010000
        public const int OTMFS_SELN_BOLD          = (0x20);// 00100000

        /// <summary>
        /// Read from the first four bytes of the block.
        /// </summary>
        public int otmSize;
        public TEXTMETRIC otmTextMetrics;
        public byte otmFiller;
        public PANOSE otmPanoseNumber;
        public int otmfsSelection;
        public int otmfsType;
        public int otmsCharSlopeRise;
        public int otmsCharSlopeRun;
        public int otmItalicAngle;
        public int otmEMSquare;
        public int otmAscent;
        public int otmDescent;
        public int otmLineGap;
        public int otmsCapEmHeight;
        public int otmsXHeight;
        public RECT otmrcFontBox;
        public int otmMacAscent;
        public int otmMacDescent;
        public int otmMacLineGap;
        public int otmusMinimumPPEM;
        public POINT otmptSubscriptSize;
        public POINT otmptSubscriptOffset;
        public POINT otmptSuperscriptSize;
        public POINT otmptSuperscriptOffset;
        public int otmsStrikeoutSize;
        public int otmsStrikeoutPosition;
        public int otmsUnderscorePosition;
        public int otmsUnderscoreSize;
        /// <summary>
        /// The four names are set by GetString from the offsets stored at +196, +200, +204 and
        /// +208, and decoded with Encoding.Default.
        /// </summary>
        public string otmpFamilyName;       // Font Family name:
        public string otmpFaceName;         // Font Face Name
        public string otmpStyleName;        // Style Name
        public string otmpFullName;         // Fulll name

        //--------------------------------------------------------------

        public bool IsLicensed   { get { return ((otmfsType & OTMFS_TYPE_CAN_EMBBED) == 0);}}
        public bool ReadOnly     { get { return ((otmfsType & OTMFS_TYPE_READONLY) == 0);}}

        /// <summary>
        /// Each selection flag is true only when its single bit is set in otmfsSelection. For
        /// example, a value of 0x21 makes IsItalic and IsBold true and the other four false.
        /// </summary>
        public bool IsItalic     { get { return ((otmfsSelection & OTMFS_SELN_ITALIC) == OTMFS_SELN_ITALIC);}}
        public bool IsUnderscored{ get { return ((otmfsSelection & OTMFS_SELN_UNDERSCORE) == OTMFS_SELN_UNDERSCORE);}}
        public bool IsNegative   { get { return ((otmfsSelection & OTMFS_SELN_NEGATIVE) == OTMFS_SELN_NEGATIVE);}}
        public bool IsOutlined   { get { return ((otmfsSelection & OTMFS_SELN_OUTLINE) == OTMFS_SELN_OUTLINE);}}
        public bool IsStrikeOut  { get { return ((otmfsSelection & OTMFS_SELN_STRIKEOUT) == OTMFS_SELN_STRIKEOUT);}}
        public bool IsBold       { get { return ((otmfsSelection & OTMFS_SELN_BOLD) == OTMFS_SELN_BOLD);}}

        /// <summary>
        /// Allocates every nested member first, so Clear and Initialize can call into them.
        /// </summary>
        public OUTLINETEXTMETRIC() {
            otmTextMetrics = new TEXTMETRIC();
            otmPanoseNumber = new PANOSE();
            otmrcFontBox = new RECT();
            otmptSubscriptSize = new POINT();
            otmptSubscriptOffset = new POINT();
            otmptSuperscriptSize = new POINT();
            otmptSuperscriptOffset = new POINT();
            Clear();
        }

        public OUTLINETEXTMETRIC(IntPtr lpOtm) : this(lpOtm, 0) {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the nested members exist before Initialize
        /// reads into them. offset is the byte position of the block within lpOtm.
        /// </summary>
        public OUTLINETEXTMETRIC(IntPtr lpOtm, int offset) : this()  {
            Initialize(lpOtm, offset);
        }

        //--------------------------------------------------------------

        public void Clear() {
            otmTextMetrics.Clear();
            otmPanoseNumber.Clear();
            otmrcFontBox.Clear();
            otmptSubscriptSize.Clear();
            otmptSubscriptOffset.Clear();
            otmptSuperscriptSize.Clear();
            otmptSuperscriptOffset.Clear();
        }

        /// <summary>
        /// All positions are relative to offset, the start of the block, and nested members read
        /// their own bytes from the position passed in. For example, the font box rectangle is read
        /// from offset+116, and the next field starts at offset+132. lpOtm must hold at least
        /// offset+212 readable bytes, plus the name strings those offsets point to.
        /// </summary>
        public void Initialize(IntPtr lpOtm, int offset) {
            otmSize =                  System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset);  
            otmTextMetrics.Initialize(lpOtm, offset+4);                                                  
            otmFiller =                System.Runtime.InteropServices.Marshal.ReadByte(lpOtm, offset+57);
            otmPanoseNumber.Initialize(lpOtm, offset+58);
            otmfsSelection =           System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+72);
            otmfsType =                System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+76);
            otmsCharSlopeRise =        System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+80);
            otmsCharSlopeRun =         System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+84);
            otmItalicAngle =           System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+88);
            otmEMSquare =              System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+92);
            otmAscent =                System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+96);
            otmDescent =               System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+100);
            otmLineGap =               System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+104);
            otmsCapEmHeight =          System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+108);
            otmsXHeight =              System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+112);
            otmrcFontBox.Initialize(lpOtm, offset+116); 
            otmMacAscent =             System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+132);
            otmMacDescent =            System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+136);
            otmMacLineGap =            System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+140);
            otmusMinimumPPEM =         System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+144);
            otmptSubscriptSize.Initialize(lpOtm, offset+148);
            otmptSubscriptOffset.Initialize(lpOtm, offset+156);
            otmptSuperscriptSize.Initialize(lpOtm, offset+164);
            otmptSuperscriptOffset.Initialize(lpOtm, offset+172);
            otmsStrikeoutSize =        System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+180);
            otmsStrikeoutPosition =    System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+184);
            otmsUnderscorePosition =   System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+188);
            otmsUnderscoreSize =       System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, offset+192);
            // Each name call gets both the block start and the slot address, because the slot
            // holds an offset from the block start, not from lpOtm.
            otmpFamilyName =           this.GetString(lpOtm, offset, offset+196);
            otmpFaceName =             this.GetString(lpOtm, offset, offset+200);
            otmpStyleName =            this.GetString(lpOtm, offset, offset+204);
            otmpFullName =             this.GetString(lpOtm, offset, offset+208);
        }

        /// <summary>
        /// Two instances are equal when their full names match; any other object falls back to the
        /// base reference comparison.
        /// </summary>
        public override bool Equals(object obj) {
            OUTLINETEXTMETRIC o = obj as OUTLINETEXTMETRIC;
            if (o == null) return base.Equals(obj);
            return this.otmpFullName.Equals(o.otmpFullName);
        }

        /// <summary>
        /// Hashes the same full name that Equals compares, using 0 for a missing name, so equal
        /// instances hash alike.
        /// </summary>
        public override int GetHashCode() {
            return otmpFullName == null ? 0 : otmpFullName.GetHashCode();
        }

        /// <summary>
        /// Reads the 32-bit offset stored at ofsc, then collects bytes from lpOtm at ofsb plus that
        /// offset until it reaches a zero byte, and decodes them with Encoding.Default. For
        /// example, with the block at offset 0 and 232 stored in the family-name slot, bytes are
        /// read from position 232 onward. A zero byte at the first position yields an empty string.
        /// </summary>
        private string GetString(IntPtr lpOtm, int ofsb, int ofsc) {
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            int offset = System.Runtime.InteropServices.Marshal.ReadInt32(lpOtm, ofsc);
            for (;;) {
                byte b = System.Runtime.InteropServices.Marshal.ReadByte(lpOtm, offset+ofsb);
                if (b == 0) break;
                al.Add(b);
                ++offset;
            }// for
            return System.Text.Encoding.Default.GetString((byte[])al.ToArray(typeof(byte)));
        }
    }
}
