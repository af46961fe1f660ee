namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// What is shown after the signing time. Stored as a number in the field data (ETF), so the
    /// values must stay as they are.
    /// </summary>
    public enum ExtendedTimeFormat
    {
        None = 0,
        /// <summary>
        /// The offset from GMT, e.g. "+02:00".
        /// </summary>
        GMT = 1,
    }
}
