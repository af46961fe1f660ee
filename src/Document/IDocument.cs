using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// A signable document of any format, with its fields untyped. Document&lt;SIG, SF, TMPL, ATTR&gt;
    /// implements it explicitly and casts the fields and templates to its own types.
    /// </summary>
    public interface IDocument
    {
        object Append(SignatureFieldTemplate template);
        void Sign(object sigField, Signer signTool, SignatureAttributes attributes);
        void Unsign(object sigField);
        void Remove(object sigField);
        void Verify(object sigField);
        void Verify(object sigField, ref X509ChainStatusFlags certStatus);
        List<object> GetFields();
        object GetFieldById(string id);
    }
}
