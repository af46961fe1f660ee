using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System;

namespace Com.DocuSign.DSA.RPC
{
	/// <summary>
	/// Factory for creating RPC Objects
	/// </summary>
	internal class RPCObjectFactory
	{
		/// <summary>
		/// Generate an object from raw data.
		/// </summary>
		/// <param name="objectData">Raw Object data bytes</param>
		/// <returns>Object of a Type derived from RPCObject.</returns>
		/// <remarks>
		/// Returned object identity is based on the first byte of the object data.
		/// </remarks>
		/// <exception cref="RpcDSAException">Throws when the contained object type is unsupported.</exception>
		public static RPCObject Create(byte[] objectData)
		{
			RPCObject result = null;
			// The type comes from the first byte only. A byte not in the RPC table throws
			// KeyNotFoundException, not RpcDSAException, and an empty array throws
			// IndexOutOfRangeException.
			RPCObjectType objType = RPCObject.RPC[(int)objectData[0]];
			switch (objType)
			{
				case RPCObjectType.Cert:
					result = new RPCObjectCertificate(objectData);
					break;
				case RPCObjectType.Public:
					result = new RPCObjectPublic(objectData);
					break;
				case RPCObjectType.Private:
					result = new RPCObjectPrivate(objectData);
					break;
				case RPCObjectType.Data:
					result = new RPCObjectData(objectData);
					break;
				// Reached only for type byte 4 (None); other unknown bytes fail in the lookup
				// above.
				default:
					throw new RpcDSAException(
						 string.Format("RPCObjectFactory::Create: unsupported object type-{0}", objType.ToString())
						, DSAException.ExceptionErrorCode.UnsupportedRpcObjectType,0);
			}
			StdLog.SL.Write(LogEventType.Detail, string.Format("RPCObjectFactory::Create: create object of type-{0}", result.m_ObjectType.ToString()));
			return result;
		}

	}
}
