using System;
using System.Text;

namespace DALDELIO.IO {
	/// <summary>
	/// Reads unsigned numbers and C strings at given offsets of a byte buffer,
	/// in a chosen byte order (Intel unless set).
	/// </summary>
	public class ByteBufferReader {
		private byte[] m_data;
		private ByteOrder m_order = ByteOrder.Intel;

		public ByteOrder ByteOrder {
			get { return m_order; }
			set { m_order = value; }
		}

		public ByteBufferReader(byte[] data) {
			m_data = data;
		}

		public byte Get(int offset) {
			return m_data[offset];
		}

		public int Get16(int offset) {
			if (m_order == ByteOrder.Intel)
				return m_data[offset] | (m_data[offset + 1] << 8);
			return (m_data[offset] << 8) | m_data[offset + 1];
		}

		public long Get32(int offset) {
			// The high half is the second pair of bytes in Intel order, the first in Motorola order.
			int hi = m_order == ByteOrder.Intel ? 2 : 0;
			return ((long)Get16(offset + hi) << 16) | (long)Get16(offset + 2 - hi);
		}

		/// <summary>
		/// Reads at most len bytes as ASCII, stopping at the first NUL.
		/// </summary>
		public string GetSz(int offset, int len) {
			int end = offset;
			while (end < offset + len && end < m_data.Length && m_data[end] != 0)
				end++;
			return Encoding.ASCII.GetString(m_data, offset, end - offset);
		}
	}
}
