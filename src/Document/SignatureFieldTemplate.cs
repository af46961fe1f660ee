namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Base template of a signature field: what a field is created from, and what it is read back
    /// into. Only the Id is common to all formats.
    /// </summary>
    public class SignatureFieldTemplate
    {
        private string m_Id;

        public SignatureFieldTemplate()
        {
        }

        public SignatureFieldTemplate(string id)
        {
            m_Id = id;
        }

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
    }
}
