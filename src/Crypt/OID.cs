using System;
namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Only these fixed instances can exist, because the constructor is private.
    /// </summary>
    public class OID 
    {
        // add here oids which are used by SAPI and things might for CertificateOptions 
        public static readonly OID SHA256 = new OID("2.16.840.1.101.3.4.2.1");
        /// <summary>
        /// Dotted-decimal object identifiers are returned as given by getOID.
        /// </summary>
        public static readonly OID RSAEncryption = new OID("1.2.840.113549.1.1.1");

        private String m_Oid;

        private OID(String oid)
        {
            m_Oid = oid;
        }

        public String getOID()
        {
            return m_Oid;
        }
    }  
}
