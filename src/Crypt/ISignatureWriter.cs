namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Builds signatures of one format over a connection.
    /// </summary>
    internal interface ISignatureWriter
    {
        int GetSignatureSize();
        Signature Sign(byte[] hash, HashType hashAlg, Credentials signCreds);
    }
}
