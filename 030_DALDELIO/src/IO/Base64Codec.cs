using System;
using System.IO;

namespace DALDELIO.IO {
  /// <summary>
  /// Encodes files into Base64 text, in lines of 76 characters, and decodes such text back.
  /// </summary>
  public class Base64Codec {
    public static readonly Base64Codec Instance = new Base64Codec();

    public void Encode(string inFile, string outFile) {
      using (StreamWriter writer = new StreamWriter(outFile)) Encode(inFile, writer);
    }

    public void Encode(string inFile, TextWriter writer) {
      // 57 bytes give one line of 76 characters.
      byte[] buff = new byte[57];
      using (FileStream fs = FileLib.OpenBinaryFileForRead(inFile)) {
        int n;
        while ((n = fs.Read(buff, 0, buff.Length)) > 0)
          writer.WriteLine(Convert.ToBase64String(buff, 0, n));
      }
    }

    public void Decode(string inFile, string outFile) {
      File.WriteAllBytes(outFile, Decode(inFile));
    }

    /// <summary>
    /// Writes the decoded bytes unchanged to standard output, after what the writer holds.
    /// </summary>
    public void Decode(string inFile, TextWriter writer) {
      writer.Flush();
      byte[] bytes = Decode(inFile);
      using (Stream stdout = Console.OpenStandardOutput()) stdout.Write(bytes, 0, bytes.Length);
    }

    private byte[] Decode(string inFile) {
      return Convert.FromBase64String(File.ReadAllText(inFile));
    }
  }
}
