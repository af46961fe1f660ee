/*
 * Signs, verifies, lists and removes the single whole-file signature of an XML document held in a
 * stream. It does this by handing the stream's full bytes to a native XML signature object and,
 * where the file changes, writing that object's output back from offset zero. Every operation
 * first reads the whole stream from the start, so the stream must be seekable and readable, and
 * Sign and Remove also need it writable. The constructor builds the native object and sets up its
 * logging before any method runs. GetFieldById and Unsign are built on GetFields and Remove.
 */
using System;
using System.Collections.Generic;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.XMLSignBase;
using Org.BouncyCastle.Math;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Org.BouncyCastle.Crypto.Parameters;

namespace Com.DocuSign.DSA.Document
{
    public class XmlDocument : Com.DocuSign.DSA.Document.Document<PKCS1Signature, XmlSignatureField, SignatureFieldTemplate, SignatureAttributes>
    {
        /// <summary>
        /// Native signing object created once per document and used by every operation below.
        /// </summary>
        private ARNativeXMLDSIG.ARNativeXMLDigSig m_XMLNative;
        /// <summary>
        /// True only when the document opened the stream itself from a path, so Dispose closes only
        /// streams it owns.
        /// </summary>
        private bool m_ShouldDispose;

        public XmlDocument(Stream stream)
            : base(stream)
        {
            // Order kept here: the XML signing base is initialised, then the native object is
            // built, then its logging takes the same file path and level as StdLog.
            XMLSignBase.XMLSignBaseEx.InitXMLBase(true);
            m_XMLNative = new ARNativeXMLDSIG.ARNativeXMLDigSig(true);
            m_XMLNative.InitLogging(StdLog.SL.LogFilePath, (int)StdLog.SL.LogLevel);
        }

        /// <summary>
        /// FileMode.Open makes a missing file throw instead of creating one; ReadWrite is needed
        /// because Sign and Remove write back into it.
        /// </summary>
        public XmlDocument(string path)
            : this(new System.IO.FileStream(path, FileMode.Open, FileAccess.ReadWrite))
        {
            m_ShouldDispose = true;
        }

        public override void Sign(XmlSignatureField sigField, Signer signTool, SignatureAttributes attributes)
        {
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: Sign - Start");
            // Only the signer is checked; sigField and attributes are not used by this method.
            if (signTool == null)
            {
                throw new DocumentDSAException("XmlDocument: Sign: Signer parameter cannot be null",
                                               DSAException.ExceptionErrorCode.InvalidParam);
            }

            byte[] logFileContent = new byte[Stream.Length];
            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Read(logFileContent, 0, logFileContent.Length);

            byte[] output = null;

            // A random 64-bit id names this signing. The same id registers signTool, is passed to
            // SignFile and is removed in the finally block, so the registration does not outlive
            // the call even when signing throws.
            BigInteger uniqueSignerId = new BigInteger(64, new Org.BouncyCastle.Security.SecureRandom());
            XMLSignBaseEx.AddSigner((UInt64)uniqueSignerId.LongValue, signTool);

            DateTime signDate = DateTime.Now;
            try
            {
                // Time from the signer's connection is preferred. On any exception the current UTC
                // clock is used and the message is logged, so signing still goes ahead.
                signDate = signTool.Connection.GetTimeInfo();
            }
            catch (Exception ex)
            {
                signDate = DateTime.UtcNow;
                StdLog.SL.Write(LogEventType.Dump, string.Format("XmlDocument: Sign - failed to get signing time, error-{0}", ex.Message));
            }

            // The result is day/month/two-digit year, then a 24-hour time without a leading zero
            // on the hour, then the offset, e.g. "9:05:00 +02:00" for 9:05 a.m. at UTC+2.
            // ToLocalTime turns the UTC fallback into local time.
            string zuluTime = signDate.ToLocalTime().ToString("dd/MM/yy H:mm:ss zzz", CultureInfo.InvariantCulture);

            int hashAlgFlag = SAPIHelper.GetHashAlgFlag(signTool.HashAlgorithm);
            try
            {
                uint flags = 0x800C;
                byte[] signature = new byte[32];
                uint sigSize = (uint)signature.Length;

                // On rc 0, output holds the whole signed file. Any other rc is thrown as
                // SignFailed with the code in hex, e.g. rc 31 gives "rc-1F".
                uint rc = this.m_XMLNative.SignFile((UInt64)uniqueSignerId.LongValue, flags, ref sigSize, ref signature,
                                                    out output, zuluTime, (uint)hashAlgFlag, logFileContent, null,
                                                    signTool.Certificate.GetRawCertData());
                if (rc != 0)
                {
                    throw new DocumentDSAException(string.Format("XmlDocument: Sign: failed to sign with rc-{0:X}", rc), DSAException.ExceptionErrorCode.SignFailed);
                }
            }
            finally
            {
                XMLSignBaseEx.RemoveSigner((UInt64)uniqueSignerId.LongValue);
            }

            // The signed bytes overwrite the file from its start.
            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Write(output, 0, output.Length);

            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: Sign - End");
        }

        public override void Remove(XmlSignatureField sigField)
        {
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: Remove - Start");
            byte[] xmlContent = new byte[Stream.Length];
            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Read(xmlContent, 0, xmlContent.Length);

            byte[] output = null;
            // The native call gets the whole file and returns the unsigned file; any nonzero rc is
            // thrown as XmlFieldRemoveFailed.
            uint rc = m_XMLNative.RemoveSignature(xmlContent, out output);
            if (rc != 0)
            {
                throw new DocumentDSAException(string.Format("XmlDocument: Remove: failed to remove signature with rc-{0:X}", rc), DSAException.ExceptionErrorCode.XmlFieldRemoveFailed);
            }

            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Write(output, 0, output.Length);

            // Writing shorter output leaves the old tail in place, so the stream is cut back: a
            // 1000-byte file with 800-byte output gives 1000 - (1000 - 800) = 800.
            long newLength = Stream.Length - (xmlContent.Length - output.Length);
            Stream.SetLength(newLength);
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: Remove - End");
        }

        public override void Verify(XmlSignatureField sigField)
        {
            // The chain status from the full overload is dropped, so a caller of this overload
            // learns only whether verification threw.
            X509ChainStatusFlags status = X509ChainStatusFlags.NoError;
            Verify(sigField, ref status);
        }

        public override void Verify(XmlSignatureField sigField, ref X509ChainStatusFlags certStatus)
        {
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: Verify - Start");
            byte[] fileContent = new byte[Stream.Length];
            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Read(fileContent, 0, fileContent.Length);

            int certsVerified = 0;
            int certStatusField = 0;
            // certStatusField receives the native certificate status bits converted below;
            // certsVerified is not read afterwards.
            uint rc = m_XMLNative.VerifyFile(fileContent, 0, ref certsVerified, ref certStatusField, "");
            if (rc != 0)
            {
                throw new DocumentDSAException("XmlDocument::Verify: failed to verify signature", DSAException.ExceptionErrorCode.VerifySignatureFailed);
            }

            // A status of 0 falls to the default case and becomes NoError.
            certStatus = ConvertCertStatus(certStatusField);
            StdLog.SL.Write(LogEventType.Dump,
                            string.Format("XmlDocument: Verify - End with status-{0}", certStatus.ToString()));
        }

        /// <summary>
        /// An XML document has one field, the whole-document signature, with the Id "" that GetFields
        /// gives it: nothing is added to the file, and the field is unsigned until Sign.
        /// </summary>
        public override XmlSignatureField Append(SignatureFieldTemplate template)
        {
            return new XmlSignatureField("");
        }

        /// <summary>
        /// The field lives only while the document is signed: unsigning removes it.
        /// </summary>
        public override void Unsign(XmlSignatureField sigField)
        {
            Remove(sigField);
        }

        /// <summary>
        /// The signed field with this Id (""), or null.
        /// </summary>
        public override XmlSignatureField GetFieldById(string id)
        {
            // Find returns the first match or null. An unsigned file gives an empty list, so the
            // result is then null.
            return GetFields().Find(f => f.Id == id);
        }

        public override void Dispose()
        {
            // A stream passed in by the caller is left open for the caller to close.
            if (m_ShouldDispose)
            {
                this.Stream.Dispose();
            }
            base.Dispose();
        }

        public override List<XmlSignatureField> GetFields()
        {
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: GetFields - Start");
            List<XmlSignatureField> fields = new List<XmlSignatureField>();

            byte[] fileContent = new byte[Stream.Length];
            Stream.Seek(0, SeekOrigin.Begin);
            Stream.Read(fileContent, 0, fileContent.Length);

            bool isValid = false;
            long signatureTime = 0;
            string signatureId = null;
            // The certificate buffer is sized to the largest certificate the native call may
            // write, and its size is passed by reference.
            byte[] certificate = new byte[Com.DocuSign.DSA.Crypt.DSACertificate.CERT_DATA_MAX_SIZE];
            int certificateSize = certificate.Length;
            uint rc = this.m_XMLNative.GetSigInfo(fileContent, out isValid, out signatureTime, out  signatureId, ref  certificateSize, ref certificate);
            if (rc != 0)
            {
                throw new DocumentDSAException(string.Format("XmlDocument: GetFields: failed to get signature field with rc-{0:X}", rc), DSAException.ExceptionErrorCode.XmlFieldGetFailed);
            }
            
            // An unsigned file yields an empty list rather than an exception; only a nonzero rc
            // throws, so at most one field is returned.
            if (isValid)
            {
                XmlSignatureField field = new XmlSignatureField(certificate, signatureTime);
                fields.Add(field);               
            }
            else
            {
                StdLog.SL.Write(LogEventType.Dump, "XmlDocument: GetFields - the file is not signed - No signature fields found");
            }
            StdLog.SL.Write(LogEventType.Dump, "XmlDocument: GetFields - End");

            return fields;
        }

        private X509ChainStatusFlags ConvertCertStatus(int certStatus)
        {
            X509ChainStatusFlags status = X509ChainStatusFlags.NoError;

            switch (certStatus)
            {
                // Each single bit listed here maps to the chain flag of the same meaning; combined
                // bits reach the default case.
                case 0x00000020:
                    status = X509ChainStatusFlags.UntrustedRoot;
                    break;
                case 0x00000008:
                    status = X509ChainStatusFlags.NotSignatureValid;
                    break;
                case 0x00000001:
                    status = X509ChainStatusFlags.NotTimeValid;
                    break;
                case 0x00000080:
                    status = X509ChainStatusFlags.Cyclic;
                    break;
                case 0x00000040:
                    status = X509ChainStatusFlags.RevocationStatusUnknown;
                    break;
                case 0x00000004:
                    status = X509ChainStatusFlags.Revoked;
                    break;
                default:
                    // Any other value, several bits at once too: the native bits have the chain
                    // status flags' own values.
                    status = (X509ChainStatusFlags)certStatus;
                    break;
            }

            return status;
        }
    }
}
