using System;

using System.Runtime.InteropServices;
using System.DirectoryServices;

namespace Com.DocuSign.DSA.mobbasic
{
    public class BASIC_TECH_ID
    {
        /// <summary>
        /// The ByValArray size must match the array length so that marshalling copies exactly 8
        /// inline bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
        public byte[] tech_id = new byte[8]; //char data[8]; 

    }

    public class CONTEXT
    {
        /// <summary>
        /// This is a fixed 250-byte inline buffer; the array must stay that long when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=250)]
        public byte[] context = new byte[250]; //char _context[250];
    }

    public class OBJECT_DB_STRUCT
    {
        public BASIC_TECH_ID object_tech_id = new BASIC_TECH_ID(); // BASIC_TECH_ID object_tech_id;
        public BASIC_TECH_ID user_tech_id = new BASIC_TECH_ID();// BASIC_TECH_ID user_tech_id;
        public UInt32 store_id;
        public UInt32 object_id; //unsigned long object_id;
        /// <summary>
        /// data_len is kept separately from data, so the two can disagree; readers should not
        /// assume data.Length equals data_len.
        /// </summary>
        public byte[] data;// unsigned char *data;
        public Int32 data_len;//unsigned long data_len;
    }

    public class VERSION
    {
        public UInt32 major; //unsigned long major;
        public UInt32 minor; //unsigned long minor;
    }

    public class SERVER_INFO
    {
        public VERSION firmware = new VERSION(); //VERSION firmware;
        public VERSION hardware= new VERSION(); // VERSION hardware;
        public String serial_number; //String serial_number;
        public UInt32 time; //unsigned long time;   
    }

    public class SW_UPDATE_REC
    {
        public UInt32 valid; //unsigned long valid;
        public UInt32 version; //unsigned long version;
        public UInt32 dir_type; //unsigned long dir_type;
        public String path; //unsigned char *path;
        public UInt32 execute_flag; //unsigned long execute_flag;
    }

    public class USER_GROUP_REC
    {
        public BASIC_TECH_ID TechID =new BASIC_TECH_ID(); // BASIC_TECH_ID TechID;
        /// <summary>
        /// The native field is 37 characters, which is room for a 36-character GUID string plus its
        /// terminator.
        /// </summary>
        public String GUID; //char GUID[37];
        public String Name; //char *Name;
        public UInt32 Kind; //unsigned long Kind;
    }

    public class LARGE_CONTEXT
    {
        /// <summary>
        /// This is a fixed 1024-byte inline buffer, the larger counterpart of CONTEXT.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=1024)]
        public byte[] context = new byte[1024]; //char _context[1024];
    }

}
