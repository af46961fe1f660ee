/*
 * Builds, and partly parses, the PKCS11 record for an RSA public key. CreatePKCS11Object writes a
 * fixed 24-byte header, then length-prefixed label, object ID, empty parent ID, key data and
 * exponent, then a fixed trailer. The constructor reads back only the label and object ID, leaving
 * m_ObjectValue null.
 */
using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System.IO;
using System.Text;

namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Class to manage RPC Client Public Key Data objects.
	/// </summary>
	internal class RPCObjectPublic : RPCObject
	{

		/// <summary>
		/// Create a PKCS11 object from raw bytes.
		/// </summary>
		/// <param name="objectData">Raw object bytes</param>
		public RPCObjectPublic(byte[] objectData)
		{
			m_ObjectType = RPCObjectType.Public;
			long len = 0;
			using (MemoryStream fieldStream = new MemoryStream(objectData))
			{
				// 24 = type 1 + flags 1 + key type 2 + key usage 4 + two zeroed 8-byte dates.
				fieldStream.Seek(24, SeekOrigin.Begin);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_Label = new byte[len];
				fieldStream.Read(m_Label, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectID = new byte[len];
				fieldStream.Read(m_ObjectID, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				// Skips the parent ID; the key data, exponent and trailer are not read.
				fieldStream.Seek(len, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Create a PKCS11 object record from raw public key data.
		/// </summary>
		/// <param name="objectID">Object identifier</param>
		/// <param name="objectData">Raw public key data</param>
		/// <returns>An array of raw bytes</returns>
		public static byte[] CreatePKCS11Object(byte[] objectID, byte[] objectData)
		{
 			byte[] result = null;
			using (MemoryStream pkcs11obj = new MemoryStream())
			{
				pkcs11obj.WriteByte((byte)PKCS11[RPCObjectType.Public]);
				byte flags = 0x85;	// Flags
				pkcs11obj.WriteByte(flags);
				pkcs11obj.Write(GetBigEndianLen(RSAKeyType), 0, 2);
				// Key usage is written as the four host-order bytes from BitConverter, not
				// byte-swapped like the length prefixes.
				byte[] keyUsage = System.BitConverter.GetBytes(PublicKeyUsage);
				pkcs11obj.Write(keyUsage, 0, KeyUsageLen);
				byte[] dates = new byte[StartDateLen + EndDateLen];
				pkcs11obj.Write(dates, 0, dates.Length);
				byte[] objLabel = Encoding.Default.GetBytes(PublicObjLabel + '\0');
				pkcs11obj.Write(GetBigEndianLen(objLabel.Length), 0, 2);
				pkcs11obj.Write(objLabel, 0, objLabel.Length);
				pkcs11obj.Write(GetBigEndianLen(objectID.Length), 0, 2);
				pkcs11obj.Write(objectID, 0, objectID.Length);
				byte[] parentID = new byte[0];
				pkcs11obj.Write(GetBigEndianLen(parentID.Length), 0, 2);
				pkcs11obj.Write(parentID, 0, parentID.Length);
				pkcs11obj.Write(GetBigEndianLen(objectData.Length), 0, 2);
				pkcs11obj.Write(objectData, 0, objectData.Length);
				byte[] exp = System.BitConverter.GetBytes(RSAExponent);
				pkcs11obj.Write(GetBigEndianLen(RSAExponentLen), 0, 2);
				// Only the low three bytes of 65537 are written; on a little-endian host they are
				// 01 00 01, matching RSAExponentLen.
				pkcs11obj.Write(exp, 0, 3);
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
