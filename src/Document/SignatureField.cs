/*
 * A generic base for a signature field that pairs a template, which carries the field's Id, with
 * optional attributes and a signature. By default a field counts as signed when a signature is
 * present. SignatureFieldTime returns the first available of three virtual time sources, so
 * subclasses override only the sources they actually have.
 */
using System;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.Document
{
    public class SignatureField<SIG, TMPL, ATTR>
        where SIG : Signature
        where TMPL : SignatureFieldTemplate, new() 
        where ATTR : SignatureAttributes
    {
        /// <summary>
        /// The new() constraint on TMPL lets the field create its own template. Id is read back
        /// from that template, so the template is the only place the id is stored.
        /// </summary>
        protected SignatureField(string id)
        {
            m_Template = new TMPL();

            m_Template.Id = id;
        }

        public string Id
        {
            get
            {
                var tmp = Template;
                return tmp.Id;
            }
        }

        public TMPL Template
        {
            get
            {
                return m_Template;
            }
        }

        /// <summary>
        /// The setter does nothing here, so a subclass that sets the signed state must also
        /// override the getter, as OfficeSignatureField does.
        /// </summary>
        public virtual bool IsSigned
        {
            get
            {
                return (m_Signature != null);
            }
            protected set
            {

            }
        }

        public SIG Signature
        {
            get
            {
                return m_Signature;
            }
            protected set
            {
                m_Signature = value;
            }
        }

        public ATTR Attributes
        {
            get
            {
                return m_Attributes;
            }
            protected set
            {
                m_Attributes = value;
            }
        }

        /// <summary>
        /// Returns null for unsigned fields. Otherwise it tries the time stamp, then the field
        /// time, then the signature time. With the base defaults the first two are null, so the
        /// signature's own signing time is returned.
        /// </summary>
        public DateTime? SignatureFieldTime
        {
            get
            {
                if (IsSigned == false)
                    return null;

                DateTime? fieldTime = SignatureTimeStamp;
                if (fieldTime != null)
                    return fieldTime;
                
                fieldTime = FieldTime;
                if (fieldTime != null)
                    return fieldTime;
                
                return SignatureTime;
            }
        }

        protected virtual DateTime? SignatureTimeStamp
        {
            get
            {
                return null;
            }
        }

        protected virtual DateTime? FieldTime
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reads through Signature; SignatureFieldTime only reaches this after IsSigned is true.
        /// </summary>
        protected virtual DateTime? SignatureTime
        {
            get
            {
                var tmp = Signature;
                return tmp.GetSigningTime();
            }
        }
        private TMPL m_Template;
        private ATTR m_Attributes;
        private SIG m_Signature = null;
    }
}
