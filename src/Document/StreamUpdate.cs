using System;
using System.IO;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The output of a stamper in append mode, which writes the original document and then the
    /// increment. Only the bytes past the original's length are kept; GetAdditionalBytes hands
    /// them to PdfDocument.WriteIncrement, which appends them to the real stream.
    /// </summary>
    internal class StreamUpdate : Stream
    {
        private readonly long m_OriginalLength;
        private long m_Position;
        private readonly MemoryStream m_Additional = new MemoryStream();

        public StreamUpdate(Stream original)
        {
            m_OriginalLength = original.Length;
        }

        public byte[] GetAdditionalBytes()
        {
            return m_Additional.ToArray();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Example: original length 1000, position 990, 30 bytes written: the first 10 belong
            // to the original and are dropped, the other 20 are kept.
            long skip = Math.Max(0, Math.Min(count, m_OriginalLength - m_Position));
            m_Additional.Write(buffer, offset + (int)skip, count - (int)skip);
            m_Position += count;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return m_Position; } }

        public override long Position
        {
            get { return m_Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
