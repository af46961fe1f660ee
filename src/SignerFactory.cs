using static Com.DocuSign.DSA.DSAEnum;
using Com.DocuSign.DSA.REST;
using Com.DocuSign.DSA.RPC;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// SignerFactory
    /// Signer Helper class used to create a signed based on the passed im
    /// </summary>
    public class SignerFactory
    {
        /// <summary>
        /// create a signer based on the passed implementation
        /// </summary>
        /// <param name="signImpType">implementation type that inits a signer to wrap calls to kazmon and library</param>
        /// <returns>signer</returns>
        public static Signer Create(SignImplementationType signImpType, string connectionString)
        {
            LOG.LogLine(ErrLogLevel.LOG_MSG, string.Format("SignerFactory::Create: create connection object of type {0}",signImpType));
            // create the corresponding connection object
            ConnectionBase connection = SignerFactory.CreateConnection(signImpType,connectionString);
            // init signer
            return new DSASigner(connection);
        }

        internal static ConnectionBase CreateConnection(SignImplementationType signImpType, string connectionString) {
            LOG.LogLine(ErrLogLevel.LOG_DETAIL, string.Format("SignerFactory::CreateConnection: create connection object of type {0}", signImpType));
            // The connection string is passed to the connection as is; its format depends on the
            // chosen type.
            if (signImpType == SignImplementationType.NATIVE) {
                return new LLClientConnection(connectionString);
            } else if (signImpType == SignImplementationType.REST) {
                return new RestConnection(connectionString);
            } else if (signImpType == SignImplementationType.RPC) {
                return new RpcConnection(connectionString);
            }
            // unknown
            throw new DSAException(string.Format("SignerFactory::Create: unsupported sign implementation type-{0}",signImpType), DSAException.ExceptionErrorCode.UnsupportedSignerType);
        }
    }
}
