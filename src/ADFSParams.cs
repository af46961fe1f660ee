namespace Com.DocuSign.DSA
{
    /// <summary>Holds required parameters to find correspodning STS and performa a SAML token request.
    /// ADFSParam are common for DS SSO and SFDC SSO</summary>
    public class ADFSParams
    {
        public string Realm { get; set; }
        public string Idp { get; set; }
        /// <summary>
        /// The endpoint type is a raw int with no range check.
        /// </summary>
        public int EndPointType { get; set; }

        /// <summary>
        /// These resource STS settings form a second set alongside Realm, Idp and EndPointType.
        /// </summary>
        public string ResourceSTS { get; set; }
        public string ResourceStsRealm { get; set; }
        public int ResourceStsEndPointType { get; set; }

        /// <summary>Specifies the STS key</summary>
        public string ResourceSTSKeyType { get; set; }
    }
}
