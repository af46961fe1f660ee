using System;
using System.Security.Cryptography;
using System.IO;

namespace Com.DocuSign.DSA.Crypt
{
	/// <summary>
	/// Utility class for digest operations.
	/// Use it to compute hashes on streams using a given algorithm. 
	/// </summary>
	public class HashTool
	{
        /// <summary>
        /// Running digest state. Update feeds it and End finalizes it.
        /// </summary>
        private HashAlgorithm m_Digest;
		private byte[] m_Buffer;

        SHA256Managed sha256 = new SHA256Managed();

        /// <summary>
        /// Default constructor with default hash algoritm
        /// </summary>
        public HashTool()
        {
            // Streams are read in 102400-byte chunks so large inputs are never loaded whole.
            this.m_Buffer = new byte[102400];
            this.m_Digest = new SHA256Managed();
        }

		/// <summary>
		/// Create a hash tool object for the given hashing type.
		/// </summary>
		/// <param name="type"></param>

		public HashTool(HashType type)
		{
            this.m_Buffer = new byte[102400];
			// Any HashType not listed here throws, so new enum values need a case.
			switch (type)
			{
			case HashType.SHA256:
                this.m_Digest = new SHA256Managed();
				break;
			
			case HashType.SHA384:
                this.m_Digest = new SHA384Managed();
				break;

			case HashType.SHA512:
                this.m_Digest = new SHA512Managed();
				break;

            case HashType.SHA1:
                this.m_Digest = new SHA1Managed();
                break;

			default:
				throw new Exception("Internal error. Unknown hash type");
			}
		}

		/// <summary>
		/// Compute a hash on a concatenation of streams
		/// </summary>
		/// <param name="type">Type of hash to use</param>
		/// <param name="streams">array of streams, all the content is assumed to be in the current position</param>
		/// <returns>hash byte array or null if error</returns>
		public byte[] Hash(HashType type, Stream[] streams)
		{
			// Hashing is done on a fresh instance, so this object's digest state is left
			// untouched.
			HashTool ht = new HashTool(type);

            foreach (Stream s in streams)
			{
                    // Hashes from each stream's current position to its end, in array order. The
                    // int casts limit each stream to about 2 GB.
                    ht.Update(s, (int)s.Position, (int)(s.Length - s.Position));
			}
            return ht.End();
		}

		public byte[] Hash(HashType type, Stream stream)
		{
            return Hash(type, new Stream[] { stream });
		}

		public byte[] Hash(HashType type, byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data))
			{
                return Hash(type, ms);
			}
		}

		public void Reset()
		{
            this.m_Digest.Initialize();
		}

        public void Update(Stream s, int start, int length)
        {
            int len = length;
            // start is an absolute offset from the beginning, so the stream must be seekable.
            s.Seek(start, SeekOrigin.Begin);

            while (len > 0)
            {
                int num = s.Read(this.m_Buffer, 0, Math.Min(this.m_Buffer.Length, len));
                // A read returning 0 means the stream ended before length bytes. The digest then
                // covers only what was read.
                if (num <= 0)
                {
                    break;
                }

                len -= num;

                // TransformBlock with the same output buffer just copies the input onto itself.
                // Only the digest state matters.
                this.m_Digest.TransformBlock(this.m_Buffer, 0, num, this.m_Buffer, 0);
            }
        }

        public byte[] End()
        {
           // The empty final block completes the digest so that Hash becomes readable.
           this.m_Digest.TransformFinalBlock(new byte[] { }, 0, 0);
           return this.m_Digest.Hash;

        }

		public int HashSize
		{
            get { return this.m_Digest.HashSize; }
		}
	}

} // end namespace Com.DocuSign.DSA.Crypt
