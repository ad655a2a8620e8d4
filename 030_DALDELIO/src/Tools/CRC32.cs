using System;
using System.IO;

namespace DALDELIO.Tools {
  /// <summary>
  /// The CRC-32 of the POSIX cksum command: polynomial 04C11DB7, most significant bit first, the
  /// length of the data fed in after it, least significant byte first, and the result inverted.
  /// </summary>
  public static class CRC32 {
    private static readonly uint[] m_table = MakeTable();

    private static uint[] MakeTable() {
      uint[] table = new uint[256];
      for (uint i = 0; i < 256; i++) {
        uint c = i << 24;
        for (int k = 0; k < 8; k++)
          c = (c & 0x80000000) != 0 ? (c << 1) ^ 0x04C11DB7 : c << 1;
        table[i] = c;
      }
      return table;
    }

    private static uint Update(uint crc, byte b) {
      return (crc << 8) ^ m_table[(crc >> 24) ^ b];
    }

    public static uint Checksum(string file) {
      uint crc = 0;
      long len = 0;
      byte[] buff = new byte[64 << 10];
      using (FileStream fs = DALDELIO.IO.FileLib.OpenBinaryFileForRead(file)) {
        int n;
        while ((n = fs.Read(buff, 0, buff.Length)) > 0) {
          for (int i = 0; i < n; i++) crc = Update(crc, buff[i]);
          len += n;
        }
      }
      for (; len != 0; len >>= 8) crc = Update(crc, (byte)len);
      return ~crc;
    }
  }
}
