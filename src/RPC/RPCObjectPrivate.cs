using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System.IO;
using System.Text;
using System;
namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Class to manage RPC Client Private Key Data objects.
	/// </summary>
	internal class RPCObjectPrivate : RPCObject
	{
		/// <summary>
		/// KeyFile identifier PKCS11 extension - unused in CoSign
		/// </summary>
		public UInt32 m_KeyFileID = 0;
		/// <summary>
		/// The key size.
		/// </summary>
		public Int32 m_KeySize = 0;

		/// <summary>
		/// Create a PKCS11 object from raw bytes.
		/// </summary>
		/// <param name="objectData">Raw object bytes</param>
		public RPCObjectPrivate(byte[] objectData)
		{
			// Same 24-byte header as the public key record. The fields after the ID are parent ID,
			// exponent, key value, key file ID and key size.
			m_ObjectType = RPCObjectType.Private;
			long len = 0;
			using (MemoryStream fieldStream = new MemoryStream(objectData))
			{
				fieldStream.Seek(24, SeekOrigin.Begin);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_Label = new byte[len];
				fieldStream.Read(m_Label, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectID = new byte[len];
				fieldStream.Read(m_ObjectID, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				// This length is the private key blob's byte count, not the keySize argument
				// written later. m_KeySize therefore holds the blob length in bytes.
				m_KeySize = (int)len;
				// Skips the key blob, so m_ObjectValue is never set for private keys.
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				// The stored keyFileID is written as if it were a length prefix, so this reads its
				// value directly.
				m_KeyFileID = (uint)len;
			}
		}

		/// <summary>
		/// Create a PKCS11 object record from raw private key data.
		/// </summary>
		/// <param name="objectID">Object identifier</param>
		/// <param name="objectData">Raw private key data</param>
		/// <param name="keyFileID">unused in CoSign</param>
		/// <param name="keySize">The key size in bits</param>
		/// <returns>An array of raw bytes</returns>
		public static byte[] CreatePKCS11Object(byte[] objectID, byte[] objectData, UInt32 keyFileID, Int32 keySize)
		{
			byte[] result = null;
			using (MemoryStream pkcs11obj = new MemoryStream())
			{
				pkcs11obj.WriteByte((byte)PKCS11[RPCObjectType.Private]);
				byte flags = 0x87;	// Flags
				pkcs11obj.WriteByte(flags);
				pkcs11obj.Write(GetBigEndianLen(RSAKeyType), 0, 2);
				byte[] keyUsage = System.BitConverter.GetBytes(PrivateKeyUsage);
				pkcs11obj.Write(keyUsage, 0, KeyUsageLen);
				byte[] dates = new byte[StartDateLen + EndDateLen];
				pkcs11obj.Write(dates, 0, dates.Length);
				byte[] objLabel = Encoding.Default.GetBytes(PrivateObjLabel + '\0');
				pkcs11obj.Write(GetBigEndianLen(objLabel.Length), 0, 2);
				pkcs11obj.Write(objLabel, 0, objLabel.Length);
				pkcs11obj.Write(GetBigEndianLen(objectID.Length), 0, 2);
				pkcs11obj.Write(objectID, 0, objectID.Length);
				byte[] parentID = new byte[0];
				pkcs11obj.Write(GetBigEndianLen(parentID.Length), 0, 2);
				pkcs11obj.Write(parentID, 0, parentID.Length);
				byte[] exp = System.BitConverter.GetBytes(RSAExponent);
				pkcs11obj.Write(GetBigEndianLen(RSAExponentLen), 0, 2);
				pkcs11obj.Write(exp, 0, 3);
				pkcs11obj.Write(GetBigEndianLen(objectData.Length), 0, 2);
				pkcs11obj.Write(objectData, 0, objectData.Length);
				// GetBigEndianLen limits keyFileID and keySize to 0..65535; larger values throw. A
				// keyFileID above Int32.MaxValue already becomes negative in the cast.
				pkcs11obj.Write(GetBigEndianLen((int)keyFileID), 0, 2);
				pkcs11obj.Write(GetBigEndianLen(keySize), 0, 2);
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(8);
				pkcs11obj.Write(GetBigEndianLen(1), 0, 2);
				pkcs11obj.WriteByte((byte)KeyPairGenMechanism);
				result = pkcs11obj.ToArray();
			}
			return result;
		}
	}
}
