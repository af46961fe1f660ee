/*
 * Extends the common field template with a suggested signer name, email and title, plus signing
 * instructions, each kept in a settable property. A new template starts with empty suggestions and
 * a fixed instruction sentence. OfficeDocument.Append passes SigningInstructions to the package
 * when it adds a field.
 */
namespace Com.DocuSign.DSA.Document
{
    public class OfficeSignatureFieldTemplate : CommonSignatureFieldTemplate
    {
        /// <summary>
        /// These shared defaults seed the backing fields of every new instance. Being static
        /// readonly, they cannot be reassigned, while each instance can change its own values
        /// through the setters.
        /// </summary>
        public static readonly string DefaultSigningInstructions = "Before signing this document, verify that the content you are signing is correct.";
        public static readonly string DefaultSuggestedSignerName = "";
        public static readonly string DefaultSuggestedEmail = "";
        public static readonly string DefaultSuggestedTitle = "";

        private string m_SuggestedSignerName = DefaultSuggestedSignerName;
        private string m_SuggestedEmail = DefaultSuggestedEmail;
        private string m_SuggestedTitle = DefaultSuggestedTitle;
        private string m_SigningInstructions = DefaultSigningInstructions;

        public OfficeSignatureFieldTemplate()
            : base()
        {

        }
        public OfficeSignatureFieldTemplate(string id) : base(id) { }

        /// <summary>
        /// The setters store whatever they are given, including null; nothing here restores the
        /// default.
        /// </summary>
        public string SuggestedSignerName
        {
            get
            {
                return m_SuggestedSignerName;
            }
            set
            {
                m_SuggestedSignerName = value;
            }
        }
        public string SuggestedEmail
        {
            get
            {
                return m_SuggestedEmail;
            }
            set
            {
                m_SuggestedEmail = value;
            }
        }

        public string SuggestedTitle
        {
            get
            {
                return m_SuggestedTitle;
            }
            set
            {
                m_SuggestedTitle = value;
            }
        }

        public string SigningInstructions
        {
            get
            {
                return m_SigningInstructions;
            }
            set
            {
                m_SigningInstructions = value;
            }
        }        
    }
}
