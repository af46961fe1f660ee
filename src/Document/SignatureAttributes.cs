namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Base of the per-signature settings passed to Sign. Formats that take no settings (XML) use
    /// it as it is.
    /// </summary>
    public class SignatureAttributes
    {
    }
}
