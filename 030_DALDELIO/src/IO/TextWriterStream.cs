/*
 * Write-only stream that decodes UTF-8 bytes and forwards the characters to a TextWriter; reading
 * and seeking do nothing and report zero.
 */
using System.IO;
using System.Text;

namespace DALDELIO.IO
{
	public class TextWriterStream : Stream
	{
		private TextWriter MyWriter;
		/// <summary>
		/// The decoder keeps state between Write calls, so a multi-byte character split across two
		/// buffers is still decoded whole.
		/// </summary>
		private Decoder MyDecoder = Encoding.UTF8.GetDecoder();

		public TextWriterStream(TextWriter writer)
		{
			MyWriter = writer;
		}

		//
		//	Stream inherited members
		//

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return 0; } }
		public override long Position { get { return 0; } set { } }

		public override long Seek(long offset, SeekOrigin origin)
		{
			return 0;
		}

		public override void SetLength(long value)
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return 0;
		}

		public override void Flush()
		{
			MyWriter.Flush();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			// The count is clamped to the bytes left after offset: buffer length 10, offset 8 and
			// count 5 give 2.
			if (count > buffer.Length - offset) count = buffer.Length - offset;
			if (count <= 0) return;
			char[] chars = new char[Encoding.UTF8.GetMaxCharCount(count)];
			int n = MyDecoder.GetChars(buffer, offset, count, chars, 0);
			MyWriter.Write(chars, 0, n);
		}
	}
}
