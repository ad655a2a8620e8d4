using System;
using System.IO;

namespace DALDELIO.Tools {
  /// <summary>
  /// The classic CRC-16 (CRC-16/ARC): polynomial 8005 reflected (A001), initial value 0.
  /// </summary>
  public static class CRC16 {
    public static uint Checksum(string file) {
      uint crc = 0;
      byte[] buff = new byte[64 << 10];
      using (FileStream fs = DALDELIO.IO.FileLib.OpenBinaryFileForRead(file)) {
        int n;
        while ((n = fs.Read(buff, 0, buff.Length)) > 0) {
          for (int i = 0; i < n; i++) {
            crc ^= buff[i];
            for (int k = 0; k < 8; k++)
              crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
          }
        }
      }
      return crc;
    }
  }
}
