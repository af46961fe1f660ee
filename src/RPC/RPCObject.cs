using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System;

namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Base class for managing RPC Client objects.
	/// </summary>
	internal abstract class RPCObject
	{
        /// <summary>
		/// Compares two RPCObjects. Used to sort collections.
		/// </summary>
        public class RPCObjectComparer : IComparer<RPCObject>
        {
            /// <summary>
            /// Compares two RPCObjects. Used to sort collections.
            /// </summary>
            /// <param name="o1">An RPCObject</param>
            /// <param name="o2">Another RPCObject</param>
            /// <returns>
            /// an integer less than 0 indicates o1 is less than o2;
            /// an integer greater than 0, o1 > o2;
            /// 0, the objects are equal. 
            /// </returns>
            public int Compare(RPCObject o1, RPCObject o2)
            {
                // Ascending by creation sequence, so sorted collections keep creation order. A
                // null element throws.
                return o1.ID.CompareTo(o2.ID);
            }
        }

		/// <summary>
		/// A sequenced, temporary unique identifier applied to each RPCObject created.
		/// This facilitates sorting RPCObjects in the order they are created for the RPC dialog.
		/// </summary>
		public uint ID;
		
		/// <summary>
		///  PKCS11 object identifier.
		///  Hex digit string   
		/// </summary>
		public byte[] m_ObjectID = null;

        /// <summary>
        /// StoreID of the repository the object is persisted in.
        /// </summary>
        public StoreID m_StoreID;

		/// <summary>
		///  PKCS11 binary object value
		///  Object value is the PKCS11 object record. The record type depends on the object type (certificate, private or public key)
		/// </summary>
		public byte[] m_ObjectValue = null;

		/// <summary>
		/// Object type.
		/// </summary>
		public RPCObjectType m_ObjectType = RPCObjectType.None;

        /// <summary>
        /// Token identifier
        /// </summary>
        public byte[] m_TechID = null;

        /// <summary>
        /// User identificaton
        /// </summary>
        public byte[] m_UserTechID = null;

		/// <summary>
		/// Object name (PKCS11 object label).
		/// </summary>
		protected byte[] m_Label = null;

		#region Tables
		/// <summary>
		/// Xlate to MoBile
		/// </summary>
		public static readonly Dictionary<RPCObjectType, MobObjectType> Mob = new Dictionary<RPCObjectType, MobObjectType>()
		{
			{RPCObjectType.None, MobObjectType.None},
			{RPCObjectType.Cert, MobObjectType.Cert},
			{RPCObjectType.Public,  MobObjectType.Public},
			{RPCObjectType.Private, MobObjectType.Private},
			{RPCObjectType.Data, MobObjectType.Data},
		};

		/// <summary>
		/// Xlate to PKCS11
		/// </summary>
		public static readonly Dictionary<RPCObjectType, int> PKCS11 = new Dictionary<RPCObjectType, int>()
		{
			{RPCObjectType.None, 4},
			{RPCObjectType.Cert, 1},
			{RPCObjectType.Public, 2},
			{RPCObjectType.Private, 3},
			{RPCObjectType.Data, 0},
		};

		/// <summary>
		/// Xlate from PKCS11
		/// </summary>
		public static readonly Dictionary<int, RPCObjectType>RPC = new Dictionary<int, RPCObjectType>()
		{
			{4, RPCObjectType.None},
			{1, RPCObjectType.Cert},
			{2, RPCObjectType.Public},
			{3, RPCObjectType.Private},
			{0, RPCObjectType.Data},
		};
		#endregion Tables

		/// <summary>
		/// Format string for building PKCS11 certificate label.
		/// </summary>
		protected static readonly string CertObjLabel = "AR Direct Certificate for {0}, by - {1}";
		/// <summary>
		/// PKCS11 public key label.
		/// </summary>
		protected static readonly string PublicObjLabel = "AR PKCS 11 CSP CoSign public key Direct";
		/// <summary>
		/// PKCS11 private key label.
		/// </summary>
		protected static readonly string PrivateObjLabel = "AR PKCS 11 CSP CoSign private key Direct";
		/// <summary>
		/// PKCS11 data object label.
		/// </summary>
		protected static readonly string DataObjLabel = "AR PKCS 11 CSP CoSign Graphical Signature";
		
		/// <summary>
		/// RSA Key Exponent (for certificate public key) number value.
		/// </summary>
		protected static readonly int RSAExponent = 65537;
		/// <summary>
		/// Length of exponent value.
		/// </summary>
		protected static readonly int RSAExponentLen = 3;
		/// <summary>
		/// Representation of RSA key type.
		/// </summary>
		protected static readonly int RSAKeyType = 0x00;
		/// <summary>
		/// Length of key usage value.
		/// </summary>
		protected static readonly int KeyUsageLen = 4;
		/// <summary>
		/// Mark this key as public.
		/// </summary>
		protected static readonly int PublicKeyUsage = 0x2948;
		/// <summary>
		/// Mark this key as private.
		/// </summary>
		protected static readonly int PrivateKeyUsage = 0x1697;
		/// <summary>
		/// Length of the date the key was created, YYYYMMDD
		/// </summary>
		protected static readonly int StartDateLen = 8;
		/// <summary>
		/// Length of the date the key expires, YYYYMMDD
		/// </summary>
		protected static readonly int EndDateLen = 8;
		/// <summary>
		/// Key pair generation mechanism.
		/// CKG_NO_GENERATION
		/// </summary>
		protected static readonly int KeyPairGenMechanism = 0x00;

		/// <summary>
		/// Creates an empty object.
		/// </summary>
		protected RPCObject()
		{
		}

		/// <summary>
		/// Length is in network (big endian) byte order.
		/// </summary>
		/// <param name="length"> Size in bytes of the field in host byte order</param>
		/// <returns>
		/// An array of 2 bytes pre-sized for the field in network byte order
		/// </returns>
		protected static byte[] GetBigEndianLen(Int32 length)
		{
			// Convert.ToUInt16 throws OverflowException for lengths outside 0..65535, so no field
			// may exceed 65535 bytes.
			UInt16 len16 = System.Convert.ToUInt16(length);
			// Swaps the two bytes before BitConverter writes them in host order. On a
			// little-endian host this gives big-endian output: 300 (0x012C) becomes 0x2C01, which
			// is written as bytes 01 2C. A big-endian host would get the reversed order.
			UInt16 saneLen = (UInt16)((len16 << 8) | (len16 >> 8));
			byte[] result = BitConverter.GetBytes(saneLen);
			return result;
		}
	}
}
