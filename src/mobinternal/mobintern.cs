using System;

namespace Com.DocuSign.DSA.mobinternal
{
    /// <summary>
    /// Every instance carries a zeroed 1024-byte buffer, so callers get a full-size block without
    /// allocating it.
    /// </summary>
    public class LARGE_CONTEXT
    {
        public byte[] context = new byte[1024];

        public LARGE_CONTEXT() { }
    }

    /// <summary>
    /// Each tech ID is a fixed 8-byte buffer, zeroed on construction.
    /// </summary>
    public class INTERNAL_TECH_ID
    {
        public byte[] tech_id = new byte[8];

        public INTERNAL_TECH_ID() { }
    }

    /// <summary>
    /// DSAMAN_RPC_USER_RECORD_EXTENSION
    /// </summary>
    public class USER_RECORD_EXTENSION
    {
        public byte[] credential = new byte[512];
        /// <summary>
        /// The length fields start at zero and are kept apart from the buffers, which always keep
        /// their full size (512 and 64 bytes), so the lengths, not the array sizes, tell how much
        /// of each buffer is in use.
        /// </summary>
        public UInt32 credential_len;
        public byte[] ext_credential = new byte[64];
        public UInt32 ext_credential_len;
        public UInt32 flags;

        public USER_RECORD_EXTENSION() { }
    }

    /// <summary>
    /// DSAMAN_RPC_USER_DIRECTORY_RECORD
    /// </summary>
    public class USER_DIRECTORY_RECORD
    {

        /// <summary>
        /// The arrays are allocated at fixed sizes: 40 + 512 + 512 + 64 + 256 * 3 = 1896 UInt16
        /// elements, 3792 bytes, before the nested extension.
        /// </summary>
        public UInt16[] object_GUID = new UInt16[40];
        /// <summary>
        /// Each length starts at zero and pairs with the array of the same name below.
        /// </summary>
        public int object_GUID_len;                 // length of the object GUID
        public UInt16[] distinguished_name = new UInt16[512];
        public int distinguished_name_len;          // length of the distinguished name of user
        public UInt16[] user_principal_name = new UInt16[512];
        public int user_principal_name_len;         // length of the user principal name
        public UInt16[] phone_number = new UInt16[64];
        public int phone_number_len;                // length of the user phone number
        public UInt16[] mail = new UInt16[256];
        public int mail_len;                        // length of the user email
        public UInt16[] display_name = new UInt16[256];
        public int display_name_len;                // length of the display name
        public UInt16[] CN = new UInt16[256];
        public int CN_len;                          // length of the common name
        public int user_type;                       // user type
        /// <summary>
        /// Created eagerly so the nested record is never null on a new instance.
        /// </summary>
        public USER_RECORD_EXTENSION user_record_extension = new USER_RECORD_EXTENSION();

        public USER_DIRECTORY_RECORD() { }
    }

    public class CONTEXT
    {
        /// <summary>
        /// A fixed, zeroed 250-byte buffer, smaller than LARGE_CONTEXT's 1024.
        /// </summary>
        public byte[] context = new byte[250];

        public CONTEXT() { }
    }

    public class CERTREQ_DATA
    {
        /// <summary>
        /// All three tech IDs are allocated here, so none is null on a new record.
        /// </summary>
        public INTERNAL_TECH_ID tech_id = new INTERNAL_TECH_ID();   // technology id for the request
        public INTERNAL_TECH_ID user_tech_id = new INTERNAL_TECH_ID();     // xserver request tech id
        public INTERNAL_TECH_ID object_tech_id = new INTERNAL_TECH_ID();   // xserver request tech id
        public int request_id;                              // certificate request ID
        public int status;                                  // Certificate request record status
        public byte[] CRQ = new byte[2048];
        /// <summary>
        /// CRQLen starts at zero while CRQ is always the full 2048 bytes.
        /// </summary>
        public int CRQLen;                                  // legth of the CRQ

        public CERTREQ_DATA() { }
    }

    /// <summary>
    /// Pending queue modified Record Ids.
    /// </summary>
    public class PENDING_RECS_IDS
    {
        /// <summary>
        /// Same identifiers as CERTREQ_DATA but without the request buffer.
        /// </summary>
        public INTERNAL_TECH_ID tech_id = new INTERNAL_TECH_ID();   // technology id for the request
        public INTERNAL_TECH_ID user_tech_id = new INTERNAL_TECH_ID();     // xserver request tech id
        public INTERNAL_TECH_ID object_tech_id = new INTERNAL_TECH_ID();   // xserver request tech id
        public int request_id;                              // certificate request ID
        public int status;                                  // Certificate request record status

        public PENDING_RECS_IDS() { }
    }

    /// <summary>
    /// Object queue modified Record Ids.
    /// </summary>
    public class OBJECT_RECS_IDS
    {
        public INTERNAL_TECH_ID TechID = new INTERNAL_TECH_ID();       // technology id for the request
        public INTERNAL_TECH_ID UserTechID = new INTERNAL_TECH_ID();    // IE service                
        public UInt32 store_id;                             // store data created for
        public UInt32 object_id;                            // object identification
        public Int32 CertReqID;                             // certificate request ID

        public OBJECT_RECS_IDS() { }
    }

    /// <summary>
    /// Object queue additional parameters.
    /// </summary>
    public class OBJECT_RECS_IDS_EX
    {
        /// <summary>
        /// The base record is created eagerly, so BasicObjectRec is never null on a new instance.
        /// </summary>
        public OBJECT_RECS_IDS BasicObjectRec = new OBJECT_RECS_IDS();
        public byte[] CertSerialNumber = new byte[20];
        /// <summary>
        /// CertSerialNumberLen starts at zero; CertSerialNumber stays a 20-byte buffer whatever the
        /// length.
        /// </summary>
        public UInt32 CertSerialNumberLen;

        public OBJECT_RECS_IDS_EX() { }
    }
}
