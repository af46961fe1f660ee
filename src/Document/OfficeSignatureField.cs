/*
 * Turns one signature entry of an OfficeDocument package into a field. It copies the entry's
 * layout, formats, suggestions and instructions into the template. When the entry is signed, it
 * also rebuilds attributes and a signature from the stored reason, image, certificate and time
 * string. Two helpers convert between the package's numeric appearance bits and AppearanceMask
 * flags: one is used here when reading an entry, and OfficeDocument.Append uses the other when it
 * creates one. The signed state is stored in its own field instead of being derived from
 * Signature.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using Com.DocuSign.DSA.Crypt;
using ARXMLDigSigs;


namespace Com.DocuSign.DSA.Document
{
    public class OfficeSignatureField : SignatureField<PKCS1Signature, OfficeSignatureFieldTemplate, OfficeSignatureAttributes>
    {
        internal OfficeSignatureField(string name) : base(name) { }

        /// <summary>
        /// The base constructor has already created the template with the entry's SignatureID, so
        /// each line below fills that same template.
        /// </summary>
        internal OfficeSignatureField(XMLDigSig xmlDigSig) : base(xmlDigSig.SignatureID) 
        {
            this.Template.Visible = xmlDigSig.Visible;
            this.Template.Rectangle = new Rectangle(xmlDigSig.X, xmlDigSig.Y, xmlDigSig.Width , xmlDigSig.Height);
            this.Template.TimeFormat = xmlDigSig.TimeFormat;
            this.Template.DateFormat = xmlDigSig.DateFormat;
            this.Template.ExtendedTimeFormat = (ExtendedTimeFormat) xmlDigSig.ExtTimeFormat;
            this.Template.AppearanceMask = GetVisibleComponents(xmlDigSig.AppearanceMask);
            this.Template.AllowReason = xmlDigSig.AllowComment;
            this.Template.SuggestedSignerName = xmlDigSig.SuggestedSignerName;
            this.Template.SuggestedEmail = xmlDigSig.SuggestedEmail;
            this.Template.SuggestedTitle = xmlDigSig.SuggestedTitle;
            this.Template.SigningInstructions = xmlDigSig.SigningInstructions;
            // For unsigned entries, Attributes and Signature remain null.
            this.IsSigned = xmlDigSig.Signed;
            if (this.IsSigned)
            {
                this.Attributes = new OfficeSignatureAttributes();
                this.Attributes.Reason = xmlDigSig.Comment;
                // A null or empty image array leaves the appearance image unset.
                if (xmlDigSig.ImageByteArray != null && xmlDigSig.ImageByteArray.Length > 0)
                {
                    this.Attributes.SignatureAppearance.SignatureImage = GraphicalSignatureImage.ByteArrayToImage(xmlDigSig.ImageByteArray);
                }
                // Built from the stored raw certificate bytes, which Sign supplies from
                // GetRawCertData.
                X509Certificate2 signingCert = new X509Certificate2(xmlDigSig.CertificateByteArray);
                // The stored time string is parsed in the invariant culture and the format Sign wrote
                // it in: the field's date and time formats, or the fixed pattern of an invisible field.
                string timeFormat = xmlDigSig.Visible ? string.Format("{0} {1}{2}", xmlDigSig.DateFormat, xmlDigSig.TimeFormat, xmlDigSig.ExtTimeFormat == 1 ? " zzz" : "") : "dd/MM/yy H:mm:ss zzz";
                // ParseExact throws a FormatException when the stored string does not match the
                // chosen pattern, so constructing the field, for example inside GetFields, throws
                // as well.
                DateTime signingTime = DateTime.ParseExact(xmlDigSig.SignatureTimeStr, timeFormat, System.Globalization.CultureInfo.InvariantCulture);
                this.Signature = new PKCS1Signature(null, signingCert, signingTime);
            }
        }

        /// <summary>
        /// Overrides the base property, whose setter does nothing and whose getter checks
        /// Signature, so the value read from the entry is kept.
        /// </summary>
        public override bool IsSigned
        {
            get
            {
                return m_IsSigned;
            }
            protected set
            {
                m_IsSigned = value;
            }
        }
 
        /// <summary>
        /// Each bit is tested on its own, and bits not listed are dropped. For example, 2 | 4 | 8 =
        /// 14 gives Time, Reason and SignedBy.
        /// </summary>
        private AppearanceMask GetVisibleComponents(uint appearanceMask)
        {
            AppearanceMask visibleComponents = AppearanceMask.None;
           
            if ( (appearanceMask & 2) == 2)
                visibleComponents |= AppearanceMask.Time;
            
            if ( (appearanceMask & 1) == 1 )
                visibleComponents |= AppearanceMask.GraphicalImage;
 
            if ( (appearanceMask & 1073741824) == 1073741824)
                visibleComponents |= AppearanceMask.Initials;

            if ( (appearanceMask & 64) == 64)
                visibleComponents |= AppearanceMask.Logo;

            if ( (appearanceMask & 4) == 4)
                visibleComponents |= AppearanceMask.Reason;

            if ( (appearanceMask & 8) == 8)
                visibleComponents |= AppearanceMask.SignedBy;

            if ( (appearanceMask & 32) == 32)
                visibleComponents |= AppearanceMask.Title;

            return visibleComponents;
        }

        /// <summary>
        /// Mirrors GetVisibleComponents bit for bit for the same seven flags. For example,
        /// GraphicalImage plus Title gives 1 | 32 = 33, and None gives 0.
        /// </summary>
        internal static uint GetAppearanceMask(AppearanceMask visibleComponents)
        {
            uint appMask = 0;
            
            if ( (visibleComponents & AppearanceMask.Time) == AppearanceMask.Time)
                appMask |= 2;

            if ( ( visibleComponents & AppearanceMask.GraphicalImage) == AppearanceMask.GraphicalImage)
                appMask |= 1;


            if ( ( visibleComponents & AppearanceMask.Initials) == AppearanceMask.Initials)
                appMask |= 1073741824;
            
            if ( (visibleComponents & AppearanceMask.Logo) == AppearanceMask.Logo)
                appMask |= 64;


            if ( (visibleComponents & AppearanceMask.Reason) == AppearanceMask.Reason)
                appMask |= 4;

            if ( (visibleComponents & AppearanceMask.SignedBy) == AppearanceMask.SignedBy)
                appMask |= 8;

            if ( (visibleComponents & AppearanceMask.Title) == AppearanceMask.Title)
                appMask |= 32;

            return appMask;
        }
        /// <summary>
        /// Backing store for IsSigned. It stays false unless the XMLDigSig constructor sets it, so
        /// the name-only constructor leaves it false.
        /// </summary>
        private bool m_IsSigned;
    }
}
