/*
 * Rectangle of four 16-bit edges, built either from values or from unmanaged memory, where each
 * edge takes two bytes in Left, Top, Right, Bottom order.
 */
namespace DALDELIO.Win32 {
    using System;
    using System.Runtime.InteropServices;

    public struct SRECT {
        public short Left;
        public short Top;
        public short Right;
        public short Bottom;

        public SRECT(short left, short top, short right, short bottom) {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public SRECT(IntPtr lptr) : this(lptr, 0) {
        }

        /// <summary>
        /// Zeroes every field before Initialize overwrites them from memory.
        /// </summary>
        public SRECT(IntPtr lptr, int offset) : this(0,0,0,0) {
            Initialize(lptr, offset);
        }

        public void Clear() {
            Left = 0;
            Top = 0;
            Right = 0;
            Bottom = 0;
        }

        /// <summary>
        /// Reads four consecutive shorts. For example, offset 10 takes Left from bytes 10–11 and
        /// Bottom from bytes 16–17.
        /// </summary>
        public void Initialize(IntPtr lptr, int offset) {
            Left = Marshal.ReadInt16(lptr, offset);
            Top = Marshal.ReadInt16(lptr, offset+2);
            Right = Marshal.ReadInt16(lptr, offset+4);
            Bottom = Marshal.ReadInt16(lptr, offset+6);
        }
    }
}
