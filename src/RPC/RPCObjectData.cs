using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System.IO;
using System.Text;

namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Class to manage RPC Client Data objects (such as tGIS).
	/// </summary>
	internal class RPCObjectData : RPCObject
	{
		/// <summary>
		/// Create a PKCS11 object from raw bytes.
		/// </summary>
		/// <param name="objectData">Raw object bytes</param>
		public RPCObjectData(byte[] objectData)
		{
            // Layout: type and flags, then label, a 1-byte field, value, 3 fixed bytes and ID.
            // This follows the order CreatePKCS11Object writes them, which differs from the other
            // record types.
            m_ObjectType = RPCObjectType.Data;
			long len = 0;
			using (MemoryStream fieldStream = new MemoryStream(objectData))
			{
				fieldStream.Seek(2, SeekOrigin.Begin);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_Label = new byte[len];
				fieldStream.Read(m_Label, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectValue = new byte[len];
				fieldStream.Read(m_ObjectValue, 0, (int)len);
				// Skips the fixed 1,1,4 bytes written before the ID.
				fieldStream.Seek(3, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectID = new byte[len];
				fieldStream.Read(m_ObjectID, 0, (int)len);
			}
		}

		/// <summary>
		/// Create a PKCS11 object record from raw data.
		/// </summary>
		/// <param name="objectID">Object identifier</param>
		/// <param name="objectData">Raw data</param>
		/// <returns>An array of raw bytes</returns>
		public static byte[] CreatePKCS11Object(byte[] objectID, byte[] objectData)
		{
			byte[] result = null;
			using (MemoryStream pkcs11obj = new MemoryStream())
			{
				pkcs11obj.WriteByte((byte)PKCS11[RPCObjectType.Data]);
				byte flags = 0x87;	// Flags
				pkcs11obj.WriteByte(flags);
				byte[] objLabel = Encoding.Default.GetBytes(DataObjLabel + '\0');
				pkcs11obj.Write(GetBigEndianLen(objLabel.Length), 0, 2);
				pkcs11obj.Write(objLabel, 0, objLabel.Length);
				// One-byte field of value 0x44. The parser skips it by its length prefix.
				pkcs11obj.Write(GetBigEndianLen(1), 0, 2);
				pkcs11obj.WriteByte(0x44);
				pkcs11obj.Write(GetBigEndianLen(objectData.Length), 0, 2);
				pkcs11obj.Write(objectData, 0, objectData.Length);
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(4);
				pkcs11obj.Write(GetBigEndianLen(objectID.Length), 0, 2);
				pkcs11obj.Write(objectID, 0, objectID.Length);
				result = pkcs11obj.ToArray();
			}
			return result;
		}
	}
}
