/*
 * An attributes type for OfficeDocument that adds nothing to the common attributes.
 */
namespace Com.DocuSign.DSA.Document
{
    public class OfficeSignatureAttributes : CommonSignatureAttributes
    {
        public OfficeSignatureAttributes(): base()
        {

        }
    }
}
