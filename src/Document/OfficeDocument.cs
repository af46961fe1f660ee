/*
 * Implements a signable document whose signature entries live in an XML digital-signature package
 * object, which is loaded from the stream at construction. That package then serves every field
 * query, signing, unsigning and verification. Fields are not cached: GetFields and GetFieldById
 * build new OfficeSignatureField objects from the package's entries, and Sign, Unsign and Verify
 * look the entry up again by the field's Id, so a field object carries only an id and a snapshot.
 * Sign registers the signer under a random 64-bit key for the duration of the signing call and
 * removes it in a finally block. Remove is not supported.
 */
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Org.BouncyCastle.Math;
using System;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.XMLSignBase;
using static Com.DocuSign.DSA.StdLog;
using System.Globalization;
using ARXMLDigSigs;


namespace Com.DocuSign.DSA.Document
{
    public class OfficeDocument : Document<PKCS1Signature, OfficeSignatureField, OfficeSignatureFieldTemplate, OfficeSignatureAttributes>
    {
        /// <summary>
        /// The order matters: the XML base is initialised and the package is created and given its
        /// log settings before it loads the stream.
        /// </summary>
        public OfficeDocument(Stream stream)
            : base(stream)
        {
            XMLSignBaseEx.InitXMLBase(true);
            m_XMLPackage = new XMLPackageDigSigs();
            m_XMLPackage.InitLogging(SL.LogFilePath, (int)SL.LogLevel, true);
            m_XMLPackage.Load(stream);
        }

        /// <summary>
        /// The index runs from 0 to NumOfSigs-1, so the list follows the package's order and is
        /// empty when the package holds no signatures. Each call builds new field objects.
        /// </summary>
        public override List<OfficeSignatureField> GetFields()
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: GetFields - Start");
            List<OfficeSignatureField> fields = new List<OfficeSignatureField>();
            int numSig = m_XMLPackage.NumOfSigs;
            for (int i = 0; i < numSig; i++)
            {
                XMLDigSig xmlDigSig = m_XMLPackage.GetXMLDigSigByIndex(i);
                OfficeSignatureField sigField = new OfficeSignatureField(xmlDigSig);
                fields.Add(sigField);
            }
            SL.Write(LogEventType.Dump, string.Format("OfficeDocument: GetFields - End. {0} signature field(s) found", fields.Count));
            return fields;
        }

        #region IDocument Members

        /// <summary>
        /// Disposes the stream handed to the constructor, so the document owns it from then on.
        /// </summary>
        public override void Dispose()
        {
            this.Stream.Dispose();
            base.Dispose();
        }

        #region Append

        public override OfficeSignatureField Append(OfficeSignatureFieldTemplate template)
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: Append - Start");
            if (template == null)
                throw new DocumentDSAException("OfficeDocument: Append: signature field template cannot be null", DSAException.ExceptionErrorCode.OfficeFieldCreateFailed);
            // Converts the template's flags to the package's bit values; for example, Time plus
            // Reason becomes 2 | 4 = 6.
            uint xsmlAppMask = OfficeSignatureField.GetAppearanceMask(template.AppearanceMask); 
            // Page and the extended time format are passed as int. The package returns the new
            // entry's id, and a null id is treated as a failure below.
            string id = m_XMLPackage.AddSignatureFieldEx((int) template.Page, template.Rectangle.X, template.Rectangle.Y, template.Rectangle.Width, template.Rectangle.Height, template.Visible, xsmlAppMask,
                template.DateFormat, template.TimeFormat, (int) template.ExtendedTimeFormat, template.SigningInstructions);
            if (id == null)
                throw new DocumentDSAException(string.Format("OfficeDocument:Append: failed to create field"), DSAException.ExceptionErrorCode.OfficeFieldCreateFailed);

            // The entry is read back, so the returned field shows what the package stored rather
            // than echoing the template.
            OfficeSignatureField sigField = this.GetFieldById(id);
            SL.Write(LogEventType.Dump, "OfficeDocument: Append - End");
            return sigField;
        }

        #endregion

        #region Sign

        public override void Sign(OfficeSignatureField sigField, Signer signTool, OfficeSignatureAttributes attributes)
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: Sign - Start");
            if (sigField == null)
                throw new DocumentDSAException("OfficeDocument: Sign: Field cannot be null", DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            if (signTool == null)
                throw new DocumentDSAException("OfficeDocument: Sign: Signer parameter cannot be null", DSAException.ExceptionErrorCode.InvalidParam);

            // The entry is resolved by Id in this package, so an id the package does not know
            // gives -1 and the exception below.
            int sigIndex = m_XMLPackage.GetXMLDigSigIndexByID(sigField.Id);
            if (sigIndex == -1)
                throw new DocumentDSAException(string.Format("OfficeDocument:Sign: Field with id-{0} not found", sigField.Id), DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            XMLDigSig xmlDigSig = m_XMLPackage.GetXMLDigSigByIndex(sigIndex);
            // The certificate's simple name is the signer info passed to both signing calls.
            string sInfo = signTool.Certificate.GetNameInfo(X509NameType.SimpleName, false);
            // When attributes are missing, defaults are used, and their GMTOffset and appearance
            // drive the time string and the image below.
            if (attributes == null)
                attributes = new OfficeSignatureAttributes();
            int hashFlag = SAPIHelper.GetHashAlgFlag(signTool.HashAlgorithm);
            // The random 64-bit value's LongValue keys the signer registration. The same value
            // goes to AddSigner, to SignEx or Sign, and to RemoveSigner.
            BigInteger bInt = new BigInteger(64, new Org.BouncyCastle.Security.SecureRandom());
            uint xsmlAppMask = 32768 + 12;
            // get time and format according to field format
            byte[] pBuff = new byte[32];
            // The buffer and its length are passed by ref, so the signing call can hand back a
            // different buffer and length.
            uint pBuffLen = (uint) pBuff.Length;
            DateTimeOffset tm = DateTime.UtcNow;
            // The signing time comes from the signer's connection. If that fails, the local UTC
            // clock is used and the error is only logged, so signing continues.
            try
            {
                tm = signTool.Connection.GetTimeInfo();
            }
            catch (Exception exp)
            {
                tm = DateTime.UtcNow;
                SL.Write(LogEventType.Dump, string.Format("OfficeDocument: Sign - failed to get signing time, error-{0}", exp.Message));
            }
            // An ExtTimeFormat of 1 adds an offset. For example, DateFormat dd/MM/yyyy, TimeFormat
            // HH:mm and ExtTimeFormat 1 give the pattern "dd/MM/yyyy HH:mm zzz", and 10:00 UTC
            // with a +02:00 GMTOffset prints as "... 12:00 +02:00".
            string extTimeFormat = xmlDigSig.ExtTimeFormat == 1 ? " zzz" : "";
            string timeStr = tm.ToOffset(attributes.GMTOffset).ToString(string.Format("{0} {1}{2}", xmlDigSig.DateFormat, xmlDigSig.TimeFormat, extTimeFormat), CultureInfo.InvariantCulture);
            // The finally block removes the signer registration even when signing throws.
            try
            {
                // signature data will be stored in varible of pBUff
                XMLSignBaseEx.AddSigner(bInt.LongValue, signTool);
                // A visible field signs its own entry with the image and the field-formatted time.
                // An invisible field signs through the package with the fixed pattern below.
                if (sigField.Template.Visible == true)
                {
                    // A null signature image is passed on as null rather than converted.
                    byte[] sigAppImage = attributes.SignatureAppearance.SignatureImage == null ? null : GraphicalSignatureImage.ImageToByteArray(attributes.SignatureAppearance.SignatureImage);
                    xmlDigSig.SignEx(xsmlAppMask, ref pBuffLen, ref pBuff, bInt.LongValue, sInfo, attributes.Title, attributes.Reason, timeStr, null,
                        (uint)hashFlag, null, sigAppImage, signTool.Certificate.GetRawCertData(), null);
                }
                else
                {
                    // ToLocalTime uses the machine's time zone and ignores GMTOffset.
                    // OfficeSignatureField parses this same pattern when it reads back an
                    // invisible signed entry.
                    timeStr = tm.ToLocalTime().ToString("dd/MM/yy H:mm:ss zzz", CultureInfo.InvariantCulture); // this is done for compatibility with native lib 
                    m_XMLPackage.Sign(ref pBuffLen, ref pBuff, bInt.LongValue, sInfo, attributes.Title, attributes.Reason, timeStr, (uint)hashFlag, null, signTool.Certificate.GetRawCertData());
                }
            }
            finally
            {
                XMLSignBaseEx.RemoveSigner(bInt.LongValue);
            }
            SL.Write(LogEventType.Dump, "OfficeDocument: Sign - End");

        }

        #endregion

        #region Unsign

        /// <summary>
        /// The entry is found again by Id and Clear is called on it; no entry is deleted here.
        /// </summary>
        public override void Unsign(OfficeSignatureField sigField)
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: Unsign - Start");
            if (sigField == null)
                throw new DocumentDSAException("OfficeDocument: Sign: Field cannot be null", DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            int sigIndex = m_XMLPackage.GetXMLDigSigIndexByID(sigField.Id);
            if (sigIndex == -1)
                throw new DocumentDSAException(string.Format("OfficeDocument:Unsign: Field with id-{0} not found", sigField.Id), DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            XMLDigSig xmlDigSig = m_XMLPackage.GetXMLDigSigByIndex(sigIndex);
            xmlDigSig.Clear();
            SL.Write(LogEventType.Dump, "OfficeDocument: Unsign - End");
        }

        #endregion

        #region Remove

        /// <summary>
        /// Always throws, including when it is reached through IDocument.Remove.
        /// </summary>
        public override void Remove(OfficeSignatureField sigField)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Verify

        /// <summary>
        /// The chain status is dropped; only a thrown exception reports failure.
        /// </summary>
        public override void Verify(OfficeSignatureField sigField)
        {
            X509ChainStatusFlags flags = X509ChainStatusFlags.NoError;
            
            Verify(sigField, ref flags);
        }

        /// <summary>
        /// certStatus is not assigned in this method, so callers get back the value they passed in.
        /// </summary>
        public override void Verify(OfficeSignatureField sigField, ref X509ChainStatusFlags certStatus)
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: Verify - Start");
            if (sigField == null)
                throw new DocumentDSAException("OfficeDocument: Sign: Field cannot be null", DSAException.ExceptionErrorCode.OfficeFieldNotFound);

            int sigIndex = m_XMLPackage.GetXMLDigSigIndexByID(sigField.Id);
            if (sigIndex == -1)
                throw new DocumentDSAException(string.Format("OfficeDocument:Verify: Field with id-{0} not found", sigField.Id), DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            XMLDigSig xmlDigSig = m_XMLPackage.GetXMLDigSigByIndex(sigIndex);
            // Any nonzero status counts as failure and throws, so the End log line only ever
            // records 0.
            int status = xmlDigSig.Verify();
            if (status != 0)
                throw new DocumentDSAException(string.Format("OfficeDocument::Verify: failed to verify signature"), DSAException.ExceptionErrorCode.VerifySignatureFailed);
 
            SL.Write(LogEventType.Dump, string.Format("OfficeDocument: Verify - End with status-{0}", status));
        }
        #endregion

        #region GetFieldById

        /// <summary>
        /// An unknown id throws rather than returning null, so Append never returns a null field.
        /// </summary>
        public override OfficeSignatureField GetFieldById(string id)
        {
            SL.Write(LogEventType.Dump, "OfficeDocument: GetFieldById - Start");
            int sigIndex = m_XMLPackage.GetXMLDigSigIndexByID(id);
            if (sigIndex == -1)
                throw new DocumentDSAException(string.Format("OfficeDocument:GetFieldById: Field with id-{0} not found", id), DSAException.ExceptionErrorCode.OfficeFieldNotFound);
            XMLDigSig xmlDigSig = m_XMLPackage.GetXMLDigSigByIndex(sigIndex);
            OfficeSignatureField sigField = new OfficeSignatureField(xmlDigSig);
            SL.Write(LogEventType.Dump, "OfficeDocument: GetFieldById - End");
            return sigField;
        }

        #endregion

        #endregion

        /// <summary>
        /// The loaded package that every field operation reads or changes; it lives as long as this
        /// document.
        /// </summary>
        private XMLPackageDigSigs m_XMLPackage;

    }
}
