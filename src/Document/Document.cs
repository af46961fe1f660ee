/*
 * Provides a generic base for signable documents kept on a stream. It ties together the signature,
 * field, template and attribute types so that subclasses implement append, sign, unsign, remove,
 * verify and lookup with concrete types. The explicit IDocument members take untyped objects, cast
 * them to the field base type and forward them to the abstract typed methods, so callers holding
 * only IDocument reach the same subclass code. The parameterless Verify walks the fields from
 * GetFields and checks only the signed ones. The base Dispose does nothing, so releasing the
 * stream is left to subclasses.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.Document
{
    public abstract class Document<SIG, SF, TMPL, ATTR> : IDocument, IDisposable
        where SIG : Signature
        where SF : SignatureField<SIG, TMPL, ATTR>
        where TMPL : SignatureFieldTemplate, new()
        where ATTR : SignatureAttributes
    {
        /// <summary>
        /// The stream is kept without a null check; ReadOnly reads its CanWrite, so it needs a
        /// non-null stream.
        /// </summary>
        protected Document(Stream stream)
        {
            m_Stream = stream;
        }
        public Stream Stream
        {
            get
            {
                return m_Stream;
            }
            protected set
            {
                m_Stream = value;
            }
        }

        /// <summary>
        /// Evaluated on each access rather than cached; a stream opened only for reading gives
        /// true.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return !m_Stream.CanWrite;
            }
        }

        public virtual void Dispose()
        {

        }
        /// <summary>
        /// Fields are checked in GetFields order through the single-argument Verify, and unsigned
        /// ones are skipped. Any exception from Verify ends the loop, so later fields are not
        /// checked.
        /// </summary>
        public void Verify()
        {
            List<SF> fields = GetFields();
            foreach (SF sigField in fields)
            {
                if (sigField.IsSigned)
                    Verify(sigField);
            }
        }
        #region IDocument Members

        /// <summary>
        /// The cast uses as, so a template of another type reaches the typed Append as null, which
        /// OfficeDocument rejects with a DocumentDSAException.
        /// </summary>
        object IDocument.Append(SignatureFieldTemplate template)
        {
            return this.Append(template as TMPL);
        }

        void IDocument.Sign(object sigField, Signer signTool, SignatureAttributes attributes)
        {
            if (sigField == null)
                throw new ArgumentNullException("sigField");

            SignatureField<SIG, TMPL, ATTR> sigFieldBase = sigField as SignatureField<SIG, TMPL, ATTR>;
            if (sigFieldBase == null)
                throw new ArgumentException("sigField must be of type SignatureField<SIG, TMPL,ATTR>");
            
            // attributes is cast with as, so a null value or another attributes type arrives as
            // null, and OfficeDocument.Sign then falls back to default attributes.
            this.Sign(sigFieldBase as SF, signTool, attributes as ATTR);
        }

        void IDocument.Unsign(object sigField)
        {
            if (sigField == null)
                throw new ArgumentNullException("sigField");

            SignatureField<SIG, TMPL, ATTR> sigFieldBase = sigField as SignatureField<SIG, TMPL, ATTR>;
            if (sigFieldBase == null)
                throw new ArgumentException("sigField must be of type SignatureField<SIG, TMPL,ATTR>");

            this.Unsign(sigFieldBase as SF);
        }

        void IDocument.Remove(object sigField)
        {
            if (sigField == null)
                throw new ArgumentNullException("sigField");

            SignatureField<SIG, TMPL, ATTR> sigFieldBase = sigField as SignatureField<SIG, TMPL, ATTR>;
            if (sigFieldBase == null)
                throw new ArgumentException("sigField must be of type SignatureField<SIG, TMPL,ATTR>");

            this.Remove(sigFieldBase as SF);
        }

        /// <summary>
        /// Passes a local NoError status, so any chain status the typed overload reports is
        /// discarded.
        /// </summary>
        void IDocument.Verify(object sigField)
        {
            X509ChainStatusFlags flags = X509ChainStatusFlags.NoError;
            SignatureField<SIG, TMPL, ATTR> sigFieldB = sigField as SignatureField<SIG, TMPL, ATTR>;
            this.Verify(sigFieldB as SF, ref flags);
        }

        void IDocument.Verify(object sigField, ref X509ChainStatusFlags certStatus)
        {
            if (sigField == null)
                throw new ArgumentNullException("sigField");

            SignatureField<SIG, TMPL, ATTR> sigFieldBase = sigField as SignatureField<SIG, TMPL, ATTR>;
            if (sigFieldBase == null)
                throw new ArgumentException("sigField must be of type SignatureField<SIG, TMPL,ATTR>");

            this.Verify(sigFieldBase as SF, ref certStatus);
        }

        /// <summary>
        /// Cast and ToList build a new list, so changes to it do not affect the list returned by
        /// the typed GetFields.
        /// </summary>
        List<object> IDocument.GetFields()
        {
            return this.GetFields().Cast<object>().ToList();
        }

        object IDocument.GetFieldById(string id)
        {
            return this.GetFieldById(id);
        }
        #endregion

        public abstract SF Append(TMPL template);
        public abstract void Sign(SF sigField, Signer signTool, ATTR attributes);
        public abstract void Unsign(SF sigField);
        public abstract void Remove(SF sigField);

        public abstract void Verify(SF sigField);
        public abstract void Verify(SF sigField, ref X509ChainStatusFlags certStatus);

        public abstract List<SF> GetFields();
        public abstract SF GetFieldById(string id);


        /// <summary>
        /// Backing store for Stream; only subclasses can replace it, through the protected setter.
        /// </summary>
        private Stream m_Stream;

    }
}
