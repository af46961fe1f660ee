using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Chooses the signature writer for the options' signature type: PKCS7 builds the CMS here
    /// around a PKCS#1 signature from the appliance, PKCS7_S has the appliance build it.
    /// </summary>
    internal static class SignatureWriterFactory
    {
        public static ISignatureWriter Create(ConnectionBase connection, X509Certificate2 certificate, SignatureOptions sigOptions)
        {
            // No options set on the signer means the configured defaults.
            if (sigOptions == null)
                sigOptions = new SignatureOptions();

            switch (sigOptions.SignatureType)
            {
                case DSAEnum.PKCS7SignatureType.PKCS7:
                    return new PKCS7Writer(connection, sigOptions, certificate);
                case DSAEnum.PKCS7SignatureType.PKCS7_S:
                    return new PKCS7SWriter(connection, sigOptions, certificate);
                default:
                    throw new DSAException(string.Format("SignatureWriterFactory::Create: unsupported signature type-{0}", sigOptions.SignatureType),
                        DSAException.ExceptionErrorCode.UnsupportedSignatureType);
            }
        }
    }
}
