using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Returns true when the handler supplied credentials in args. Returning false makes Sign
    /// throw.
    /// </summary>
    public delegate bool SignPasswordDelegate(object sender, SignPasswordEventArgs args);
}

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// This class serves as an abstract base class for all DSA signing implementation classes.
    /// </summary>
    public abstract class Signer : IDisposable
    {
        internal ConnectionBase m_connection;
        protected Credentials m_Credentials;
        protected X509Certificate2 m_Certificate;
        protected List<X509Certificate2> m_CertificateStore;
        protected SignatureOptions m_SignatureOptions;
        protected List<GraphicalSignatureImage> m_GraphicalSigImages;
        protected string m_TraceID;
        private HashType m_HashAlgorithm = HashType.SHA256;
        /// <summary>
        /// Reads the default hash algorithm from configuration, ignoring case. A name with no
        /// matching HashType makes Enum.Parse throw ArgumentException.
        /// </summary>
        protected Signer()
        {
            // set the default hash algorithm
            m_HashAlgorithm = (HashType)Enum.Parse(typeof(HashType), DSAConfiguration.Instance.HashAlgorithm, true);
        }

        #region signer members
        /// <summary>
        /// Returns a base class signing device object which the signing object is using.
        /// </summary>
        /// <returns>SigningDevice</returns>
        public abstract SigningDevice GetSigningDevice();

        private SignPasswordDelegate m_SignPasswordHandler;
        /// <summary>
        /// Event used to retrieve the user's signature password/PIN
        /// </summary>
        public event SignPasswordDelegate SignPasswordEvent
        {
            // Lock-free add. CompareExchange retries until no other thread has changed the handler
            // between reading it and swapping in the combined one.
            add
            {
                SignPasswordDelegate aDelegate = m_SignPasswordHandler;
                while (true)
                {
                    SignPasswordDelegate prevDelegate = aDelegate;
                    aDelegate = System.Threading.Interlocked.CompareExchange<SignPasswordDelegate>(ref m_SignPasswordHandler, (SignPasswordDelegate)Delegate.Combine(prevDelegate, value), aDelegate);
                    if ((object)aDelegate == (object)prevDelegate)
                        break;
                }
            }
            // Lock-free remove, using the same retry rule as add.
            remove
            {
                SignPasswordDelegate aDelegate = m_SignPasswordHandler;
                while (true)
                {
                    SignPasswordDelegate prevDelegate = aDelegate;
                    aDelegate = System.Threading.Interlocked.CompareExchange<SignPasswordDelegate>(ref m_SignPasswordHandler, (SignPasswordDelegate)Delegate.Remove(prevDelegate, value), aDelegate);
                    if ((object)aDelegate == (object)prevDelegate)
                        break;
                }
            }
        }

        /// <summary>
        /// Connect to an existing DSA server.
        /// </summary>
        /// <param name="credentials">user credentials for login</param>
        /// <param name="validateCreds">Flags to validate credentials before perform any operations.
        ///  value parameter pass to SAPIUMConnection::Open() function. When it's true, the SAPI server 
        ///  will authenticate user's credentials during login. In this case, the password has to be valid
        ///  for signing with well known password.
        ///  When paramter is false, the SAPI server will NOT authenticate user's credentials during login,
        ///  in this case,  the password doesn't have to be valid for signing.</param>
        public abstract void Login(Credentials credentials, bool validateCreds = true, bool isWriteOp = false);

        /// <summary>
        /// Overloaded function to the SAPI function <b>SAPISignatureSizeGet</b>. <br/>
        /// Returns the size of signatures those computed by the signer.
        /// </summary>
        /// <returns>Signature size in bytes</returns>
        public abstract int GetSignatureSize();

        /// <summary>
        /// Returns the SAPI Certificate property.
        /// </summary>
        public virtual X509Certificate2 Certificate { get { return m_Certificate; } }

        /// <summary>
        /// Returns the SAPI CertificateStore property.
        /// </summary>
        public virtual List<X509Certificate2> CertificateStore { get { return m_CertificateStore; } }


        /// <summary>
        /// Returns a copy of the SAPI SignatureOptions property.
        /// </summary>
        /// <returns>SignatureOptions or null</returns>
        public SignatureOptions SignatureOptions
        {
            get
            {
                if (m_SignatureOptions != null)
                {
                    // Returns a copy, so callers cannot change the signer's own options through
                    // it.
                    return new SignatureOptions(m_SignatureOptions);
                }
                return null;
            }
        }
        #endregion

        #region abstract members for derived classes

        public HashType HashAlgorithm
        {
            get { return m_HashAlgorithm; }
            set { m_HashAlgorithm = value; }
        }

        /// <summary>
        /// a virtual method for signing (lower level)
        /// </summary>
        /// <param name="hash"></param>
        /// <returns>Signature</returns>
        protected abstract Signature SignA(byte[] hash);

        /// <summary>
        /// Virtual method for cleaning.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Returns the collection properties describing the graphical signatures accessible from the signer
        /// </summary>
        public virtual List<GraphicalSignatureImage> GraphicalSigImages { get { return m_GraphicalSigImages; } }

        /// <summary>
        /// Add an electronic signature object to the DSA server.
        /// </summary>
        /// <param name="grSigName">Name of the user graphical sig image</param>
        /// <param name="grImage">the new graphical sig image to be added with </param>
        /// <returns>GraphicalSigImage object which added</returns>
        public abstract GraphicalSignatureImage AddGraphicalSigImage(String grSigName, System.Drawing.Image grImage);

        /// <summary>
        /// Delete the electronic signature object with the given name from the certificate.
        /// </summary>
        /// <param name="grSigName">Name of the user graphical sig image</param>
        public abstract void DeleteGraphicalSigImage(String grSigName);
        
        #endregion

        #region signer internal members
        /// <summary>
        /// Returns the DSA connection
        /// </summary>
        internal ConnectionBase Connection
        {
            get { return m_connection; }
        }

        /// <summary>
        /// The credentials Sign passes to the appliance (null until SetSignPassword or the SignPasswordEvent gives them)
        /// </summary>
        internal Credentials SignCredentials
        {
            get { return m_Credentials; }
        }

        /// <summary>
        /// Sets the signer's cosign operation trace ID
        /// </summary>
        /// <param name="id"></param>
        public void SetTraceID(string id)
        {
            m_TraceID = id;
        }

        #endregion
        /// <summary>
        /// Returns CRL (Certificate Revocation List) of a user session certificate
        /// </summary>
        /// <returns>CRL data</returns>
        public abstract byte[] GetCRL();

        /// <summary>
        /// Returns OCSP (Online Certificate Status Protocol) of a user session certificate
        /// </summary>
        /// <returns>OCSP data</returns>
        public abstract byte[] GetOCSP();

        /// <summary>
        /// Returns base OCSP of a user session certificate
        /// </summary>
        /// <returns>Base OCSP data</returns>
        public abstract byte[] GetBaseOCSP();

        /// <summary>
        /// Query whether the signer is currently logged-in to a DSA server.
        /// Base on the state of the connection to the signing service.
        /// </summary>
        /// <returns>true if logged-in</returns>
        public bool IsLoggedIn()
        {
            // Requires a connection. m_connection is used without a null check.
            return this.Connection.IsLoggedIn();
        }

        #region C# signer implementation
        /// <summary>
        /// Implements SAPISign and SAPISignSignature
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public virtual Signature Sign(byte[] hash)
        {
            // The prompt is raised only when no credentials are set and a handler exists. The
            // credentials obtained are kept for later Sign calls.
            if (this.m_Credentials==null && m_SignPasswordHandler != null)
            {
                // The user password/pin was not supplied.
                SignPasswordEventArgs e = new SignPasswordEventArgs();
                // With several handlers attached, only the last one's return value decides
                // success.
                bool retval = m_SignPasswordHandler(this, e);
                if (retval)
                    this.m_Credentials = e.SignCredentials;
                else
                    throw new DSAException("Sign: SignPasswordEvent was raised but failed to get sign password", DSAException.ExceptionErrorCode.GetSignCredsFailed);
            }
            // Without credentials and without a handler, SignA is called with m_Credentials still
            // null.
            return this.SignA(hash);
        }

        /// <summary>
        /// Selects a certificate with which to sign. 
        /// </summary>
        /// <param name="certificate">certificate to sign with</param>
        public virtual void SelectCertificate(X509Certificate2 certificate)
        {
            try
            {
                // Matches by serial number against the store. No match or more than one match
                // throws InvalidOperationException, which is reported as CertNotFound.
                this.m_Certificate = CertificateStore.Single(cert => cert.SerialNumber.Equals(certificate.SerialNumber));
            }
            catch (InvalidOperationException)
            {
                throw new DSAException(string.Format("SelectCertificate: certificate with SN-{0} can not be found in user certificate store", certificate.SerialNumber), DSAException.ExceptionErrorCode.CertNotFound);
            }
        }

        /// <summary>
        /// set user's sign credentials for sign operation
        /// </summary>
        /// <param name="credentials">credentials to sign</param>
        public void SetSignPassword(Credentials credentials)
        {
            this.m_Credentials = credentials;
        }

        /// <summary>
        /// Opens a temporary connection only to change the password and always closes it, even when
        /// the change throws.
        /// </summary>
        public static void ChangeCredentials(DSAEnum.SignImplementationType signImpType, string connectionString,
                            Credentials userCreds, string newPassword)
        {
            ConnectionBase conn = null;

            // An empty new password is rejected as well as null credentials.
            if( userCreds == null || String.IsNullOrEmpty(newPassword) )
            {
                throw new DSAException("Signer::ChangeCredentials: credentials parameter cannot be null", DSAException.ExceptionErrorCode.InvalidParam);
            }

            try
            {
                conn = SignerFactory.CreateConnection(signImpType, connectionString);
                // The new password is converted to bytes through SAPIHelper before being sent.
                conn.ChangeCredentials(userCreds, SAPIHelper.GetByteArray(newPassword));

            }
            finally
            {
                if(conn!= null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// sets a SAPI signature options object accessible from the signer
        /// </summary>
        /// <param name="sigOptions"></param>
        public virtual void SetSignatureOptions(SignatureOptions sigOptions)
        {
            this.m_SignatureOptions = sigOptions;
        }

        #endregion

    }
}
