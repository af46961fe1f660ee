/*
 * Converts a certificate between an X.509 blob and a flat PKCS11 record. CreatePKCS11Object writes
 * a type byte, a flags byte, a zero length and then a sequence of fields, each with a two-byte
 * big-endian length prefix. The constructor walks the same layout back, reading fields by
 * position, so the field order in the two methods must stay matched.
 */
using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Class to manage RPC Client Certificate objects.
	/// </summary>
	internal class RPCObjectCertificate : RPCObject
	{
		/// <summary>
		/// Create a PKCS11 object from raw bytes.
		/// </summary>
		/// <param name="objectData">Raw object bytes</param>
		public RPCObjectCertificate(byte[] objectData)
		{
			m_ObjectType = RPCObjectType.Cert;
			long len = 0;
			using (MemoryStream fieldStream = new MemoryStream(objectData))
			{
				// Skips the type byte, the flags byte and the two-byte zero written after them,
				// landing on the label length.
				fieldStream.Seek(4, SeekOrigin.Begin);
				// Lengths are read big-endian: bytes 0x01 0x2C give 1*256 + 44 = 300.
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_Label = new byte[len];
				fieldStream.Read(m_Label, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				// Skips the subject name. The next fields are the object ID, then issuer and
				// serial (both skipped), then the certificate bytes, which are kept as
				// m_ObjectValue.
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectID = new byte[len];
				fieldStream.Read(m_ObjectID, 0, (int)len);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				fieldStream.Seek(len, SeekOrigin.Current);
				len = fieldStream.ReadByte() * 256 + fieldStream.ReadByte();
				m_ObjectValue = new byte[len];
				fieldStream.Read(m_ObjectValue, 0, (int)len);
			}
		}

		/// <summary>
		/// Create a PKCS11 object record from raw certificate data.
		/// </summary>
		/// <param name="objectID">Object identifier</param>
		/// <param name="objectData">Raw certificate data</param>
		/// <returns>An array of raw bytes</returns>
		public static byte[] CreatePKCS11Object(byte[] objectID, byte[] objectData)
		{
			byte[] result = null;
			using (MemoryStream pkcs11obj = new MemoryStream())
			{
				pkcs11obj.WriteByte((byte)PKCS11[RPCObjectType.Cert]);
				byte flags = 0x85;	// Flags
				pkcs11obj.WriteByte(flags);
				pkcs11obj.Write(GetBigEndianLen(0), 0, 2);
				var cert = new X509Certificate2(objectData);
				string certIssuer = cert.Issuer;
				string certSubject = cert.Subject;
                string label = string.Format(CertObjLabel, certSubject, certIssuer);

				// The label ends with a NUL, which is counted in its length prefix.
				byte[] objLabel = Encoding.Default.GetBytes(label + '\0');
				// GetBigEndianLen swaps the two bytes, so on a little-endian host a 300-byte label
				// is prefixed 0x01 0x2C. Lengths above 65535 make Convert.ToUInt16 throw.
				pkcs11obj.Write(GetBigEndianLen(objLabel.Length), 0, 2);
				pkcs11obj.Write(objLabel, 0, objLabel.Length);
				byte[] certSubjectBytes = cert.SubjectName.RawData;
				pkcs11obj.Write(GetBigEndianLen(certSubjectBytes.Length), 0, 2);
				pkcs11obj.Write(certSubjectBytes, 0, certSubjectBytes.Length);
				pkcs11obj.Write(GetBigEndianLen(objectID.Length), 0, 2);
				pkcs11obj.Write(objectID, 0, objectID.Length);
				byte[] certIssuerBytes = cert.IssuerName.RawData;
				pkcs11obj.Write(GetBigEndianLen(certIssuerBytes.Length), 0, 2);
				pkcs11obj.Write(certIssuerBytes, 0, certIssuerBytes.Length);
				byte[] certSerialNum = cert.GetSerialNumber();
				pkcs11obj.Write(GetBigEndianLen(certSerialNum.Length), 0, 2);
				pkcs11obj.Write(certSerialNum, 0, certSerialNum.Length);
				pkcs11obj.Write(GetBigEndianLen(objectData.Length), 0, 2);
				pkcs11obj.Write(objectData, 0, objectData.Length);
				// Four fixed trailer bytes follow the certificate; the constructor stops before
				// them and never reads them.
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(1);
				pkcs11obj.WriteByte(6);
				pkcs11obj.WriteByte(0);
			    result = pkcs11obj.ToArray();
			}
		    return result;
		}
	}
}
