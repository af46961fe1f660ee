namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Hash algorithms a signature can be made with. The names are the algorithm names BouncyCastle's
    /// DigestUtilities and the configuration use, so they must not change.
    /// </summary>
    public enum HashType
    {
        SHA1,
        SHA256,
        SHA384,
        SHA512
    }
}
