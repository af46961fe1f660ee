/*
 * Plain data holders with public fields and no methods, for records such as users, system
 * parameters, peer or slave entries, stored objects and upload status. Field initializers allocate
 * the fixed-size buffers and nested records, so a new instance already has zeroed arrays and
 * non-null inner objects. String fields start null and numeric fields start at zero. The _EX and
 * numbered classes do not inherit from the classes they resemble; they repeat the shared fields,
 * so data moves between them only by copying field by field.
 */
using System;

namespace Com.DocuSign.DSA.mobadmin
{
    public class BASIC_TECH_ID
    {
        /// <summary>
        /// Each new instance allocates its own 8-byte zeroed array, so two records share an array
        /// only if this field is reassigned.
        /// </summary>
        public byte[] tech_id = new byte[8];
    };
    public class CONTEXT
    {
        /// <summary>
        /// Allocated as 1024 zero bytes; that size comes only from this initializer and changes if
        /// the field is replaced.
        /// </summary>
        public byte[] context = new byte[1024];
    };
    public class APP_NAME
    {
        public string name = null;
    };
    public class SYS_PARAM_DATA
    {
        public BASIC_TECH_ID SysParamTechID = new BASIC_TECH_ID();
        public String Name;
        public String RegName;
        public String Descr;
        public int ID;
        public int ValueKind;
        public String STRValue;
        public int NumValue;
        public int BoolValue;
        public int MinValue;
        public int MaxValue;
        public int AllowUpdate;
        public int DisplayMode;
        public int DisplayOrder;
    };
    public class USER_STRUCT
    {
        public BASIC_TECH_ID TechID = new BASIC_TECH_ID();
        public String GUID;
        public String Name;
        public UInt32 Kind;
        public Int32 rights_mask;
        public UInt32 update_time;
    };
    public class SLAVE_REC
    {
        public String Name;
        public String Address;
        public int Status;
        public String Description;
        public String TimeDate;
    };
    public class USER_STRUCT_2
    {
        public BASIC_TECH_ID TechID = new BASIC_TECH_ID();
        public String GUID;
        /// <summary>
        /// Each ushort buffer (128 entries here, 256 for CN and mail) has its own int count field,
        /// which starts at 0 and is neither set nor checked against the buffer length by this
        /// class.
        /// </summary>
        public ushort[] name = new ushort[128];
        public int name_len;
        public ushort[] CN = new ushort[256];
        public int CN_len;
        public ushort[] mail = new ushort[256];
        public int mail_len;
        public UInt32 Kind;
        public int rights_mask;
        public UInt32 update_time;
    };
    public class OBJECT_DB_STRUCT
    {
        public BASIC_TECH_ID object_tech_id = new BASIC_TECH_ID();
        public BASIC_TECH_ID user_tech_id = new BASIC_TECH_ID();
        public UInt32 store_id;
        public UInt32 object_id;
        /// <summary>
        /// Unlike the two tech-ID fields above, data has no initializer and stays null until it is
        /// assigned, and data_len is not tied to data.Length here.
        /// </summary>
        public byte[] data;
        public int data_len;
    };
    public class SYS_PARAM_DATA_2
    {
        /// <summary>
        /// Created eagerly, so SysParam and its nested SysParamTechID are non-null on a new
        /// instance, and only FolderName starts null.
        /// </summary>
        public SYS_PARAM_DATA SysParam = new SYS_PARAM_DATA();
        public String FolderName;
    };
    public class USER_STRUCT_3
    {
        public BASIC_TECH_ID TechID = new BASIC_TECH_ID();
        public int EnrollmentStatus;
        public int EnrollmentReason;
        public int LoginStatus;
        public int Counter1;
        public int Counter2;
        public int Counter3;
    };
    public class CONSOLE_INFO_PARAM_DATA
    {
        public String ValName;
        public String STRValue;
        public int paramID;
    };
    public class COSIGN_BASIC_INFO_STRUCT
    {
        public String Name;
        public String Address;
        public int rc;
    };
    public class COSIGN_INFO_STRUCT
    {
        public String Name;
        public String Address;
        public int Status;
        public String Description;
        public String TimeDate;
        public int Role;
    };
    public class DLM_UPLOAD_INFO_STRUCT
    {
        public int operation;
        public String description;
        public UInt32 min_ver_major;
        public UInt32 min_ver_minor;
        public UInt32 max_ver_major;
        public UInt32 max_ver_minor;
        public String status_file_name;
    };
    public class DLM_UPLOAD_STATUS_STRUCT
    {
        public String module_name;
        public UInt32 module_version;
        public int upload_time;
        public int last_status_time;
        public int last_rc;
        public UInt32 flags;
        public int module_status;
        public String status_description;
        public int progress_position;
    };
    public class APPLICATION_STRUCT
    {
        public string application_name;
    };
    public class COSIGN_INFO_STRUCT_EX
    {
        public String Name;
        public String Address;
        public String AddressV6;
        public int Status;
        public String Description;
        public String TimeDate;
        public int Role;
        public int TotalSignaturesCounter;
        public int PeriodSignaturesCounter;
        public int SignaturesCounterResetTime;
    };
    public class SLAVE_REC_EX
    {
        public String Name;
        public String Address;
        public String AddressV6;
        public int Status;
        public String Description;
        public String TimeDate;
    };
    public class COSIGN_BASIC_INFO_STRUCT_EX
    {
        public String Name;
        public String Address;
        public String AddressV6;
        public int rc;
    };


}
