/*
 * Builds a user administration object. It picks the native, REST or RPC connection class from the
 * implementation type, passes it the connection string, and wraps it in a DSAUserAdmin.
 */
using System;

namespace Com.DocuSign.DSA.UM
{
    using static DSAEnum;

    public class UserAdminFactory
    {
        public static UserAdmin Create(SignImplementationType UMImpType, string connectionString)
        {
            // Logged before the switch, so unsupported types also leave a trace in the log.
            LOG.LogLine(ErrLogLevel.LOG_MSG, String.Format("UserAdminFactory::Create: create um connection object of type {0}", UMImpType));
            ConnectionUMBase connectionObj = null;
            switch (UMImpType)
            {
                case SignImplementationType.NATIVE:
                    connectionObj = new SAPIUMConnection(connectionString);
                    break;
                case SignImplementationType.REST:
                    connectionObj = new RESTUMConnection(connectionString);
                    break;
                case SignImplementationType.RPC:
                    connectionObj = new RpcUMConnection(connectionString);
                    break;
                default:
                    // Any other value, including an integer cast to the enum, throws here and
                    // nothing is built.
                    throw new DSAException(String.Format("UserAdminFactory::Create: unsupported um admin implementation type-{0}", UMImpType), DSAException.ExceptionErrorCode.UnsupportedUmAdminType);
            }

            return new DSAUserAdmin(connectionObj);
        }
    }
}
