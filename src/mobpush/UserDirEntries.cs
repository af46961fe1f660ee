using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;

namespace Com.DocuSign.DSA.mobpush
{
    #region Constants
    public class LARGE_CONTEXT
    {
        /// <summary>
        /// Fixed 1024-byte buffer; callers exchanging it with the server rely on this exact size.
        /// </summary>
        public byte[] context = new Byte[1024];
    }

    // Different type of Active Directory owner objects
    public class INTERNAL_TECH_ID
    {
        /// <summary>
        /// Eight-byte identifier buffer.
        /// </summary>
        public byte[] tech_id = new Byte[8];
    }

    public class USER_RECORD_EXTENSION
    {
        public byte[] credential = new Byte[512];
        /// <summary>
        /// The two length fields give how many bytes of credential and ext_credential are in use;
        /// they should stay within 512 and 64.
        /// </summary>
        public UInt32 credential_len;
        public byte[] ext_credential = new Byte[64];
        public UInt32 ext_credential_len;
        public UInt32 flags;
    }

    // Definition of the directory user record

    public class USER_DIRECTORY_RECORD
    {

        /// <summary>
        /// Arrays hold UTF-16 code units; a GUID string of 36 characters fits within the 40 slots.
        /// </summary>
        public UInt16[] object_GUID = new UInt16[40];                         // GUID in format XXXXXXXX-YYYY-ZZZZ-WWWW-TTTTTTTTTTTT
        /// <summary>
        /// Each *_len field gives the used character count of the matching fixed UInt16 array below
        /// and must not exceed that array's length.
        /// </summary>
        public Int32 object_GUID_len;                  // Length in chars of object_GUID
        public UInt16[] distinguished_name = new UInt16[512];
        public Int32 distinguished_name_len;           // Length in chars of distinguished_name
        public UInt16[] user_principal_name = new UInt16[512];
        public Int32 user_principal_name_len;          // Length in chars of user_principal_name
        public UInt16[] phone_number = new UInt16[64];
        public Int32 phone_number_len;                 // Length in chars of phone_number
        public UInt16[] mail = new UInt16[256];
        public Int32 mail_len;                         // Length in chars of mail

        public UInt16[] display_name = new UInt16[256];                      // i.e. test-SrvUser-1

        public Int32 display_name_len;                 // Length in chars of display_name
        public UInt16[] CN = new UInt16[256];                                // i.e. test-SrvUser-1
        public Int32 CN_len;                           // Length in chars of CN
        public Int32 user_type;                                       // User type: workstation or administrative
        /// <summary>
        /// Created with the record so it is never null on a new instance.
        /// </summary>
        public USER_RECORD_EXTENSION user_record_extension = new USER_RECORD_EXTENSION();
    }

    public class ACCOUNT_DIRECTORY_RECORD
    {
                                                    // or if service host:
                                                    // key_enc_size(16bits) : key_sign_size(16bits)                                              
        public INTERNAL_TECH_ID object_tech_id = new INTERNAL_TECH_ID();        // TECH_ID of the owner object

        public UInt16[] name = new UInt16[128];         // Name reserved for future use
        /// <summary>
        /// Each *_len field counts the characters used in its UInt16 array, bounded by that array's
        /// size, e.g. org_unit_name_len at most 32.
        /// </summary>
        public Int32 name_len;                     // Length in chars of name
        public UInt16[] address = new UInt16[128];      // Address(could be MAC, phone number)
        public Int32 address_len;                  // Length in chars of address
        public UInt16[] phone_number = new UInt16[64];  // Phone number
        public Int32 phone_number_len;             // Length in chars of phone_number
        public string country;                     // based on ISO 3166-1 Alpha-2 codes
        public UInt16[] domain_name = new UInt16[128];  // Account domain name
        public Int32 domain_name_len;              // Length in chars of domain_name
        public UInt16[] org_name = new UInt16[64];      // Account organization name
        public Int32 org_name_len;                 // Length in chars of org_name
        public UInt16[] org_unit_name = new UInt16[32]; // Account organization unit name
        public Int32 org_unit_name_len;            // Length in chars of org_unit_name

        /// <summary>
        /// For a service host the value is split in two 16-bit halves, e.g. enc 2048 and sign 1024
        /// give (2048 &lt;&lt; 16) | 1024.
        /// </summary>
        public UInt32 key_size;                     // Size of public key of the account, 

        public UInt32 account_logon_status;         // Summarized status mask
        public UInt32 packages_mask;                // Bit set when specific package name was associated
        public UInt32 flags_mask;                   // Identifies records flags(i.e. anonymous access, DSRef or not)

    }
    #endregion
}
