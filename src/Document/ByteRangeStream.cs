using System;
using System.Collections.Generic;
using System.IO;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The bytes a PDF signature covers: the (offset, length) pairs of its ByteRange, read one
    /// after the other from the document's stream as one stream. A Read is filled as far as the
    /// ranges go, so one Read of Length bytes gets them all.
    /// </summary>
    internal class ByteRangeStream : Stream
    {
        private readonly Stream m_Stream;
        private readonly List<int> m_ByteRange;
        private readonly long m_Length;
        private long m_Position;

        public ByteRangeStream(Stream stream, List<int> byteRange)
        {
            m_Stream = stream;
            m_ByteRange = byteRange;
            for (int i = 1; i < byteRange.Count; i += 2)
                m_Length += byteRange[i];
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int total = 0;
            // Example: ranges [0 100 300 50], position 90, 20 wanted: 10 bytes from offset 90,
            // then 10 from offset 300.
            long rangeStart = 0;
            for (int i = 0; i + 1 < m_ByteRange.Count && total < count; i += 2)
            {
                long rangeLength = m_ByteRange[i + 1];
                long inRange = m_Position - rangeStart;
                if (inRange < rangeLength)
                {
                    int wanted = (int)Math.Min(rangeLength - inRange, count - total);
                    m_Stream.Seek(m_ByteRange[i] + inRange, SeekOrigin.Begin);
                    int read = 0;
                    while (read < wanted)
                    {
                        int n = m_Stream.Read(buffer, offset + total + read, wanted - read);
                        if (n <= 0)
                            break;
                        read += n;
                    }
                    total += read;
                    m_Position += read;
                    if (read < wanted)
                        break;
                }
                rangeStart += rangeLength;
            }
            return total;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { return m_Length; } }

        public override long Position
        {
            get { return m_Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
