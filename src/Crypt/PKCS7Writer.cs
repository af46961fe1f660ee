using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DocuSign.Monitoring;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Ess;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Tsp;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// PKCS7 Writer
    /// This class used to build PKCS7 structure and call underlying cosign
    /// </summary>
    internal class PKCS7Writer : ISignatureWriter
    {
        // store the connection object as we need it 
        private ConnectionBase m_Connection = null;
        // store the signature options
        private SignatureOptions m_SignatureOptions = null;
        // store the DSA certificate
        private DSACertificate m_Certificate = null;
        // store the cert chain
        private List<X509Certificate> m_CertificateChain = null;
        /// <summary>
        /// Built once on first access from the Windows chain of the signer certificate, then cached
        /// for the life of the writer, so later changes to the certificate store are not seen.
        /// </summary>
        internal List<X509Certificate> CertificateChain
        {
            get {
                if (m_CertificateChain != null) {
                    return m_CertificateChain;
                }

                // Element 0 is the signer certificate itself, followed by issuers up to the root,
                // in the order X509Chain reports them.
                m_CertificateChain = BuildCertificateChain();
                return m_CertificateChain;
            }
        }
        // always use rsa encryption
        private String m_EncryptionAlgOID = CmsSignedGenerator.EncryptionRsa;
        // hash algorithm
        private HashType m_HashAlg = HashType.SHA256;
        
        /// <summary>
        /// Attribute OID under which the revocation sequence is placed in the signed attributes.
        /// </summary>
        internal static readonly string PDF_CERT_REVOCATION_INFO = "1.2.840.113583.1.1.8";
        /// <summary>
        /// Context tag numbers used to mark the CRL part and the OCSP part inside the revocation
        /// sequence.
        /// </summary>
        internal static readonly int CRL_TAG_REVOCATION_INFO = 0;
        internal static readonly int OCSP_TAG_REVOCATION_INFO = 1;

        /// <summary>
        /// initialize the instance
        /// </summary>
        /// <param name="connection">connection object used to make calls to cosign</param>
        /// <param name="sigOptions">signature options</param>
        /// <param name="certificate">X509 certificate</param>
        public PKCS7Writer(ConnectionBase connection, SignatureOptions sigOptions, X509Certificate2 certificate)
        {
            this.m_Connection = connection;
            this.m_SignatureOptions = sigOptions;
            this.m_Certificate = new DSACertificate(certificate);
        }

        /// <summary>
        /// sign the passed block of data
        /// </summary>
        /// <param name="hash">data to be signed</param>
        /// <param name="hashAlg">hash algorithm</param>
        /// <param name="signCreds">signing credentials</param>
        /// <returns>pkcs7 signature</returns>
        public Signature Sign(byte[] hash, HashType hashAlg, Credentials signCreds)
        {
            try
            {
                //need to hold the timer (using) so that when we exit or have an exception 
                //the timer will be stopped with correct information
                using (OperationTimer opTimer = KazmonAPI.SignPKCS7TimingEvent.CreateTimer("Signing operation"))
                {
                    StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::Sign: ");

                    //set the signing hash algorithm
                    this.m_HashAlg = hashAlg;

                    // The signed attributes are DER encoded as a SET and hashed; the remote
                    // service signs that digest, not the document hash itself.
                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::Sign: build the pkcs7 structure that need to be sign");
                    // first build pkcs7 structure that needed to be signed
                    Asn1EncodableVector signedAttribs = this.buildSignedAttributes(hash, PkcsObjectIdentifiers.Data,
                        this.m_Certificate.X509Cert, true);
                    // The bytes hashed here must match exactly what the CMS generator later
                    // re-encodes from the same vector, or the signature will not verify.
                    byte[] pkcs7Bytes = this.DERSetToByteArray(new DerSet(signedAttribs));

                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::Sign: sign with cosign pkcs1 signature on the pkcs7 bytes");
                    // now call sign pkcs1 generator to get the signature
                    byte[] pkcs7Encrypted = DigestUtilities.CalculateDigest(hashAlg.ToString(), pkcs7Bytes);
                    PKCS1Writer pkcs1Writer = new PKCS1Writer(this.m_Connection, this.m_Certificate.X509Cert);
                    // The remote call uses the same hash algorithm as the digest above; mixing
                    // algorithms would yield a signature over the wrong digest type.
                    Signature pkcs1Sign = pkcs1Writer.Sign(pkcs7Encrypted, hashAlg, signCreds);

                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::Sign: integrate the signature in the pkcs7 structure and create the final pkcs7 signature");
                    // now integrate the signature in the pkcs7 structure and get the final pkcs7 signature
                    Signature sign = GetPKCS7Signature(hash, pkcs1Sign, signedAttribs, true);

                    opTimer.SetResult(true);

                    StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::Sign: End");

                    return sign;
                }
            }
            catch (DSAException Ex)
            {
                // Rethrowing by variable resets the stack trace; DSAException still passes through
                // unwrapped so its error code is kept.
                throw Ex;
            }
            catch (Exception Ex)
            {
                // Any other failure is wrapped as SignFailed with only the message; the inner
                // exception is not attached.
                throw new Com.DocuSign.DSA.DSAException(String.Format("PKCS7Writer::Sign: failed to sign with error: {0}", Ex.Message),
                    DSAException.ExceptionErrorCode.SignFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }
        }

        /// <summary>
        /// count the signature size
        /// </summary>
        /// <returns>signature size</returns>
        public int GetSignatureSize()
        {
            try
            {
                StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::GetSignatureSize: ");
                int returnedSignSize = 0;

                //need to hold the timer (using) so that when we exit or have an exception 
                //the timer will be stopped with correct information
                using (OperationTimer opTimer = KazmonAPI.GetSignatureSizeTimingEvent.CreateTimer("Get Signature Size"))
                {
                    // set the hash alg based on the max signing length
                    m_HashAlg = HashType.SHA512;

                    IDigest digest = DigestUtilities.GetDigest(this.m_HashAlg.ToString());
                    int numbytes = digest.GetDigestSize();

                    // create byte array of digest length
                    byte[] zeroHash = new byte[numbytes];

                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::GetSignatureSize: calculate the signature size by creating demi pkcs7 structure");
                    // build pkcs7 structure, without getting timestamp token
                    Asn1EncodableVector signedAttribs = this.buildSignedAttributes(zeroHash, PkcsObjectIdentifiers.Data,
                        this.m_Certificate.X509Cert, false);

                    // A placeholder signature the size of the key, the length an RSA signature of
                    // this key will have.
                    byte[] signature = new byte[this.m_Certificate.GetKeySize()];

                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::GetSignatureSize: generate the demi pkcs7 signature to get its length");
                    Signature sign = GetPKCS7Signature(zeroHash, new PKCS1Signature(signature, this.m_Certificate.X509Cert), signedAttribs, false);
                    returnedSignSize = sign.GetContents().Length;

                    // reserve space for the ocsp responses and the time stamp token
                    if (this.m_SignatureOptions.EmbedOCSP != DSAEnum.OCSPMode.NONE)
                    {
                        // Reserves OCSPMaxSize per certificate except one, the root, which is
                        // never queried. For example, a chain of 3 with a limit of 4000 adds 8000
                        // bytes. This assumes Count is at least 1.
                        returnedSignSize += this.m_SignatureOptions.OCSPMaxSize * (int)(this.CertificateChain.Count - 1);
                    }
                    if (this.m_SignatureOptions.EnableTS)
                    {
                        // The time stamp token is only added during Sign, so its space is reserved
                        // here as a fixed maximum.
                        returnedSignSize += this.m_SignatureOptions.TSMaxSize;
                    }

                    StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::GetSignatureSize: End");

                    opTimer.SetResult(true);

                    return returnedSignSize;
                }
            }
            catch (DSAException Ex)
            {
                throw Ex;
            }
            catch (Exception Ex)
            {
                throw new Com.DocuSign.DSA.DSAException(String.Format("PKCS7Writer::GetSignatureSize: failed to get signature size with error: {0}", Ex.Message),
                    DSAException.ExceptionErrorCode.SignFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }
        }

         #region << Helper Functions >>

        /// <summary>
        /// the final signature based on the pkcs1 signature
        /// </summary>
        /// <param name="hash">data that need to be signed</param>
        /// <param name="signature">pkcs1 signature bytes</param>
        /// <param name="signedAttr">signed attributes</param>
        /// <param name="isSignOp">indicates if this is a signing operation so that payment is handled</param>
        /// <returns>the pkcs7 signature</returns>
        protected Signature GetPKCS7Signature(byte[] hash, Signature signature, Asn1EncodableVector signedAttr, bool isSignOp)
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::GetPKCS7Signature: ");
            StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::GetPKCS7Signature: Build the SignerInformation");
            SignerInfoGeneratorBuilder siBuilder = new SignerInfoGeneratorBuilder();
            // The attribute table comes from the same vector that was hashed and signed; any
            // change to it here would break the signature.
            siBuilder.WithSignedAttributeGenerator(new DefaultAuthenticatedAttributeTableGenerator(new AttributeTable(signedAttr)));

            // build unsigned attribute
            byte[] tsContent = DigestUtilities.CalculateDigest(this.m_HashAlg.ToString(), signature.GetContents());
            Asn1EncodableVector unsignedAttrs = this.buildUnsignedAttributes(tsContent, isSignOp);
            if (unsignedAttrs.Count > 0)
            {
                siBuilder.WithUnsignedAttributeGenerator(new SimpleAttributeTableGenerator(new AttributeTable(unsignedAttrs)));
            }
            // Not a direct signature, so the signed attributes are included and the signature
            // covers them rather than the content.
            siBuilder.SetDirectSignature(false);
            // This factory does not compute anything; it hands the precomputed signature to the
            // generator, and the algorithm identifier must match what the service used.
            ISignatureFactory sf = new SignatureCalculator(signature.GetContents(), this.m_HashAlg);
            X509CertificateParser parser = new X509CertificateParser();
            SignerInfoGenerator sigInfoGen = siBuilder.Build(sf, this.m_Certificate.BCCert);

            X509CollectionStoreParameters ccsp = new X509CollectionStoreParameters(this.CertificateChain);
            IX509Store certs = X509StoreFactory.Create("Certificate/Collection", ccsp);

            StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::GetPKCS7Signature: Generate the pkcs7 signature");
            CmsSignedDataGenerator signedGen = new CmsSignedDataGenerator();
            signedGen.AddSignerInfoGenerator(sigInfoGen);
            signedGen.AddCertificates(certs);
            CmsProcessable msg = new CmsProcessableByteArray(hash);
            // False makes it a detached signature: the hash is not embedded as encapsulated
            // content.
            CmsSignedData signedData = signedGen.Generate(msg, false);

            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::GetPKCS7Signature: End");

            return new PKCS7Signature(signedData.ContentInfo.GetDerEncoded());
        }

        /// <summary>
        /// build the signed attributes based on the passed values
        /// </summary>
        /// <param name="hash">data to be signed</param>
        /// <param name="contentType">content type if any, which is always the object data</param>
        /// <param name="x509Cert">x509 cert is the users cert</param>
        /// <param name="isSignOp">indicates if this is a sign op</param>
        /// <returns>collection of authenticated attributes</returns>
        protected Asn1EncodableVector buildSignedAttributes(byte[] hash, DerObjectIdentifier contentType, X509Certificate2 x509Cert, bool isSignOp)
        {
            // build authenticated attributes
            Asn1EncodableVector signedAttributes = new Asn1EncodableVector();
            if (contentType != null)
            {
                // Added first so the encoding keeps a stable order; DER sorting of the set still
                // applies when encoded.
                signedAttributes.Add(new Attribute(CmsAttributes.ContentType, new DerSet(contentType)));
            }
            // A local signing time is only added when there is no trusted time stamp.
            if (this.m_SignatureOptions.EnableSigningTime && !this.m_SignatureOptions.EnableTS)
            {
                // For sizing, the local clock is enough because only the encoded length matters; a
                // real signing takes the time from the service instead.
                DateTime signingTime = DateTime.Now;
                if (isSignOp)
                {
                    signingTime = this.m_Connection.GetTimeInfo();
                }
                Time time = new Time(signingTime);
                signedAttributes.Add(new Attribute(CmsAttributes.SigningTime, new DerSet(time)));
            }
            signedAttributes.Add(new Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(hash))));
            // if sign certificate then add it
            if (x509Cert != null) {
                // Binds the signer certificate to the signature through its hash.
                Attribute cert = this.BuildSigningCertificateV2Attribute(x509Cert);
                signedAttributes.Add(cert);
            }
            // build the revocation info
            if (this.m_SignatureOptions.EmbedCRLs || (this.m_SignatureOptions.EmbedOCSP != DSAEnum.OCSPMode.NONE && isSignOp == true))
            {
                Asn1TaggedObject revocationCRLInfo = null;
                Asn1TaggedObject revocationOCSPInfo = null;
                DerSequence revocationInfo = null;

                if (this.m_SignatureOptions.EmbedCRLs)
                {
                    // get the CRL of the passed certificate
                    revocationCRLInfo = this.BuildCRLAttribute();
                    // build the revocation info
                    revocationInfo = new DerSequence(revocationCRLInfo);
                }

                // When both kinds are present, this OCSP-only sequence replaces the CRL one,
                // unless the combined case below applies.
                if (this.m_SignatureOptions.EmbedOCSP != DSAEnum.OCSPMode.NONE && isSignOp == true)
                {
                    // get the ocsp response
                    revocationOCSPInfo = this.BuildOCSPAttribute();
                    // build the revocation info
                    revocationInfo = new DerSequence(revocationOCSPInfo);
                }

                // Both are combined only when the chain has more than two certificates; otherwise
                // the OCSP sequence set above is kept and the CRLs are dropped.
                if (this.m_SignatureOptions.EmbedCRLs && this.CertificateChain.Count > 2 && this.m_SignatureOptions.EmbedOCSP != DSAEnum.OCSPMode.NONE)
                {
                    if (isSignOp == true)
                    {
                        revocationInfo = new DerSequence(new Asn1Encodable[] { revocationCRLInfo, revocationOCSPInfo });
                    }
                }
                // build the whole attribute
                DerSet revocationInfoSet = new DerSet(revocationInfo);
                Attribute revocationAttribute = new Attribute(new DerObjectIdentifier(PKCS7Writer.PDF_CERT_REVOCATION_INFO), revocationInfoSet);
                signedAttributes.Add(revocationAttribute);
            }
            return signedAttributes;
        }

        /// <summary>
        /// build the unsigned attributes, that includes the time stamp
        /// </summary>
        /// <param name="hash">data that need to be time stamped</param>
        /// <param name="isSignOp">indicates if this is a signning operation so payment</param>
        protected Asn1EncodableVector buildUnsignedAttributes(byte[] hash, bool isSignOp)
        {
            // build unauthenticated attribute
            Asn1EncodableVector unsignedAttributes = new Asn1EncodableVector();
            if (this.m_SignatureOptions.EnableTS)
            {
                // build the time stamp token attribute
                if (isSignOp == true)
                {
                    Attribute tsAttribute = this.BuildTimeStampAttribute(hash);
                    unsignedAttributes.Add(tsAttribute);
                }
            }

            return unsignedAttributes;
        }
        /// <summary>
        /// build the signing certificate V2 attribute need to be added (V1 if the SHA-1 were used to sign)
        /// </summary>
        /// <param name="x509Cert">specify the signer cert</param>
        /// <returns>the signing certificate attribute</returns>
        protected Org.BouncyCastle.Asn1.Cms.Attribute BuildSigningCertificateV2Attribute(X509Certificate2 x509Cert)
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::buildSigningCertificateV2Attribute: ");
            // Version 1 of the attribute (SHA-1) is used only with SHA-1 signatures; every other
            // algorithm uses SHA-256 for the certificate hash in version 2.
            HashType hashAlg = this.m_HashAlg;
            DerObjectIdentifier idAttr = PkcsObjectIdentifiers.IdAASigningCertificateV2;
            if (this.m_HashAlg == HashType.SHA1) {
                idAttr = PkcsObjectIdentifiers.IdAASigningCertificate;
            } else {
                hashAlg = HashType.SHA256;
            }
            byte[] certDigest = DigestUtilities.CalculateDigest(hashAlg.ToString(), x509Cert.GetRawCertData());
            // EssCertIDv2 without an explicit algorithm implies SHA-256, which is why the hash is
            // forced to SHA-256 above.
            EssCertIDv2 essCertIDv2 = new EssCertIDv2(certDigest);
            SigningCertificateV2 signingCertV2 = new SigningCertificateV2(essCertIDv2);

            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::buildSigningCertificateV2Attribute: End");
            return new Org.BouncyCastle.Asn1.Cms.Attribute(idAttr, new DerSet(signingCertV2));
        }
        /// <summary>
        /// build crl attribute for the certificate chain
        /// </summary>
        /// <returns>the attribute object</returns>
        protected Asn1TaggedObject BuildCRLAttribute()
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildCRLAttribute: ");
            X509Crl crl = null;
            byte[] crlb = null;
            int numObjects = 0;
            DSACertificate x509Cert = null;
            List<X509Certificate> certList = null;

            // extract the list that need to get the crl before forming the attribute
            // if no ocsp, then all the list, otherwise without the first certificate
            if (this.m_SignatureOptions.EmbedOCSP == DSAEnum.OCSPMode.NONE)
            {
                certList = this.CertificateChain;
            }
            else
            {
                // With OCSP on, the signer certificate (index 0) is left out of the CRLs because
                // its status comes from OCSP. This assumes the chain is not empty.
                certList = this.CertificateChain.GetRange(1, this.CertificateChain.Count - 1);
            }

            using (MemoryStream osc = new MemoryStream())
            {
                // iterate through the chains
                foreach (X509Certificate bcCert in certList)
                {
                    try
                    {
                        x509Cert = new DSACertificate(bcCert);
                        // if root skip
                        if (x509Cert.IsSelfSigned())
                        {
                            StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::BuildCRLAttribute: Root detected. No crl will be added");
                            continue;
                        }
                        StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::BuildCRLAttribute: try to fetch crl");
                        crl = x509Cert.GetCRL(this.m_Connection);
                    }
                    catch (DSAException Ex)
                    {
                        throw Ex;
                    }
                    catch (Exception Ex)
                    {
                        throw new Com.DocuSign.DSA.DSAException(String.Format("BuildCRLAttribute: failed to get crl error: {0}", Ex.Message),
                            DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                    // now wrap the crl in a object
                    crlb = crl.GetEncoded();
                    // The encoded CRLs are concatenated, and numObjects records how many to parse
                    // back.
                    osc.Write(crlb, 0, crlb.Length);
                    numObjects++;
                }
                // get all the bytes, equivalent to ByteArrayOutputStream.toByteArray
                byte[] bytes = osc.ToArray();
                // now revocation tag
                Asn1TaggedObject  revocationInfo = this.ByteArrayToDERTaggedRevocationObject(bytes, numObjects, PKCS7Writer.CRL_TAG_REVOCATION_INFO);
                // If every certificate was skipped, the tagged sequence is empty.
                StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildCRLAttribute: End");
                return revocationInfo;
            }
        }

        /// <summary>
        /// build OCSP attribute for the certificate chain
        /// </summary>
        /// <returns>the attribute object</returns>
        protected Asn1TaggedObject BuildOCSPAttribute()
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildOCSPAttribute: ");
            OcspResp ocspResp = null;
            byte[] ocspRespB = null;
            int numObjects = 0;
            DSACertificate x509Cert = null;
            using (MemoryStream osc = new MemoryStream())
            {
                // iterate through the chains
                foreach (X509Certificate bcCert in this.CertificateChain)
                {
                    try
                    {
                        x509Cert = new DSACertificate(bcCert);
                        // if root skip
                        if (x509Cert.IsSelfSigned())
                        {
                            StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::BuildOCSPAttribute: Root detected. No ocsp will be added");
                            continue;
                        }
                        StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::BuildOCSPAttribute: get ocsp");
                        // The whole chain is passed so the issuer of this certificate can be found
                        // for the request.
                        ocspResp = x509Cert.GetOCSP(this.CertificateChain, this.m_Connection);
                        // now wrap the ocsp in a object
                        ocspRespB = ocspResp.GetEncoded();
                        osc.Write(ocspRespB, 0, ocspRespB.Length);
                        numObjects++;
                        // request embedding the ocsp for the end user certificate alone
                        if (this.m_SignatureOptions.EmbedOCSP == DSAEnum.OCSPMode.USER_ONLY)
                        {
                            // USER_ONLY stops after the first certificate that is not self-signed,
                            // which is normally the signer at index 0.
                            break;
                        }
                    }
                    catch (DSAException Ex)
                    {
                        throw Ex;
                    }
                    catch (Exception Ex)
                    {
                        throw new Com.DocuSign.DSA.DSAException(String.Format("GetOCSP:failed to get ocsp error: {0}", Ex.Message),
                            DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                }
                // get all the bytes, equivalent to ByteArrayOutputStream.toByteArray
                byte[] bytes = osc.ToArray();
                // now revocation tag
                Asn1TaggedObject revocationInfo = this.ByteArrayToDERTaggedRevocationObject(bytes, numObjects, PKCS7Writer.OCSP_TAG_REVOCATION_INFO);
                StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildOCSPAttribute: End");
                return revocationInfo;
            }
        }
        /// <summary>
        /// build the time stamp token attribute using the passed hash
        /// </summary>
        /// <param name="hash">hash value</param>
        /// <returns>the attribute</returns>
        protected Org.BouncyCastle.Asn1.Cms.Attribute BuildTimeStampAttribute(byte[] hash)
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildTimeStampAttribute: ");
            // get the oid of the hash algorithm
            string hashName = DigestUtilities.GetObjectIdentifier(this.m_HashAlg.ToString()).Id;
            TimeStampToken tsToken = new TimeStamp().GetTimeStampToken(this.m_SignatureOptions.TSUrl,
            this.m_SignatureOptions.TSUser, this.m_SignatureOptions.TSPassword, hash, hashName);
            // test the time stamp and check if it is subject to the certificate validity
            this.m_Certificate.BCCert.CheckValidity(tsToken.TimeStampInfo.GenTime);
            // get the time stamp object
            Org.BouncyCastle.Asn1.Cms.Attribute tsAttribute = null;
            using (MemoryStream fout = new MemoryStream(tsToken.GetEncoded())) 
            {
                Asn1InputStream dIn = new Asn1InputStream((Stream)fout);
                // The token is re-read as a plain sequence so that it can be placed as the
                // attribute value.
                Asn1Sequence seq = (Asn1Sequence)dIn.ReadObject();
                Asn1EncodableVector v = new Asn1EncodableVector();
                v.Add(new DerObjectIdentifier(PkcsObjectIdentifiers.IdAASignatureTimeStampToken.Id));
                v.Add(new DerSet(seq));
                StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::BuildTimeStampAttribute: ");
                tsAttribute = new Org.BouncyCastle.Asn1.Cms.Attribute(new DerSequence(v));
            }

            return tsAttribute;
        }

        /// <summary>
        /// build the certificate chain that need to be embedded into the pkcs7signature
        /// </summary>
        /// <returns>list of bouncy castle certificates</returns>
        protected List<X509Certificate> BuildCertificateChain()
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::buildCertificateChain: ");

            //need to hold the timer (using) so that when we exit or have an exception 
            //the timer will be stopped with correct information
            using (OperationTimer opTimer = KazmonAPI.GetCertificateChainTimingEvent.CreateTimer("Get Certificate Chain"))
            {
                List<X509Certificate> chainCerts = new List<X509Certificate>();
                X509Chain chain = new X509Chain();
                // The result of Build is ignored; the elements are taken as built even when the
                // chain does not validate, and revocation policy defaults apply.
                chain.Build(this.m_Certificate.X509Cert);
                System.Security.Cryptography.X509Certificates.X509ChainElementCollection certChainCollection = chain.ChainElements;

                System.Security.Cryptography.X509Certificates.X509ChainElementEnumerator enu = certChainCollection.GetEnumerator();
                while (enu.MoveNext())
                {
                    chainCerts.Add(DotNetUtilities.FromX509Certificate(enu.Current.Certificate));
                }

                StdLog.SL.Write(LogEventType.Dump, "PKCS7Writer::buildCertificateChain: End");

                opTimer.SetResult(true);

                return chainCerts;
            }
        }
        /// <summary>
        /// converts the passed der encode set object to a byte array
        /// </summary>
        /// <param name="derEncObject">der encode set object</param>
        /// <returns>byte array</returns>
        private byte[] DERSetToByteArray(DerSet derEncObject)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Asn1OutputStream aOut = new Asn1OutputStream(stream);
                aOut.WriteObject(derEncObject);
                // Closing writes out the encoding before the buffer is read.
                aOut.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// converts the passed repeated objects into a der encoded value with the specified tag
        /// </summary>
        /// <param name="revocationData">the objects</param>
        /// <param name="numObjects">number of objects provided in the byte array</param>
        /// <param name="tagNum">tag revocation tag number to apply</param>
        private Asn1TaggedObject ByteArrayToDERTaggedRevocationObject(byte[] revocationData, int numObjects, int tagNum)
        {
            using (MemoryStream stream = new MemoryStream(revocationData))
            {
                // form the revocation info from the passed objects
                Asn1InputStream dIn = new Asn1InputStream((Stream)stream);
                // This holds CRLs or OCSP responses, whatever the tag. Reading more objects than
                // were written would return null entries.
                Asn1Encodable[] ocspResponses = new Asn1Encodable[numObjects];
                for (int i = 0; i < numObjects; i++)
                {
                    ocspResponses[i] = dIn.ReadObject();
                }
                DerTaggedObject revocationInfo = new DerTaggedObject(tagNum, new DerSequence(ocspResponses));
                return revocationInfo;
            }
        }

        #endregion
    }
}
