namespace Com.DocuSign.DSA
{
    /// <summary>
    /// A user's credentials for logging in to the appliance, or for signing when the appliance asks
    /// for a signature password. Password holds the password's bytes as the appliance stores them
    /// (UTF-16LE, as SAPIHelper.GetByteArray converts a string), or a token for SAML, JWT and OTP.
    /// </summary>
    public class Credentials
    {
        public string User { get; set; }
        public string Domain { get; set; }
        public byte[] Password { get; set; }
        public DSAEnum.CredentialsType CredsType { get; set; }
    }
}
