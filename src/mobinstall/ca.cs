using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.mobinstall
{
    //
    // Wrappers for API structures passed by reference 
    // 
    // Note: In general, C# strings should be allocated with size larger then 
    //       expected buffer size for the last character - end-of-line symbol - 
    //       which is always omitted     
    //
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class CONTEXT
    {
        /// <summary>
        /// 1024 bytes preallocated; the receiver fills it in place.
        /// </summary>
        public byte[] context = new byte[1024];
    }

    // Generic datatype to exchange the variabe length data
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class GENERIC_BUFFER_STRUCT
    {
        /// <summary>
        /// Sequential layout: the field order must stay identical to the native structure;
        /// reordering or inserting fields shifts every later offset.
        /// </summary>
        public uint version;
        /// <summary>
        /// Tells the native side how many bytes of buffer are meaningful; it should not exceed
        /// 8196.
        /// </summary>
        public uint length;
        /// <summary>
        /// SizeConst must equal the array length. The native side expects exactly 8196 inline
        /// bytes, so a different array size breaks marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (8196))]
        public byte[] buffer = new byte[8196];
    }

    /// <summary>
    /// C# representation of API structure for OLD style install/config 
    /// </summary>
    //
    // Wrappers for API structures passed by reference 
    // 
    // Note: In general, C# strings should be allocated with size larger then 
    //       expected buffer size for the last character - end-of-line symbol - 
    //       which is always omitted     
    //
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class OLD_CA_STRUCT
    {
        /// <summary>
        /// With CharSet.Ansi, string fields are marshaled as pointers to ANSI strings, so
        /// characters outside the current code page are lost.
        /// </summary>
        public string CA_name;
        public int CA_type;
        public string organization;
        public string organizational_unit;
        public string country;
        public string city;
        public string state;
        public string email;
        public string description;
        /// <summary>
        /// The last field; keep it after the strings to preserve the native layout.
        /// </summary>
        public uint key_length;
    };

    // This one combines the install/config structure above with the variabe length data structures
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class OLD_INSTALL_STRUCT
    {
        public string DNS_IP_address;
        public string mobility_user_name;
        public string mobility_user_password;
        public string SCP_GUID;
        public string domain_name;
        public string AD_machine_name;
        public string administrator_user_name;
        public string administrator_password;
        public string computer_AD_location;
        public string base_DN_AD_location;
        public string DC_DN;

        [MarshalAs(UnmanagedType.Struct)]
        public OLD_CA_STRUCT CA_info = new OLD_CA_STRUCT();
        /// <summary>
        /// Field order, not name, fixes the native offset, so this name stays as it is.
        /// </summary>
        public uint cluser_ID;
        public uint directory_kind;
        public GENERIC_BUFFER_STRUCT generic_buffer_struct =
            new GENERIC_BUFFER_STRUCT();
    };

    ///
    /// End of C# representation of OLD API structures 
    /// 


    /// <summary>
    /// C# representation of API structures for CO-SIGN admin credentials  
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class COSIGN_ADMIN_STRUCT
    {
        public string cosign_admin_user_name;
        public string cosign_admin_GUID;

        /// <summary>
        /// The credential is sent as a fixed 512-byte inline block; cosign_admin_cred_len tells the
        /// native side how many bytes are used.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] cosign_admin_cred = new byte[512];
        /// <summary>
        /// Must not exceed 512, the inline size of cosign_admin_cred.
        /// </summary>
        public uint cosign_admin_cred_len;
        /// <summary>
        /// Fixed 64-byte inline block paired with cosign_admin_extra_cred_len.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] cosign_admin_extra_cred = new byte[64];
        /// <summary>
        /// Must not exceed 64, the inline size of cosign_admin_extra_cred.
        /// </summary>
        public uint cosign_admin_extra_cred_len;
    }
    ///
    /// End of C# representation of API structures for CO-SIGN admin credentials  
    /// 


    /// <summary>
    /// C# representation of API structures for CO-SIGN install/config 
    /// </summary>
    //
    // Wrappers for API structures passed by reference 
    // 
    // Note: In general, C# strings should be allocated with size larger then 
    //       expected buffer size for the last character - end-of-line symbol - 
    //       which is always omitted     
    //
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class CA_STRUCT
    {
        public string CA_name;
        public int CA_type;
        public string organization;
        public string organizational_unit;
        public string country;
        public string city;
        public string state;
        public string email;
        public string description;
        public uint key_length;
        /// <summary>
        /// Added after key_length; the native structure must have the same order.
        /// </summary>
        public uint key_type;

        /// <summary>
        /// Two strings follow the key fields, so this layout is not interchangeable with
        /// OLD_CA_STRUCT.
        /// </summary>
        public string AIA_publication_location;
        public string CRL_publication_location;
    };

    // This one combines the install/config structure above with the variabe length data structures
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class INSTALL_STRUCT
    {
        public string DNS_IP_address;
        public string mobility_user_name;
        public string mobility_user_password;
        public string SCP_GUID;
        public string domain_name;
        public string AD_machine_name;
        public string administrator_user_name;
        public string administrator_password;
        public string computer_AD_location;
        public string base_DN_AD_location;
        public string DC_DN;

        /// <summary>
        /// Nested objects must be created here, since marshaling a null nested structure fails.
        /// </summary>
        public CA_STRUCT CA_info = new CA_STRUCT();
        public uint cluser_ID;
        public uint directory_kind;
        /// <summary>
        /// Present only in the newer layout; directory_kind alone describes the directory in the
        /// old one.
        /// </summary>
        public uint sub_directory_kind;
        public COSIGN_ADMIN_STRUCT cosign_admin_struct =
            new COSIGN_ADMIN_STRUCT();

        public GENERIC_BUFFER_STRUCT generic_buffer_struct =
            new GENERIC_BUFFER_STRUCT();
    };
    ///
    /// End of C# representation of API structures for CO-SIGN install/config 
    /// 
}
