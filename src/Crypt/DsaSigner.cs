/*
 * Signs hashes and manages a user's certificates and graphical signature images through a
 * connection object, caching what it fetches in fields. The certificate list, default certificate,
 * image list and signature writer are each loaded on first read and then reused. The signature
 * writer is dropped whenever the signature options or the selected certificate change, so the next
 * signing or size query builds a new one from the current state. Login opens the connection that
 * the other members call through, and Dispose closes it. Adding or deleting an image calls the
 * connection and then reloads the whole image list.
 */
namespace Com.DocuSign.DSA.Crypt
{
    using System.Drawing;
    using System.Security.Cryptography.X509Certificates;
    using System.Collections.Generic;
    using System.Security.Cryptography;

    /// <summary>
    /// default implementation of <see cref="Signer">Signing device</see>
    /// </summary>
    internal class DSASigner : Signer
    {
        /// <summary>
        /// Cached writer; null means the SignatureWriter property builds a fresh one on its next
        /// read.
        /// </summary>
        protected ISignatureWriter m_SignatureWriter;

        /// <summary>
        /// Create and instance
        /// </summary>
        public DSASigner(ConnectionBase connection)
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner:: Create cosign tool");
            m_connection = connection;
            StdLog.SL.Write(LogEventType.Dump, "DSASigner:: End");
        }

        public override List<X509Certificate2> CertificateStore
        {
            get
            {
                // Nothing in this class clears the cached list, so the connection is asked for
                // certificates only on the first read.
                if ( m_CertificateStore != null)
                {
                    return m_CertificateStore;
                }
                m_CertificateStore = Connection.GetUserCertificates();
                return m_CertificateStore;
            }            
        }

        public override X509Certificate2 Certificate
        {
            get
            {
                if (m_Certificate != null)
                {
                    return m_Certificate;
                }
                // With no certificate selected, the first one in the store becomes the default; an
                // empty store makes this index throw ArgumentOutOfRangeException.
                m_Certificate = CertificateStore[0];
                return m_Certificate;
            }
        }

        /// <summary>
        /// Get graphical signature image Signature
        /// </summary>
        /// <returns><list type="bullet">List of graphical signatures available.</list></returns>
        public override List<GraphicalSignatureImage> GraphicalSigImages
        {
            get
            {
                // The list is loaded once here; AddGraphicalSigImage and DeleteGraphicalSigImage
                // replace it with a fresh copy from the connection.
                if (m_GraphicalSigImages == null)
                {
                    m_GraphicalSigImages = Connection.GetUserGrSigImages();
                }

                // When the user has no images and automatic images are enabled, one is generated
                // from the certificate's simple name and added only to the cached list. This reads
                // Certificate, so it can trigger the certificate fetch. Once added, Count is 1 and
                // later reads skip this block; if CreateAutoImg returns null, generation is
                // retried on every read.
                if (m_GraphicalSigImages.Count == 0 && (!DSAConfiguration.Instance.DisableAutoGrSig))
                {
                    string name = Certificate.GetNameInfo(X509NameType.SimpleName, false);
                    GraphicalSignatureImage grSigImage = GraphicalSignatureImage.CreateAutoImg(name);
                    if (grSigImage != null)
                    {
                        m_GraphicalSigImages.Add(grSigImage);
                    }
                }
                return m_GraphicalSigImages;
            }
        }

        /// <summary>
        /// Gets the instance of ISignatureWriter
        /// </summary>
        protected ISignatureWriter SignatureWriter
        {
            get
            {
                if (m_SignatureWriter == null)
                {
                    m_Certificate = Certificate;
                    // Built from the certificate and m_SignatureOptions as they stand now; a
                    // later SetSignatureOptions or SelectCertificate drops it.
                    m_SignatureWriter = SignatureWriterFactory.Create(Connection, Certificate, m_SignatureOptions);
                }
                return m_SignatureWriter;
            }
        }

        public override void SetSignatureOptions(SignatureOptions sigOptions)
        {
            base.SetSignatureOptions(sigOptions);
            // Clearing the writer makes the next signing or size query use the new options instead
            // of those captured when the writer was built.
            m_SignatureWriter = null;
        }

        public override void SelectCertificate(X509Certificate2 certificate)
        {
            base.SelectCertificate(certificate);
            // Same reason as above: the old writer still holds the previous certificate.
            m_SignatureWriter = null;
        }

        /// <summary>
        /// Login to DsaSigner
        /// </summary>
        /// <param name="credentials">login credentials</param>
        /// <param name="validateCreds"> validate credentials</param>
        /// <exception cref="DSAException" />
        public override void Login(Credentials credentials, bool validateCreds, bool isWriteOp)
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::Login: ");
            // Opens the connection that the certificate, image, revocation and signing calls in
            // this class go through.
            Connection.Open(credentials, validateCreds,isWriteOp);            
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::Login: End");            
        }
        
        /// <summary>
        /// Gets the signature size.
        /// </summary>
        /// <returns>Int value of signature size returned by the signature writer</returns>
        public override int GetSignatureSize()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::GetSignatureSize: get signature size");
            // The size comes from the writer, so it follows the current certificate and options.
            return SignatureWriter.GetSignatureSize();
        }

        /// <summary>
        /// Sign a hash using signature
        /// </summary>
        /// <param name="hash">Hash to be signed</param>
        /// <returns>Object of Signature class</returns>
        protected override Signature SignA(byte[] hash)        
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::Sign: perform sign operation");
            // Checked before SignatureWriter is read, so a null hash fails without building a
            // writer.
            if (hash == null)
            {
                throw new DSAException("DSASigner::Sign: Hash parameter cannot be null", DSAException.ExceptionErrorCode.InvalidParam);
            }           
            
            // Hash algorithm and credentials come from the base class state at the moment of the
            // call.
            return SignatureWriter.Sign(hash, HashAlgorithm, m_Credentials);
        }

        /// <summary>
        /// Dispose DsaSigner object
        /// </summary>
        public override void Dispose()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::Dispose: ");
            // Only the connection is closed; cached certificates, images and writer stay in their
            // fields.
            Connection.Close();
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::Dispose: End");
        }

        public override GraphicalSignatureImage AddGraphicalSigImage(string grSigName, Image grImage)
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::AddGraphicalSigImage: ");
            if (string.IsNullOrEmpty(grSigName) || grImage == null)
            {
                throw new DSAException("DSASigner::AddGraphicalSigImage: Graphical signature name or data cannot be null or empty", DSAException.ExceptionErrorCode.InvalidParam);
            }

            // The image is resized and turned into bytes before it is uploaded.
            byte[] grImageData = GraphicalSignatureImage.ResizeImage(grImage);

            //  API Call
            GraphicalSignatureImage usrGrSigImg = Connection.AddUserGrSigImage(grSigName, grImageData);
            // The list is reloaded rather than the returned image appended, so the cache matches
            // what the connection reports after the add.
            m_GraphicalSigImages = Connection.GetUserGrSigImages();

            StdLog.SL.Write(LogEventType.Dump, "DSASigner::AddGraphicalSigImage: End");
            return usrGrSigImg;
        }

        public override void DeleteGraphicalSigImage(string grSigName)
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::DeleteGraphicalSigImage: ");
            if (string.IsNullOrEmpty(grSigName))
            {
                throw new DSAException("DSASigner::DeleteGraphicalSigImage: Graphical signature name cannot be null or empty", DSAException.ExceptionErrorCode.InvalidParam);
            }
            //  API Call
            Connection.DeleteUserGrSigImage(grSigName);
            // Reloaded after deletion; if this leaves the list empty, the next GraphicalSigImages
            // read may add an automatic image again.
            m_GraphicalSigImages = Connection.GetUserGrSigImages();
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::DeleteGraphicalSigImage: End");
        }

        public override byte[] GetCRL()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::GetSignGetCRLingDevice: ");
            // The CRL is for the current certificate, either the selected one or the first in the
            // store, fetched through the connection and returned in encoded form.
            DSACertificate dsaCert = new DSACertificate(Certificate);
            return dsaCert.GetCRL(Connection).GetEncoded();
        }

        public override byte[] GetOCSP()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::GetOCSP: ");
            // As with GetCRL, the OCSP data is for the current certificate and is fetched through
            // the connection.
            DSACertificate dsaCert = new DSACertificate(Certificate);
            return dsaCert.GetOCSP(Connection).GetEncoded();
        }

        public override byte[] GetBaseOCSP()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::GetBaseOCSP: ");
            // Same pattern as GetOCSP, using the base OCSP call.
            DSACertificate dsaCert = new DSACertificate(Certificate);
            return dsaCert.GetBaseOCSP(Connection).GetEncoded();
        }

        /// <summary>
        /// Gets signing device details.
        /// </summary>
        public override SigningDevice GetSigningDevice()
        {
            StdLog.SL.Write(LogEventType.Dump, "DSASigner::GetSigningDevice: ");
            // Device details come straight from the connection's token information, with no
            // caching.
            return Connection.GetTokenInfo();
        }
    }
}
