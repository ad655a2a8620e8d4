using System.IO;

namespace DALDELIO.IO
{
	public class TextWriterStream : Stream
	{
		private TextWriter MyWriter;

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
			for (int i = offset; count > 0 && i < buffer.Length; count--, i++) {
				MyWriter.Write((char)buffer[i]);
			}
		}
	}
}
