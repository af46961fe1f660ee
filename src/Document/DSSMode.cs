namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The validation data a signature's DSS (document security store) entry gets: none, the CRLs
    /// of the chain, the OCSP responses of the chain, or the signer's OCSP response and the CRLs of
    /// the issuers.
    /// </summary>
    public enum DSSMode
    {
        None,
        Crl,
        Ocsp,
        Mixed,
    }
}
