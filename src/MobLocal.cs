/*
 * Handles login and logoff against a signing server over a DSASSLSocket, and defines the numeric
 * result codes the client and server report. Each public entry point builds a request, sends it
 * with m_Sock.Xmsg under a message type, and turns the reply into an int in which MOB_OK (0) means
 * success. mob_login_ex_3 picks a path by AuthMode: an SSPI token exchange, a username/password or
 * token payload that the server verifies, or a chain of Rpc authenticate calls. Whichever path
 * succeeds, the login is finished with rpc.mob_login_. Request payloads start after a fixed
 * 40-byte header and use the big-endian length prefixes and integers written by the Encode
 * helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Com.DocuSign.DSA
{

    /// <summary>
    /// Owns one socket and runs its login and logoff exchanges over it. The error fields below are
    /// the values its methods return, so callers compare a result against these names.
    /// </summary>
    public class MobLocal
    {
        /// <summary>
        /// OR'd into the caller's flags only on the JWT path of mob_login_token_common. With 0x8
        /// set, the server gets the token through the username/password message type together with
        /// the 4-byte flags word.
        /// </summary>
        const uint AUTHENTICATION_TYPE_FLAGS_JWT_CREDS = 0x00000008;

        #region Error Constatns

        /// <summary>
        /// These codes are static readonly fields rather than const, so they cannot be case labels
        /// in a switch; callers test them with == or if chains. MOB_OK is the success value for
        /// every method in this class.
        /// </summary>
        public static readonly int MOB_OK = (0);

        /// <summary>
        /// Client-side codes start at 5000. Related failures then share a block of a hundred: 5100
        /// for database tables, 5200 for objects, 5300 for RSA keys, 5400 for users, 5700 for login
        /// and so on.
        /// </summary>
        public static readonly int MOB_FIRST_ERROR_CODE = (5000);
        public static readonly int MOB_GENERAL_ERROR = (5001);

        public static readonly int MOB_INVALID_PARAMETER = (5002);
        public static readonly int MOB_NULL_PARAMETER_NOT_ALLOWED = (5003);
        public static readonly int MOB_FAILED_TO_INIT_SYM_LIB = (5004);
        /// <summary>
        /// One of the generic codes in the 5001 to 5087 block. None of the methods in this class
        /// return it; they produce the login codes from 5700 upward and the RPC codes at 5016 and
        /// 5036.
        /// </summary>
        public static readonly int MOB_USER_IS_NOT_AUTHENTICATED = (5005);

        public static readonly int MOB_FAILED_TO_INIT_COM = (5006);
        public static readonly int MOB_FAILED_TO_INIT_DB = (5007);
        public static readonly int MOB_FAILED_TO_INIT_LOG = (5008);
        public static readonly int MOB_FAILED_CREATE_GUID = (5009);

        public static readonly int MOB_FAILED_TO_GET_GUID = (5010);
        public static readonly int MOB_FAILED_TO_GET_AD_MACHINE_NAME = (5011);
        public static readonly int MOB_GENERAL_SERVER_ERROR = (5012);
        public static readonly int MOB_INSUFFICIENT_MEMORY = (5013);

        public static readonly int MOB_USER_IS_NOT_ADMINISTRATOR = (5014);
        public static readonly int MOB_RPC_FAILED_TO_EXECUTE_CALL = (5015);
        /// <summary>
        /// Returned by mob_logoff_ex_3 when the clear-session reply arrives but is shorter than the
        /// 40-byte header plus the 4-byte result, so no result can be read from it.
        /// </summary>
        public static readonly int MOB_RPC_FAILED_TO_EXECUTE_CALL_WITH_UNKNOWN_RESULT = (5016);
        public static readonly int MOB_FAILED_TO_LOCK_MEMORY = (5017);

        public static readonly int MOB_FAILED_TO_READ_SERIAL_NUM = (5018);
        public static readonly int MOB_FAILED_TO_INIT_TASKS_MODULE = (5019);
        public static readonly int MOB_FUNCTION_NOT_IMPLEMENTED = (5020);
        public static readonly int MOB_FAILED_TO_CREATE_EVENT = (5021);

        public static readonly int MOB_FAILED_TO_LOGON_USER = (5022);
        public static readonly int MOB_FAILED_READ_DATA_FROM_INI = (5023);
        public static readonly int MOB_FAILED_INIT_SERVER_VERSION = (5024);
        public static readonly int MOB_UNKNOWN_MSG_TYPE = (5025);

        public static readonly int MOB_AUTHENTICATION_REQUIRED = (5026);
        public static readonly int MOB_GET_CA_INFO_ILLEGAL_FLAG = (5027);
        public static readonly int MOB_GET_CA_INFO_FAILED_CR_INST = (5028);
        public static readonly int MOB_GET_CA_INFO_CANT_GET_CA_NAM = (5029);

        public static readonly int MOB_GET_CA_INFO_FAILED_TO_WRITE = (5030);
        public static readonly int MOB_NEED_MORE_SPACE = (5031);
        public static readonly int MOB_USER_IS_NOT_PUSH_ADMINISTRATOR = (5032);
        public static readonly int MOB_FAILED_TO_SET_LOCAL_SCP = (5033);

        public static readonly int MOB_FAILED_TO_ALLOCATE_MEMORY = (5034);
        public static readonly int MOB_FAILED_TO_END_SYNC_USERS = (5035);
        /// <summary>
        /// Returned by mob_logoff_ex_3 when mob_get_server_info reports a firmware major version of
        /// 6 or lower; in that case the clear-session request is never sent.
        /// </summary>
        public static readonly int MOB_UNSUPPORTED_NEW_RPC_FUNC = (5036);
        public static readonly int MOB_UNSUPPORTED_ON_SLAVE = (5037);

        public static readonly int MOB_FAILED_TO_FIND_SERVER = (5038);
        public static readonly int MOB_FAILED_TO_START_CA_SERVICE = (5039);
        public static readonly int MOB_CA_IS_NOT_SUBORDINATE = (5040);
        public static readonly int MOB_GET_CA_INFO_BUFFER_TOO_SHORT = (5041);

        public static readonly int MOB_CA_FILES_FAILED_TO_DEL = (5042);
        public static readonly int MOB_CA_FILES_BACKUP_DOES_NOT_EXIST = (5043);
        public static readonly int MOB_CA_FILES_FAILED_TO_COPY = (5044);
        public static readonly int MOB_USER_CN_IS_BLANK = (5045);

        public static readonly int MOB_FIPS_INTEGRITY_GENERAL_ERROR = (5046);
        public static readonly int MOB_FIPS_INTEGRITY_FILE_ERROR = (5047);
        public static readonly int MOB_FIPS_INTEGRITY_ALLOC_ERROR = (5048);
        public static readonly int MOB_FIPS_INTEGRITY_SIGN_ERROR = (5049);

        public static readonly int MOB_FIPS_INTEGRITY_VERIFY_ERROR = (5050);
        public static readonly int MOB_FAILED_TO_CREATE_NON_FIPS_FILE = (5051);
        public static readonly int MOB_API_IS_BLOCKED = (5052);
        public static readonly int MOB_PARAMETER_TOO_SHORT = (5053);

        public static readonly int MOB_ACTION_IS_NOT_SUPPORTED_BY_CA_TYPE = (5054);
        public static readonly int MOB_INVALID_PKCS1_BLOCK = (5055);
        public static readonly int MOB_INVALID_FIPS_APPROVED_ALGO = (5056);
        public static readonly int MOB_INVALID_FIPS_RSA_KEY_SIZE = (5057);

        public static readonly int MOB_INVALID_IZUR_PARAMETER = (5058);
        public static readonly int MOB_INVALID_PROTOCOL_VERSION = (5059);
        public static readonly int MOB_MESSAGE_TOO_SHORT = (5060);
        public static readonly int MOB_FILE_NOT_FOUND = (5061);

        public static readonly int MOB_OPERATION_NOT_PERMITTED = (5062);
        public static readonly int MOB_CHUNK_DOES_NOT_EXIST = (5063);
        public static readonly int MOB_FAILED_TO_READ_FILE = (5064);
        public static readonly int MOB_REQUESTED_BUFF_IS_TOO_LONG = (5065);

        public static readonly int MOB_INVALID_FILE_REQUEST = (5066);
        public static readonly int MOB_INVALID_SEND_LEN = (5067);
        public static readonly int MOB_IP_NOT_ALLOWED_ADMIN_OP = (5068);
        public static readonly int MOB_APP_NOT_ALLOWED_BY_PACKAGE = (5069);

        public static readonly int MOB_ACCOUNT_ENFORCE_PROMPT_FOR_SIGN = (5070);
        public static readonly int MOB_GEN_AUK_ENCRYPTED_AND_CLEAR_ARE_EQUAL = (5071);
        public static readonly int MOB_GEN_AUK_DECRYPTED_AND_CLEAR_NOT_EQUAL = (5072);
        public static readonly int MOB_AUK_IS_EMPTY = (5073);

        public static readonly int MOB_AUK_FAILED_TO_ENCRYPT = (5074);
        public static readonly int MOB_AUK_FAILED_TO_DECRYPT = (5075);
        public static readonly int MOB_GEN_AUK_FAILED = (5076);
        public static readonly int MOB_ERR_ADMINISTRATOR_CANT_SIGN = (5077);

        public static readonly int MOB_ACCOUNT_ALREADY_ACTIVATED = (5078);
        public static readonly int MOB_ERR_PASSWORD_TOO_LONG = (5079);
        public static readonly int MOB_FAILED_TO_GET_SVMK_KEY = (5080);
        public static readonly int MOB_FAILED_DETERMINE_IP_TYPE = (5081);

        public static readonly int MOB_NO_IP_ADDRESS_AVAILABLE = (5082);
        public static readonly int MOB_EXCEED_MAX_USERS_FOR_AUTOMATICE_REFRESH_CERTS = (5083);
        public static readonly int MOB_UNSUPPORTED_FUNCTION = (5084);
        public static readonly int MOB_ERR_NO_USER_RIGHT_CANT_GEN_KEY = (5085);

        public static readonly int MOB_COPY_BACKUP_TIMEOUT = (5086);
        public static readonly int MOB_UNABLE_TO_CONNECT = (5087);

        /// <summary>
        /// Database schema codes run from 5100 to 5121. The object-store block that follows starts
        /// at 5201, so 5122 to 5200 are not defined.
        /// </summary>
        public static readonly int MOB_DB_ALTER_USER_TABLE_2_5_FAILED = (5100);
        public static readonly int MOB_DB_FIND_TABLE_ID = (5101);
        public static readonly int MOB_DB_CONFIGURE_ALLOW_UPDATES_FAILED = (5102);
        public static readonly int MOB_DB_RECONFIGURE_OVERRIDE_FAILED = (5103);

        public static readonly int MOB_DB_UPDATE_COL_ID_FAILED = (5104);
        public static readonly int MOB_DB_FAILED_CREATE_BACKUP_TABLE = (5105);
        public static readonly int MOB_DB_ALTER_USER_TABLE_3_1_FAILED = (5106);
        public static readonly int MOB_DB_ALTER_SYS_PARAM_TABLE_3_1_FAILED = (5107);

        public static readonly int MOB_DB_ALTER_OBJECT_TABLE_3_1_FAILED = (5108);
        public static readonly int MOB_DB_ALTER_RSA_KEY_TABLE_3_1_FAILED = (5109);
        public static readonly int MOB_DB_FAILED_CREATE_CERTREQ_TABLE = (5110);
        public static readonly int MOB_RSA_KEY_FAILED_TO_CREATE_INDEX = (5111);

        public static readonly int MOB_SYS_PARAM_FAILED_TO_CREATE_INDEX = (5112);
        public static readonly int MOB_DB_FAILED_CREATE_REVCERT_TABLE = (5113);
        public static readonly int MOB_DB_FAILED_CREATE_ACCOUNT_TABLE = (5114);
        public static readonly int MOB_DB_ALTER_USER_TABLE_6_0_FAILED = (5115);

        public static readonly int MOB_DB_USER_FAILED_TO_INSERT_INDEX = (5116);
        public static readonly int MOB_DB_OBJECT_FAILED_TO_INSERT_INDEX = (5117);
        public static readonly int MOB_DB_ALTER_TABLE_6_5_FAILED = (5118);
        public static readonly int MOB_DB_ALTER_TABLE_8_0_FAILED = (5119);

        public static readonly int MOB_DB_FAILED_CREATE_DB_EVENT_LOG_TABLE = (5120);
        public static readonly int MOB_DB_FAILED_CREATE_TOKEN_TABLE = (5121);
        public static readonly int MOB_OBJECT_INVALID_CONTEXT = (5201);
        public static readonly int MOB_OBJECT_FAILED_GET_NEXT = (5202);
        public static readonly int MOB_OBJECT_FAILED_TO_INSERT = (5203);
        public static readonly int MOB_OBJECT_FAILED_TO_SELECT = (5204);

        public static readonly int MOB_OBJECT_FAILED_TO_DELETE = (5205);
        public static readonly int MOB_OBJECT_FAILED_TO_UPDATE = (5206);
        public static readonly int MOB_OBJECT_FAILED_GET = (5207);
        public static readonly int MOB_OBJECT_FAILED_DELETE_ALL = (5208);
        public static readonly int MOB_OBJECT_NOT_FOUND = (5209);

        public static readonly int MOB_OBJECT_FAILED_TO_DECRYPT = (5210);
        public static readonly int MOB_OBJECT_FAILED_TO_ENCRYPT = (5211);
        public static readonly int MOB_OBJECT_BUFFER_TOO_SHORT = (5212);
        public static readonly int MOB_OBJECT_FAILED_VERIFY_HASH = (5213);

        /// <summary>
        /// RSA key codes run from 5301 to 5337, covering both keys held in the database and keys
        /// held on an SSCD device.
        /// </summary>
        public static readonly int MOB_RSA_KEY_ILLEGAL_SIZE = (5301);
        public static readonly int MOB_RSA_KEY_GENERATE_ERR = (5302);
        public static readonly int MOB_RSA_KEY_ILLEGAL_EXPONENT = (5303);
        public static readonly int MOB_RSA_KEY_FAILED_TO_INSERT = (5304);

        public static readonly int MOB_RSA_KEY_FAILED_TO_SELECT = (5305);
        public static readonly int MOB_RSA_KEY_KEY_LEN_TOO_SMALL = (5306);
        public static readonly int MOB_RSA_KEY_EXP_LEN_TOO_SMALL = (5307);
        public static readonly int MOB_RSA_KEY_WRONG_CLEAR_SIZE = (5308);

        public static readonly int MOB_RSA_KEY_WRITE_ERR = (5309);
        public static readonly int MOB_RSA_KEY_DECRYPT_ERR = (5310);
        public static readonly int MOB_RSA_KEY_FAILED_TO_DELETE = (5311);
        public static readonly int MOB_RSA_KEY_FAILED_DELETE_ALL = (5312);

        public static readonly int MOB_RSA_KEY_MUST_USE_SSCD = (5313);
        public static readonly int MOB_RSA_KEY_MUST_USE_DB = (5314);
        public static readonly int MOB_RSA_KEY_CANT_ENROLL = (5315);
        public static readonly int MOB_RSA_KEY_PIN_OP_FAILED = (5316);

        public static readonly int MOB_RSA_KEY_ENUM_FINISHED = (5317);
        public static readonly int MOB_RSA_KEY_FAILED_GET_STATUS = (5318);
        public static readonly int MOB_RSA_KEY_SSCD_NOT_FOUND = (5319);
        public static readonly int MOB_MUTEX_TMO = (5320);

        public static readonly int MOB_RSA_KEY_SSCD_MUTEX_ERR = (5321);
        public static readonly int MOB_RSA_KEY_SSCD_THREAD_ERR = (5322);
        public static readonly int MOB_THREAD_LAUNCHED = (5323);
        public static readonly int MOB_RSA_SSCD_BAD_PIN = (5324);

        public static readonly int MOB_RSA_SSCD_PIN_LOCKED = (5325);
        public static readonly int MOB_RSA_KEY_FAILED_TO_UPDATE = (5326);
        public static readonly int MOB_RSA_SIGN_ILLEGAL_HASH_TYPE = (5327);
        public static readonly int MOB_RSA_KEY_FAILED_VERIFY_HASH = (5328);

        public static readonly int MOB_RSA_KEY_LENGTH_ERROR = (5329);
        public static readonly int MOB_RSA_KEY_FORMAT_ERROR = (5330);
        public static readonly int MOB_RSA_KEY_WRITE_NOT_PERMITED = (5331);
        public static readonly int MOB_RSA_KEY_MUTEX_ERR = (5332);

        public static readonly int MOB_RSA_KEY_READ_REG_ERROR = (5333);
        public static readonly int MOB_RSA_KEY_DB_ERROR = (5334);
        public static readonly int MOB_RSA_KEY_POOL_EMPTY_ERROR = (5335);
        public static readonly int MOB_RSA_KEY_POOL_KEY_SIZE_ERROR = (5336);

        public static readonly int MOB_RSA_KEY_POOL_EXPONENT_ERROR = (5337);

        /// <summary>
        /// User record codes run from 5401 to 5446. There is no 5400.
        /// </summary>
        public static readonly int MOB_USER_NOT_FOUND = (5401);
        public static readonly int MOB_USER_GENERATE_ERR = (5402);
        public static readonly int MOB_USER_FAILED_TO_INSERT = (5403);

        public static readonly int MOB_USER_FAILED_TO_SELECT = (5404);
        public static readonly int MOB_USER_FAILED_TO_DELETE = (5405);
        public static readonly int MOB_USER_ALREADY_EXIST = (5406);
        public static readonly int MOB_USER_WITHOUT_ACTIVE_GROUP = (5407);

        public static readonly int MOB_USER_FAILED_TO_GET_MOB_USER_NAME = (5408);
        public static readonly int MOB_USER_FAILED_TO_UPDATE = (5409);
        public static readonly int MOB_USER_FAILED_GET_NEXT = (5410);
        public static readonly int MOB_USER_FAILED_TO_PUBLISH_CERT = (5411);

        public static readonly int MOB_USER_INVALID_CONTEXT = (5412);
        public static readonly int MOB_USER_FAILED_GET_CONT = (5413);
        public static readonly int MOB_USER_FAILED_TO_INSERT_NO_PRIV = (5414);
        public static readonly int MOB_USER_LOGIN_DISABLED = (5415);

        public static readonly int MOB_USER_COUNTER_GENERAL_ERROR = (5416);
        public static readonly int MOB_USER_COUNTER_FAILED_TO_INC_ERROR = (5417);
        public static readonly int MOB_USER_COUNTER_FAILED_TO_INIT_ERROR = (5418);
        public static readonly int MOB_USER_COUNTER_IS_NOT_RESETED_ERROR = (5419);

        public static readonly int MOB_USER_GUID_CANNOT_BE_EMPTY = (5420);
        public static readonly int MOB_USER_CANT_CHANGE_PRINCIPAL_NAME = (5421);
        public static readonly int MOB_USER_FAILED_VERIFY_HASH = (5422);
        public static readonly int MOB_USER_PWD_DO_NOT_FIT_POLICY = (5423);

        public static readonly int MOB_USER_OP_ON_CUR_LOGGEDIN_NOT_ALLOWED = (5424);
        public static readonly int MOB_USER_PWD_IN_MIN_VALIDITY_PERIOD = (5425);
        public static readonly int MOB_USER_INFO_FAILED_TO_INSERT = (5426);

        public static readonly int MOB_USER_INFO_FAILED_TO_UPDATE = (5427);
        public static readonly int MOB_USER_INFO_FAILED_TO_SELECT = (5428);
        public static readonly int MOB_USER_INFO_FAILED_GET_NEXT = (5429);
        public static readonly int MOB_USER_INFO_FAILED_TO_DELETE = (5430);

        public static readonly int MOB_USER_FAILED_TO_SET_ADMIN_STATUS = (5431);
        public static readonly int MOB_USER_OP_NOT_PERMIT_ON_THIS_USER = (5432);
        public static readonly int MOB_USER_EXT_INFO_ALREADY_EXIST = (5433);
        public static readonly int MOB_USER_EXT_INFO_USER_TYPE_NOT_ALLOWED = (5434);

        public static readonly int MOB_USER_EXT_INFO_DOESNT_EXIST = (5435);
        public static readonly int MOB_USER_CERT_IS_DIFFERENT = (5436);
        public static readonly int MOB_USER_NEW_CRED_AND_OLD_CRED_EQUAL = (5437);
        public static readonly int MOB_USER_IS_NOT_ACTIVATED = (5438);

        public static readonly int MOB_USER_AUK_IS_NOT_EMPTY = (5439);
        public static readonly int MOB_USER_ACCOUNT_ALREADY_ACTIVATED = (5440);
        public static readonly int MOB_USER_CANT_HAVE_USER_AND_ADMIN_RIGHTS = (5441);
        public static readonly int MOB_USER_CANT_UPDATE_USER_RIGHTS = (5442);

        public static readonly int MOB_USER_ACTIVATION_NOT_ALLOWED = (5443);
        public static readonly int MOB_USER_RIGHTS_CANT_BE_EMPTY = (5444);
        public static readonly int MOB_USER_MUST_HAVE_USER_RIGHTS_TO_SIGN = (5445);

        public static readonly int MOB_USER_CANT_HAVE_GROUP_ADMIN_AND_ADMIN_RIGHTS = (5446);

        /// <summary>
        /// The module and USN blocks skip one value each: 5502 and 5602 are not defined.
        /// </summary>
        public static readonly int MOB_MODULE_NOT_FOUND = (5501);
        public static readonly int MOB_MODULE_FAILED_TO_INSERT = (5503);
        public static readonly int MOB_MODULE_FAILED_TO_SELECT = (5504);

        public static readonly int MOB_MODULE_FAILED_TO_DELETE = (5505);
        public static readonly int MOB_MODULE_ALREADY_EXIST = (5506);
        public static readonly int MOB_USN_NOT_FOUND = (5601);
        public static readonly int MOB_USN_FAILED_TO_INSERT = (5603);

        public static readonly int MOB_USN_FAILED_TO_SELECT = (5604);
        public static readonly int MOB_USN_FAILED_TO_DELETE = (5605);
        public static readonly int MOB_USN_FAILED_TO_UPDATE = (5606);
        public static readonly int MOB_USN_ALREADY_EXIST = (5607);

        /// <summary>
        /// Account codes occupy 5650 to 5663, inside the same hundred as the USN codes.
        /// </summary>
        public static readonly int MOB_ACCOUNT_NOT_FOUND = (5650);
        public static readonly int MOB_ACCOUNT_FAILED_TO_INSERT = (5651);
        public static readonly int MOB_ACCOUNT_FAILED_TO_UPDATE = (5652);
        public static readonly int MOB_ACCOUNT_FAILED_TO_DELETE = (5653);

        public static readonly int MOB_ACCOUNT_FAILED_TO_SELECT = (5654);
        public static readonly int MOB_ACCOUNT_ALEADY_EXIST = (5655);
        public static readonly int MOB_ACCOUNT_INVALID_CONTEXT = (5656);
        public static readonly int MOB_ACCOUNT_FAILED_GET_CONT = (5657);

        public static readonly int MOB_ACCOUNT_NAME_ALREADY_EXIST = (5658);
        public static readonly int MOB_ACCOUNT_NAME_MANDATORY = (5659);
        public static readonly int MOB_ACCOUNT_LICENCE_NUM_OF_USERS_PASS_LIMIT = (5660);
        public static readonly int MOB_ACCOUNT_FAILED_TO_UPDATE_EXT_DATA = (5661);

        public static readonly int MOB_ACCOUNT_FAILED_TO_GET_EXT_DATA = (5662);
        public static readonly int MOB_ACCOUNT_NEW_LICENSE_NUM_OF_USERS_NOT_VALID = (5663);
        /// <summary>
        /// Login codes begin at 5701. This class produces 5702 when the NTLM fallback cannot get
        /// credentials, 5703 when InitializeSecurityContext fails, 5704 when Xmsg fails, and 5705
        /// when an SSPI reply is too short to hold a token.
        /// </summary>
        public static readonly int MOB_LOGIN_FAILED_TO_ENUM = (5701);
        public static readonly int MOB_LOGIN_CLNT_ACQUIRE_CRED_ERR = (5702);

        public static readonly int MOB_LOGIN_INITILAIZE_ERR = (5703);
        public static readonly int MOB_LOGIN_SEND_RECV_ERR = (5704);
        public static readonly int MOB_LOGIN_SERVER_ERR = (5705);
        /// <summary>
        /// Base for mapping a nonzero SSPI handshake status from the server: mob_login_sspi adds
        /// the status minus one, so server status 1 becomes 5706 and status 3 becomes 5708.
        /// MOB_LOGIN_SRV_ACCEPT_ERR on the next line holds the same 5706, so a result of 5706
        /// compares equal to both names.
        /// </summary>
        public static readonly int MOB_LOGIN_SRV_FIRST_ERROR = (5706);

        public static readonly int MOB_LOGIN_SRV_ACCEPT_ERR = (5706);
        public static readonly int MOB_LOGIN_SRV_ACQUIRE_CRED_ERR = (5707);
        public static readonly int MOB_LOGIN_SRV_ACCEPT_GUID_ERR = (5708);
        public static readonly int MOB_ERR_LOGIN_COSIGN_USER_FROM_OUTSIDE = (5709);

        /// <summary>
        /// Returned by mob_login_ex_3 for AuthMode.None and for any mode its switch does not list,
        /// and by mob_login_token_common for any mode other than SAML and JWT.
        /// </summary>
        public static readonly int MOB_LOGIN_UNSUPPORTED_AUTH_MODE = (5710);
        /// <summary>
        /// Returned by ApplyDlgFunc when no dialog function is supplied and the user name or
        /// password is empty.
        /// </summary>
        public static readonly int MOB_LOGIN_DIALOG_ERROR = (5711);
        public static readonly int MOB_LOGIN_USRPWD_VERIFY_ERROR = (5712);
        public static readonly int MOB_LOGIN_USRPWD_PARSE_ERROR = (5713);

        public static readonly int MOB_LOGIN_USRPWD_GETGUID_ERROR = (5714);
        public static readonly int MOB_LOGIN_DIALOG_CANCEL = (5715);
        public static readonly int MOB_LOGIN_ANON_USER_SUCCESS = (5716);
        public static readonly int MOB_LOGIN_ANON_REG_USER_UNKNOW = (5717);

        public static readonly int MOB_LOGIN_ANON_USER_OP_NOT_ALLOWED = (5718);
        public static readonly int MOB_LOGIN_ANON_USER_IMPROPER_STATE = (5719);
        public static readonly int MOB_LOGIN_USER_IS_LOCKED = (5720);
        public static readonly int MOB_LOGIN_USER_PWD_EXPIRED = (5721);

        /// <summary>
        /// Returned by the database-user login path when the server answers with a non-empty
        /// challenge buffer. Because this value is not MOB_OK, mob_login_ex_3 then skips its final
        /// mob_login_ call.
        /// </summary>
        public static readonly int MOB_LOGIN_CHAL = (5722);
        /// <summary>
        /// MOB_LOGIN_INVALID_TICKET and MOB_LOGIN_TICKET_EXPIRED both hold 5723, so a test against
        /// either name also matches the other.
        /// </summary>
        public static readonly int MOB_LOGIN_INVALID_TICKET = (5723);
        public static readonly int MOB_LOGIN_TICKET_EXPIRED = (5723);
        public static readonly int MOB_LOGIN_NOT_A_TICKET = (5724);

        public static readonly int MOB_LOGIN_DEFAULT_VERIFY_ERR = (5725);
        public static readonly int MOB_LOGIN_INVALID_CERT = (5726);
        /// <summary>
        /// Sync-failure codes run from 5801 to 5807, and backup codes from 5901 to 5933. Both
        /// blocks leave out their x02 value.
        /// </summary>
        public static readonly int MOB_SYNCDBFAILURES_NOT_FOUND = (5801);
        public static readonly int MOB_SYNCDBFAILURES_FAILED_TO_INSERT = (5803);

        public static readonly int MOB_SYNCDBFAILURES_FAILED_TO_SELECT = (5804);
        public static readonly int MOB_SYNCDBFAILURES_FAILED_TO_DELETE = (5805);
        public static readonly int MOB_SYNCDBFAILURES_FAILED_TO_UPDATE = (5806);
        public static readonly int MOB_SYNCDBFAILURES_ALREADY_EXIST = (5807);

        public static readonly int MOB_BACKUP_NOT_FOUND = (5901);
        public static readonly int MOB_BACKUP_FAILED_TO_INSERT = (5903);
        public static readonly int MOB_BACKUP_FAILED_TO_SELECT = (5904);
        public static readonly int MOB_BACKUP_FAILED_TO_DELETE = (5905);

        public static readonly int MOB_BACKUP_FAILED_TO_UPDATE = (5906);
        public static readonly int MOB_BACKUP_ALREADY_EXIST = (5907);
        public static readonly int MOB_BACKUP_FAILED = (5908);
        public static readonly int MOB_BACKUP_UNKOWN_STATUS = (5909);

        public static readonly int MOB_BACKUP_FILE_ERROR = (5910);
        public static readonly int MOB_BACKUP_BUF_LEN_TOO_SMALL = (5911);
        public static readonly int MOB_BACKUP_FAILED_TO_INIT_ENCRYPTION = (5912);
        public static readonly int MOB_BACKUP_RESTORE_FAILED = (5913);

        public static readonly int MOB_BACKUP_FAILED_TO_GET_SVMK = (5914);
        public static readonly int MOB_BACKUP_FAILED_TO_CHANGE_PRIVILEGE = (5915);
        public static readonly int MOB_BACKUP_FAILED_TO_INIT_BACKUP_CA = (5916);
        public static readonly int MOB_BACKUP_FAILED_TO_GET_CA_DB_LOCATION = (5917);

        public static readonly int MOB_BACKUP_FAILED_TO_OPEN_CA_BCKUP_FILE = (5918);
        public static readonly int MOB_BACKUP_FAILED_TO_GET_CA_DB_NAMES = (5919);
        public static readonly int MOB_BACKUP_FAILED_TO_GET_CA_LOG_NAME = (5920);
        public static readonly int MOB_BACKUP_FAILED_GET_CA_DYNAMIC_NAME = (5921);

        public static readonly int MOB_BACKUP_FAILED_TO_READ_CA_FILE = (5922);
        public static readonly int MOB_BACKUP_FAILED_APPEND_CA_FILE = (5923);
        public static readonly int MOB_BACKUP_FAILED_TO_OPEN_BACKUP_FILE = (5924);
        public static readonly int MOB_BACKUP_FAILED_TO_APPEND_FILE = (5925);

        public static readonly int MOB_BACKUP_FAILED_TO_GET_FILE_LEN = (5926);
        public static readonly int MOB_BACKUP_FAILED_TO_OPEN_STORE = (5927);
        public static readonly int MOB_BACKUP_CA_CERTIFICATE_NOT_FOUND = (5928);
        public static readonly int MOB_BACKUP_TOO_MANY_CERTIFICATES = (5929);

        public static readonly int MOB_BACKUP_FAILED_PARSE_CA_FILE_NAME = (5930);
        public static readonly int MOB_BACKUP_FAILED_TO_CONVERT_SRVREG_INI = (5931);
        public static readonly int MOB_BACKUP_FAILED_TO_BUILD_CHAIN = (5932);
        public static readonly int MOB_BACKUP_CA_CERT_NOT_FOUND = (5933);

        /// <summary>
        /// Restore codes start at 5944, directly after the backup codes, and run to 5978, which
        /// ends the 5900 block.
        /// </summary>
        public static readonly int MOB_RESTORE_BUF_LEN_TOO_SMALL = (5944);
        public static readonly int MOB_RESTORE_ILLEGAL_STATUS = (5945);
        public static readonly int MOB_RESTORE_ERR_IN_HEADER_MAGIC = (5946);
        public static readonly int MOB_RESTORE_FAILED_TO_GET_SVMK = (5947);

        public static readonly int MOB_RESTORE_FAILED_TO_OPEN_RESTORE_FILE = (5948);
        public static readonly int MOB_RESTORE_FAILED_TO_READ_HEADER = (5949);
        public static readonly int MOB_RESTORE_WRONG_HEADER = (5950);
        public static readonly int MOB_RESTORE_FAILED_TO_GET_TMP_NAME = (5951);

        public static readonly int MOB_RESTORE_FAILED_TO_OPEN_FILE = (5952);
        public static readonly int MOB_RESTORE_FAILED_TO_READ = (5953);
        public static readonly int MOB_RESTORE_NOT_ALL_FILE_WAS_READ = (5954);
        public static readonly int MOB_RESTORE_FAILED_TO_COPY_CONSOLE_REG = (5955);

        public static readonly int MOB_RESTORE_FAILED_TO_COPY_SRVREG = (5956);
        public static readonly int MOB_RESTORE_WRONG_CA_VERSION = (5957);
        public static readonly int MOB_RESTORE_FAILED_TO_OPEN_CA_INDEX = (5958);
        public static readonly int MOB_RESTORE_FIALED_TO_GET_CA_FILE_HDR = (5959);

        public static readonly int MOB_RESTORE_FAILED_TO_OPEN_CA_MAIN_FILE = (5960);
        public static readonly int MOB_RESTORE_FAILED_TO_OPEN_CA_FILE = (5961);
        public static readonly int MOB_RESTORE_FAILED_TO_READ_CA_HEADER = (5962);
        public static readonly int MOB_RESTORE_FAILED_TO_CREATE_CERTADMIN = (5963);

        public static readonly int MOB_RESTORE_FAILED_CA_RESTORE_PREP = (5964);
        public static readonly int MOB_RESTORE_FAILED_READ_LOCATION_FILE = (5965);
        public static readonly int MOB_RESTORE_FAILED_TO_READ_CA_IDX_FILE = (5966);
        public static readonly int MOB_RESTORE_FAILED_COPY_CA_FILE = (5967);

        public static readonly int MOB_RESTORE_FAILED_TO_REGISTER = (5968);
        public static readonly int MOB_RESTORE_FAILED_TO_PUT_CERT_IN_STORE = (5969);
        public static readonly int MOB_RESTORE_INVALID_SVMK = (5970);
        public static readonly int MOB_RESTORE_NO_LICENSE = (5971);

        public static readonly int MOB_RESTORE_UNSUPPORTED_1_2_BACKUP_VER = (5972);
        public static readonly int MOB_RESTORE_UNSUPPORTED_NEWER_BACKUP_VER = (5973);
        public static readonly int MOB_RESTORE_MINIKEY_ORDER_ERROR = (5974);
        public static readonly int MOB_RESTORE_SLAVE_UNSUPPORTED = (5975);

        public static readonly int MOB_RESTORE_FAILED_CONVERT_2_5_WAS_2_1 = (5976);
        public static readonly int MOB_RESTORE_FAILED_PUT_CHAIN_IN_STORE = (5977);
        public static readonly int MOB_RESTORE_FAILED_TO_COPY_CA_CERT = (5978);
        /// <summary>
        /// Mobility codes run from 6001 to 6010, followed by system-parameter codes from 6101 and
        /// Common Criteria mode codes from 6140.
        /// </summary>
        public static readonly int MOB_MOBILITY_NOT_FOUND = (6001);

        public static readonly int MOB_MOBILITY_FAILED_TO_INSERT = (6003);
        public static readonly int MOB_MOBILITY_FAILED_TO_SELECT = (6004);
        public static readonly int MOB_MOBILITY_FAILED_TO_DELETE = (6005);
        public static readonly int MOB_MOBILITY_FAILED_TO_UPDATE = (6006);

        public static readonly int MOB_MOBILITY_ALREADY_EXIST = (6007);
        public static readonly int MOB_MOBILITY_RESTART_KIND_NOT_SUPPORTED = (6008);
        public static readonly int MOB_MOBILITY_TASK_NOT_SUPPORTED = (6009);
        public static readonly int MOB_REACH_MAX_NUMBER_OF_MOBILITIES = (6010);
        public static readonly int MOB_SYS_PARAM_NOT_FOUND = (6101);

        public static readonly int MOB_SYS_PARAM_FAILED_TO_INSERT = (6103);
        public static readonly int MOB_SYS_PARAM_FAILED_TO_SELECT = (6104);
        public static readonly int MOB_SYS_PARAM_FAILED_TO_DELETE = (6105);
        public static readonly int MOB_SYS_PARAM_FAILED_TO_UPDATE = (6106);

        public static readonly int MOB_SYS_PARAM_ALREADY_EXIST = (6107);
        public static readonly int MOB_SYS_PARAM_INVALID_CONTEXT = (6108);
        public static readonly int MOB_SYS_PARAM_FAILED_GET_NEXT = (6109);
        public static readonly int MOB_SYS_PARAM_IS_NOT_NUMBER = (6110);

        public static readonly int MOB_SYS_PARAM_IS_NOT_STRING = (6111);
        public static readonly int MOB_SYS_PARAM_IS_NOT_BOOL = (6112);
        public static readonly int MOB_SYS_PARAM_IS_NOT_ENUM = (6113);
        public static readonly int MOB_SYS_PARAM_INVALID_VALUE = (6114);

        public static readonly int MOB_SYS_PARAM_READ_ONLY_VALUE = (6115);
        public static readonly int MOB_SYS_PARAM_NOT_ALL_VALUES_UPDATED = (6116);
        public static readonly int MOB_SYS_PARAM_INVALID_ID = (6117);
        public static readonly int MOB_SYS_PARAM_FAILED_VERIFY_HASH = (6118);

        public static readonly int MOB_CC_MODE_IMPROPER_VALUES = (6140);
        public static readonly int MOB_CC_MODE_IMPROPER_INSTALL_MODE = (6141);
        public static readonly int MOB_CC_MODE_IMPROPER_CA_MODE = (6142);
        public static readonly int MOB_CC_MODE_IMPROPER_DIR_MODE = (6143);

        public static readonly int MOB_CC_MODE_IMPROPER_SUB_DIR_MODE = (6144);
        public static readonly int MOB_CC_MODE_NOT_ALLOWED_IN_CC_MODE = (6145);
        public static readonly int MOB_CC_MODE_ACCOUNT_MANAGEMENT_NOT_ALLOWED = (6146);
        public static readonly int MOB_CC_MODE_BACKUP_NOT_ALLOWED = (6147);

        public static readonly int MOB_CC_MODE_MISSING_TYPE = (6148);
        public static readonly int MOB_CC_TYPE_IMPROPER_VALUES = (6149);
        /// <summary>
        /// File codes run from 6201 to 6213, then debug-log codes from 6301, load-file codes from
        /// 6401 and registry codes from 6501.
        /// </summary>
        public static readonly int MOB_FILE_OPEN_ERROR = (6201);
        public static readonly int MOB_FILE_READ_ERROR = (6202);

        public static readonly int MOB_FILE_FAILED_TO_INIT_ENCRYPTION = (6203);
        public static readonly int MOB_FILE_LENGTH_TOO_SMALL = (6204);
        public static readonly int MOB_FILE_FAILED_TO_DECRYPT = (6205);
        public static readonly int MOB_FILE_DOESNT_EXIST = (6206);

        public static readonly int MOB_FILE_EXCEED_DECLARED_LEN = (6207);
        public static readonly int MOB_FILE_BUFFER_IS_NOT_MULT_OF_8 = (6208);
        public static readonly int MOB_FILE_WRITE_ERR = (6209);
        public static readonly int MOB_FILE_ERROR_IN_MAC = (6210);

        public static readonly int MOB_FILE_ERROR_HEADER_LEN = (6211);
        public static readonly int MOB_FILE_ERR_GET_TMP_NAME = (6212);
        public static readonly int MOB_FILE_CLOSE_ERROR = (6213);
        public static readonly int MOB_DEBUG_LOG_FAILED_TO_COPY = (6301);

        public static readonly int MOB_DEBUG_LOG_FAILED_TO_LOCK_MUTEX = (6302);
        public static readonly int MOB_UNSUPPORTED_DOWNLOAD_FILE_KIND = (6303);
        public static readonly int MOB_DEBUG_LOG_FAILED_TO_CREATE_MUTEX = (6304);
        public static readonly int MOB_LOAD_FILE_NOT_FOUND = (6401);

        public static readonly int MOB_LOAD_FILE_FAILED_TO_INSERT = (6403);
        public static readonly int MOB_LOAD_FILE_FAILED_TO_DELETE = (6405);
        public static readonly int MOB_LOAD_FILE_FAILED_TO_UPDATE = (6406);
        public static readonly int MOB_LOAD_FILE_BUF_LEN_TOO_SMALL = (6414);

        public static readonly int MOB_LOAD_FILE_ERR_IN_HEADER_MAGIC = (6416);
        public static readonly int MOB_LOAD_FILE_FAILED_TO_MOVE = (6417);
        public static readonly int MOB_LOAD_FILE_FAILED_TO_ENCRYPT = (6418);
        public static readonly int MOB_LOAD_FILE_INCORRECT_SIGNATURE = (6419);

        public static readonly int MOB_LOAD_FILE_FAILED_TO_GET_SVMK = (6420);
        public static readonly int MOB_REGISTRY_FAILED_TO_ADD_APPLICATION = (6501);
        public static readonly int MOB_REGISTRY_FAILED_TO_GET_SERVER_KING = (6502);
        public static readonly int MOB_REGISTRY_FAILED_TO_GET_RUN_FLAG = (6503);

        public static readonly int MOB_REGISTRY_FAILED_TO_SET_RUN_FLAG = (6504);
        /// <summary>
        /// Certificate codes run from 6601 to 6622, and installation codes follow from 6701 to
        /// 6727.
        /// </summary>
        public static readonly int MOB_CERT_FAILED_TO_CREATE_CERT = (6601);
        public static readonly int MOB_CERT_REQUEST_LARGER_THAN_BUFFER = (6602);
        public static readonly int MOB_CERT_FAILED_TO_QUERY_OBJECT = (6603);

        public static readonly int MOB_CERT_BUFFER_CONTAINS_NO_CERT = (6604);
        public static readonly int MOB_CERT_FAILED_TO_OPEN_STORE = (6605);
        public static readonly int MOB_CERT_FAILED_TO_ADD_CERT_TO_TRUSTED = (6606);
        public static readonly int MOB_CERT_ILLEGAL_STORE_TYPE = (6607);

        public static readonly int MOB_CERT_FAILED_TO_GET_CA_REG_VALUES = (6608);
        public static readonly int MOB_CERT_FAILED_TO_SET_CA_REG_VALUES = (6609);
        public static readonly int MOB_CERT_FAILED_RETRIEVE_ASN1_PUB_KEY = (6610);
        public static readonly int MOB_CERT_FAILED_BUILD_CA_ATTRIBUTES = (6611);

        public static readonly int MOB_CERT_FAILED_CALC_CA_VERSION = (6612);
        public static readonly int MOB_CERT_CRP_LOAD_ALREADY_RUNNING = (6613);
        public static readonly int MOB_CRP_LOAD_INCONSISTENT_STATUS_KEY = (6614);
        public static readonly int MOB_CERT_FAILED_TO_UNSANITIZE_CA_NAME = (6615);

        public static readonly int MOB_CERT_BUFFER_TO_SHORT_FOR_CERT_FIELD = (6616);
        public static readonly int MOB_CANT_REFRESH_CERTS_CA_EXPIRED_SOON = (6617);
        public static readonly int MOB_CERT_FAILED_TO_IMPORT_CERT_FROM_PFX = (6618);
        public static readonly int MOB_CERT_FAILED_TO_GET_CERT_PROPERTY = (6619);

        public static readonly int MOB_CERT_CA_PARAM_LOAD_ALREADY_RUNNING = (6620);
        public static readonly int MOB_CA_PARAM_LOAD_INCONSISTENT_STATUS_KEY = (6621);
        public static readonly int MOB_CERT_FAILED_TO_INSERT_OBJECT = (6622);
        public static readonly int MOB_INSTALL_FAIL_TO_RUN_PROCESS = (6701);

        public static readonly int MOB_INSTALL_FAIL_TO_LOCK_SVMK = (6702);
        public static readonly int MOB_INSTALL_FAIL_TO_INIT_DB = (6703);
        public static readonly int MOB_INSTALL_FAILED_TO_OPEN_ANSWER_FILE = (6704);
        public static readonly int MOB_INSTALL_FAILED_TO_READ_ANSWER_FILE = (6705);

        public static readonly int MOB_INSTALL_CA_DN_FORMAT_ERR = (6706);
        public static readonly int MOB_INSTALL_FILE_OPEN_ERROR = (6707);
        public static readonly int MOB_INSTALL_FILE_DB_COPY_ERROR = (6708);
        public static readonly int MOB_INSTALL_FAILED_RESTORE_FACTORY = (6709);

        public static readonly int MOB_INSTALL_FAILED_TO_GET_REG_FILE_PTR = (6710);
        public static readonly int MOB_INSTALL_FAILED_TO_COPY_SRVREG = (6711);
        public static readonly int MOB_INSTALL_ILLEGAL_STATUS = (6712);
        public static readonly int MOB_INSTALL_FAILED_SET_ENROLL = (6713);

        public static readonly int MOB_INSTALL_GB_ILLEGAL_VERSION = (6714);
        public static readonly int MOB_INSTALL_INCONSISTENT_DIR_KIND = (6715);
        public static readonly int MOB_INSTALL_FAILED_TO_UPDATE_DB_AND_REG = (6716);
        public static readonly int MOB_INSTALL_FAILED_TO_RENEW_CA_CERT = (6717);

        public static readonly int MOB_INSTALL_FAILED_TO_ADD_SLAVE = (6718);
        public static readonly int MOB_INSTALL_FAILED_TO_DEL_SLAVE = (6719);
        public static readonly int MOB_INSTALL_FAILED_TO_GET_SLAVES = (6720);
        public static readonly int MOB_INSTALL_FAILED_TO_RESET_SLAVE = (6721);

        public static readonly int MOB_INSTALL_FAILED_TO_OPEN_CRQ = (6722);
        public static readonly int MOB_INSTALL_CRQ_BUFFER_LEN_TOO_SHORT = (6723);
        public static readonly int MOB_COSIGN_APPLIANCE_ALREADY_MASTER = (6724);
        public static readonly int MOB_INSTALL_UNSUPPORTED_CA_IN_OS = (6725);

        public static readonly int MOB_SET_AS_PRIMARY_ALREADY_IN_PROGRESS = (6726);
        public static readonly int MOB_SET_AS_PRIMARY_NOT_IN_PROGRESS = (6727);
        /// <summary>
        /// The 6800 block has only two token-generation codes. Tamper codes follow at 6901 and
        /// internal certificate-authority codes at 7001.
        /// </summary>
        public static readonly int MOB_TOKEN_RANDOM_ERR = (6801);
        public static readonly int MOB_TOKEN_GENERATE_VALID_KEY_ERR = (6802);

        public static readonly int MOB_TAMPER_FAILED_TO_OPEN_TAMPER = (6901);
        public static readonly int MOB_TAMPER_FAILED_TO_READ_SVMK = (6902);
        public static readonly int MOB_TAMPER_FAILED_TO_WRITE_SVMK = (6903);
        public static readonly int MOB_TAMPER_OCCURRED = (6904);

        public static readonly int MOB_TAMPER_FAILED_TO_INIT = (6905);
        public static readonly int MOB_TAMPER_FAILED_TO_WRITE_LED = (6906);
        public static readonly int MOB_TAMPER_LED_ALREADY_RUNNING = (6907);
        public static readonly int MOB_TAMPER_LED_THREAD_ERROR = (6908);
        public static readonly int MOB_TAMPER_LED_NOT_RUNNING = (6909);

        public static readonly int MOB_TAMPER_LED_WAIT_ERROR = (6910);
        public static readonly int MOB_INT_FAILED_CREATE_CERT_REQUEST_INST = (7001);
        public static readonly int MOB_INT_FAILED_TO_ENCODE_PKCS10 = (7002);
        public static readonly int MOB_INT_FAILED_TO_SUBMIT_REQUEST = (7003);

        public static readonly int MOB_INT_FAILED_TO_GET_FAILURE_MSG = (7004);
        public static readonly int MOB_INT_FAILED_TO_GET_CERTIFICATE = (7005);
        public static readonly int MOB_INT_CERTIFICATE_WASNT_ISSUED = (7006);
        public static readonly int MOB_INT_FAILED_TO_GET_CA_NAME = (7009);

        public static readonly int MOB_INT_FAILED_CREATE_CERT_ADMIN_INST = (7010);
        public static readonly int MOB_INT_FAILED_TO_REVOKE_CERTIFICATE = (7011);
        public static readonly int MOB_INT_FAILED_TO_RETRIEVE_SERIAL_NUM = (7012);
        public static readonly int MOB_INT_FAILED_INSERT_AND_UPDATE = (7013);

        public static readonly int MOB_INT_FAILED_TO_UPDATE = (7014);
        public static readonly int MOB_INT_FAILED_TO_INSERT_DB_USERS_PASS_LICENCE_LIMIT = (7015);
        public static readonly int MOB_INT_FAILED_TO_UPDATE_USER_UPDATE_TIME = (7016);
        public static readonly int MOB_INT_ENROLLMENT_AGENT_KEY_NOT_FOUND = (7017);

        public static readonly int MOB_INT_CRQ_TMP_BUF_TOO_SMALL = (7018);
        public static readonly int MOB_INT_TOO_MANY_RDNS = (7019);
        public static readonly int MOB_INT_FAILED_GET_CA_CERT = (7020);
        public static readonly int MOB_INTERNAL_FAIL_TO_PUBLISH_CRL = (7021);

        public static readonly int MOB_INTERNAL_FAILED_RETRIEVE_CRL = (7022);
        /// <summary>
        /// Licence codes run from 7100 to 7124. The 7100 to 7107 entries are numbered names only.
        /// </summary>
        public static readonly int MOB_LICENCE_0 = (7100);
        public static readonly int MOB_LICENCE_1 = (7101);
        public static readonly int MOB_LICENCE_2 = (7102);
        public static readonly int MOB_LICENCE_3 = (7103);

        public static readonly int MOB_LICENCE_4 = (7104);
        public static readonly int MOB_LICENCE_5 = (7105);
        public static readonly int MOB_LICENCE_6 = (7106);
        public static readonly int MOB_LICENCE_7 = (7107);

        public static readonly int MOB_LICENCE_PRI_FIND_ERR = (7108);
        public static readonly int MOB_LICENCE_PUB_FIND_ERR = (7109);
        public static readonly int MOB_LICENCE_ARSIG_FIND_ERR = (7110);
        public static readonly int MOB_LICENCE_DATA_FIND_ERR = (7111);

        public static readonly int MOB_LICENCE_RANDOM_ERR = (7112);
        public static readonly int MOB_LICENCE_SIGNATURE_ERR = (7113);
        public static readonly int MOB_LICENCE_VERIFY_ERR = (7114);
        public static readonly int MOB_LICENCE_CREATE_ARPUB_ERR = (7115);

        public static readonly int MOB_LICENCE_DATA_VERIFY_ERR = (7116);
        public static readonly int MOB_LICENCE_CAN_NOT_LOCATE_VALUE = (7117);
        public static readonly int MOB_LICENCE_INSERT_USER_NOT_PERMITTED = (7118);
        public static readonly int MOB_LICENCE_NUM_OF_USERS_PASS_LIMIT = (7119);

        public static readonly int MOB_LICENCE_MINIKEY_IS_NOT_PRESENT = (7120);
        public static readonly int MOB_LICENCE_RESET_PIN_EXPIR_FAILURE = (7121);
        public static readonly int MOB_LICENCE_PUB_NOT_COMPATIBLE_ERR = (7122);
        public static readonly int MOB_LICENCE_ARSIG_NOT_COMPATIBLE_ERR = (7123);

        public static readonly int MOB_LICENCE_EXPIRED = (7124);
        /// <summary>
        /// Event-log codes run from 7201 to 7216, then random-number codes at 7301 and
        /// system-counter codes at 7401.
        /// </summary>
        public static readonly int MOB_EVENT_LOG_FAILED_TO_INSERT = (7201);
        public static readonly int MOB_EVENT_LOG_FAILED_TO_READ_HEADER = (7202);
        public static readonly int MOB_EVENT_LOG_FAILED_TO_OPEN_NEW_FILE = (7203);

        public static readonly int MOB_EVENT_LOG_FAILED_TO_OPEN_EVENT_LOG = (7204);
        public static readonly int MOB_EVENT_LOG_FAILED_TO_BACKUP = (7205);
        public static readonly int MOB_EVENT_LOG_TOO_MANY_APPLICATIONS = (7206);
        public static readonly int MOB_EVENT_LOG_ILLEGAL_APP_NUMBER = (7207);

        public static readonly int MOB_EVENT_LOG_NO_RECORDS_FOUND = (7208);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_INSERT = (7209);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_DELETE = (7210);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_COUNT = (7211);

        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_INIT_FILE = (7212);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_SELECT = (7213);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_GET_NEXT = (7214);
        public static readonly int MOB_EVENT_LOG_DB_FAILED_TO_GET_STRUCT_BUFF = (7215);

        public static readonly int MOB_EVENT_LOG_DB_FAILED = (7216);
        public static readonly int MOB_RANDOM_ERROR = (7301);
        public static readonly int MOB_FAILED_TO_WAIT_TO_RANDOM_EVENT = (7302);
        public static readonly int MOB_SYSTEM_COUNTER_GENERAL_ERROR = (7401);

        public static readonly int MOB_SYSTEM_COUNTER_FAILED_TO_INC_ERROR = (7402);
        public static readonly int MOB_SYSTEM_COUNTER_FAILED_TO_INIT_ERROR = (7403);
        public static readonly int MOB_SYSTEM_COUNTER_IS_NOT_RESETED_ERROR = (7404);
        public static readonly int MOB_SYSTEM_COUNTER_FAILED_TO_INIT_DB_ERROR = (7405);

        /// <summary>
        /// Certificate-request codes start at 7503 and revoked-certificate codes at 7601. Neither
        /// block starts at its x01 value.
        /// </summary>
        public static readonly int MOB_CERTREQ_FAILED_TO_INSERT = (7503);
        public static readonly int MOB_CERTREQ_FAILED_TO_DELETE = (7505);
        public static readonly int MOB_CERTREQ_FAILED_TO_UPDATE = (7506);
        public static readonly int MOB_CERTREQ_FAILED_DELETE_ALL = (7508);

        public static readonly int MOB_CERTREQ_INVALID_CONTEXT = (7509);
        public static readonly int MOB_CERTREQ_FAILED_GET_NEXT = (7510);
        public static readonly int MOB_CERTREQ_FAILED_FIND_ID = (7511);
        public static readonly int MOB_CERTREQ_TOO_MANY_RECS = (7512);

        public static readonly int MOB_REVCERT_FAILED_TO_INSERT = (7601);
        public static readonly int MOB_REVCERT_FAILED_TO_DELETE_OLD = (7608);
        public static readonly int MOB_REVCERT_INVALID_CONTEXT = (7609);
        public static readonly int MOB_REVCERT_FAILED_GET_NEXT = (7610);

        public static readonly int MOB_REVCERT_FAILED_GET_BY_SERIAL = (7611);
        public static readonly int MOB_PERF_FAILED_TO_LOAD_PROVIDER = (7701);
        public static readonly int MOB_PERF_FAILED_TO_INIT_PROVIDER = (7702);
        public static readonly int MOB_PERF_FAILED_TO_GET_FUNC = (7703);

        public static readonly int MOB_PERF_FAILED_TO_CLOSE_PROVIDER = (7704);
        public static readonly int MOB_PERF_FAILED_TO_GET_PROCESS_DATA = (7705);
        public static readonly int MOB_PERF_FAILED_TO_GET_GLOBAL_DATA = (7706);
        public static readonly int MOB_PERF_UNKNOWN_DATA_TYPE_REQUEST = (7707);

        public static readonly int MOB_PERF_FAILED_TO_GET_PROCESS_NAMES = (7708);
        /// <summary>
        /// SAML codes run from 7801 to 7816 and OTP codes from 7901 to 7907.
        /// </summary>
        public static readonly int MOB_SAML_SIG_VALID_ERROR = (7801);
        public static readonly int MOB_SAML_SIG_VALID_EXC_ERROR = (7802);
        public static readonly int MOB_SAML_MISMATCH_SAML_VERSION = (7803);

        public static readonly int MOB_SAML_PARSING_ERROR = (7804);
        public static readonly int MOB_SAML_GENERATION_ERROR = (7805);
        public static readonly int MOB_SAML_SIG_GENERATION_ERROR = (7806);
        public static readonly int MOB_SAML_SIG_GENERATION_EXC_ERROR = (7807);

        public static readonly int MOB_SAML_PARSING_NONE_ERROR = (7808);
        public static readonly int MOB_SAML_AUTH_NOT_PERMITTED = (7809);
        public static readonly int MOB_SAML_AUTH_WITHOUT_GROUP_NOT_PERMIT = (7810);
        public static readonly int MOB_SAML_ACCOUNT_CHANGE_DETECTED = (7811);

        public static readonly int MOB_SAML_UNIQUE_IDENTIFIER_IS_MISSING = (7812);
        public static readonly int MOB_SAML_ACCOUNT_SAML_ID_MISMATCH = (7813);
        public static readonly int MOB_SAML_FAILED_CREATE_INST = (7814);
        public static readonly int MOB_SAML_TOKEN_LEN_TOO_SHORT = (7815);

        public static readonly int MOB_SAML_MISMATH_DN_ERROR = (7816);
        public static readonly int MOB_OTP_VALIDATION_ERROR = (7901);
        public static readonly int MOB_OTP_COUNT_DIGITS_MISMATCH = (7902);
        public static readonly int MOB_OTP_CALCULATED_LEN_ERROR = (7903);

        public static readonly int MOB_OTP_STATE_MISMATCH = (7904);
        public static readonly int MOB_OTP_INVALID_IP_ADDRESS = (7905);
        public static readonly int MOB_OTP_SEND_EQUEST_ERROR = (7906);
        public static readonly int MOB_OTP_MISMATH_IP_ADDRESS = (7907);

        /// <summary>
        /// Stored-token codes start at 8100. Nothing from 8000 to 8099 is defined.
        /// </summary>
        public static readonly int MOB_TOKEN_NOT_FOUND = (8100);
        public static readonly int MOB_TOKEN_FAILED_VERIFY_HASH = (8101);
        public static readonly int MOB_TOKEN_DB_ERROR = (8102);
        public static readonly int MOB_TOKEN_KIND_NOT_SUPPORTED = (8103);

        public static readonly int MOB_TOKEN_USING_INTERNAL_OTP_IS_INVALID = (8104);
        public static readonly int MOB_TOKEN_FAILED_TO_DELETE = (8105);
        public static readonly int MOB_TOKEN_INVALID_TOKEN_SECRET = (8106);
        public static readonly int MOB_ENCODED_TOKEN_SECRET_TOO_LONG = (8107);

        public static readonly int MOB_TOKEN_SECRET_DECRYPT_ERR = (8108);
        public static readonly int MOB_TOKEN_FAILED_TO_INSERT = (8109);

        #endregion

        // Message Constatns
        private const int MAX_BUFFER_LEN = (5 * 1024);
        /// <summary>
        /// With MAX_BUFFER_LEN at 5 * 1024 = 5120, this size is 2560 * 7 = 17920, and MAX_SAML_BUFF
        /// on the next line is twice that, 35840.
        /// </summary>
        private const int MAX_UCHAR_PASSWORD_LEN = ((MAX_BUFFER_LEN / 2) * 7);
        private const int MAX_SAML_BUFF = (MAX_UCHAR_PASSWORD_LEN * 2);
        // scomc_msg_header_size
        private int scomc_msg_header_size = 40;
        /// <summary>
        /// Socket shared by every exchange here, including the Rpc objects built on it. Each
        /// request this class builds leaves the first scomc_msg_header_size (40) bytes as zeros,
        /// with the payload after them. Replies are read from that same offset.
        /// </summary>
        private DSASSLSocket m_Sock;

        /// <summary>
        /// Only stores the socket. Nothing is sent until a login or logoff method runs, and each
        /// Rpc created later wraps this same socket, so calls on one instance share one connection.
        /// </summary>
        public MobLocal(DSASSLSocket dsaSocket)
        {
            m_Sock = dsaSocket;
        }

        /// <summary>
        /// Forwards the calling assembly, the event type and the loose argument list to
        /// StdLog.SL.Write. Callers pass mixed strings and numbers, which end up in one log entry.
        /// </summary>
        private static void LOG(LogEventType et, params object[] args)
        {
            StdLog.SL.Write(System.Reflection.Assembly.GetCallingAssembly(), et, args);
        }

        /// <summary>
        /// Encodes as UTF-16 little-endian with two bytes per char, no byte-order mark and no
        /// terminator. For example, "ab" becomes 61 00 62 00. This byte form is what the login
        /// paths send as a password.
        /// </summary>
        static private byte[] ConvertToByteArray(string s)
        {
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
            return bytes;
        }

        /// <summary>
        /// Derives a braced, upper-case GUID string from a name by hashing it. Equal names give
        /// equal GUIDs, and unless bCaseSensitive is set, names differing only in case give the
        /// same GUID. The database-user login uses it to identify the user to the server.
        /// </summary>
        internal static string DSUtilCalcGUIDByName(string objName, bool bCaseSensitive = false)
        {
            // When not case-sensitive the name is upper-cased first, so "alice" and "ALICE" are
            // hashed as the same six UTF-16 characters, ALICE, which is 12 bytes.
            string strNameWithCase = bCaseSensitive ? objName : objName.ToUpper();

            byte[] bBuffer = ConvertToByteArray(strNameWithCase);
            // SHA-1 yields 20 bytes. Only the first 16 are copied below, because a Guid is exactly
            // 16 bytes; the last 4 hash bytes are dropped.
            SHA1Managed provider = new SHA1Managed();
            byte[] Sha1 = provider.ComputeHash(bBuffer);
            // Make a shorter byte array for the Guid
            byte[] bGuidBuffer = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                bGuidBuffer[i] = Sha1[i];
            }
            // Guid(byte[]) reads the first 4 bytes, then the next 2, then the next 2 as
            // little-endian fields. The printed text therefore shows those groups in reverse byte
            // order compared with the hash, while the last 8 bytes print in order.
            Guid objGuid = new Guid(bGuidBuffer);

            // ToString gives the 36-character hyphenated lower-case form. Upper-casing it and
            // adding braces produces a 38-character string such as
            // {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
            return "{" + objGuid.ToString().ToUpper() + "}";
        }

        /// <summary>
        /// Turns a string into UTF-16 code units, by default with a trailing zero unit. For
        /// example, "ab" gives 4 bytes, so uu has 1 + 2 = 3 slots, and the result is 0x0061,
        /// 0x0062, 0. The Rpc authenticate calls take user and domain in this form.
        /// </summary>
        internal static ushort[] ConvertToUshortArray(string s, bool addZero = true)
        {
            byte[] bb = System.Text.Encoding.Unicode.GetBytes(s);
            // i is the number of extra slots. One slot is reserved for the terminating zero when
            // addZero is true.
            int i = addZero ? 1 : 0;
            ushort[] uu = new ushort[i + bb.Length / 2];
            int j = 0;

            // The loop stops one short of uu.Length. With addZero the last slot keeps its default
            // 0, which acts as the terminator. bi advances two bytes for each unit.
            for (int bi = 0; j < uu.Length - 1; j++)
            {
                uu[j] = System.BitConverter.ToUInt16(bb, bi);
                bi += 2;
            }

            return uu;
        }

        /// <summary>
        /// Reverse of ConvertToUshortArray. It rebuilds a string from UTF-16 units up to the first
        /// zero unit. It expects a terminated array such as 0x0061, 0x0062, 0, which gives "ab".
        /// </summary>
        static internal string ConvertFromUshortArray(ushort[] ba)
        {
            byte[] bb = new byte[ba.Length * 2];
            int ss = bb.Length;

            int ai = 0;
            int bi = 0;
            byte[] tt;

            // The last element is never read, because the array is taken to end with a terminator.
            // The loop ends early at an embedded zero.
            while (ai < ba.Length - 1)
            {
                // At a zero unit, ss is cut to the bytes copied so far, so anything after the
                // terminator is ignored.
                if (ba[ai] == 0)
                {
                    ss = bi;
                    break;
                }

                tt = System.BitConverter.GetBytes(ba[ai]);
                bb[bi] = tt[0];
                bb[bi + 1] = tt[1];
                ai++;
                bi += 2;
            }

            // Decodes only the first ss bytes. ss stays at the full buffer length when no zero
            // unit appears before the last element.
            string str = System.Text.Encoding.Unicode.GetString(bb, 0, ss);
            return str;
        }

        // helper function to create a secure string from a string.
        private static System.Security.SecureString ConvertToSecureString(String password)
        {
            // Fails fast with the parameter name, because the caller builds the SSPI identity from
            // this result and a null password cannot be copied char by char.
            if (password == null)
            {
                throw new System.ArgumentNullException("password");
            }

            // Each char is appended in turn. MakeReadOnly then stops any later change before the
            // value is handed to the SSPI identity builder.
            System.Security.SecureString secureString = new System.Security.SecureString();
            foreach (char c in password)
            {
                secureString.AppendChar(c);
            }
            secureString.MakeReadOnly();
            return secureString;
        }

        /// <summary>
        /// Writes a 2-byte big-endian length followed by the raw bytes. For example, a 300-byte
        /// array gets the prefix 01 2C. A length above 65535 keeps only its low 16 bits in the
        /// prefix, while the whole array is still written.
        /// </summary>
        private static void EncodeByteArray(MemoryStream ms, byte[] byteArray)
        {
            int len = byteArray.Length;

            ms.WriteByte((byte)(len / 256));
            ms.WriteByte((byte)(len % 256));
            ms.Write(byteArray, 0, byteArray.Length);
        }

        /// <summary>
        /// Writes a UTF-16LE string with a 2-byte big-endian byte count that includes the optional
        /// 2-byte zero terminator. For example, "ab" becomes 00 06 61 00 62 00 00 00, and ""
        /// becomes 00 02 00 00. A null s throws on s.Length.
        /// </summary>
        private static void EncodeString(MemoryStream ms, String s, bool addNull = true)
        {
            // s.Length counts UTF-16 code units, so doubling it equals the byte count that
            // Encoding.Unicode produces; surrogate pairs count as two units on both sides.
            int nBytes = s.Length * 2 + ((addNull) ? 2 : 0);

            ms.WriteByte((byte)(nBytes / 256));
            ms.WriteByte((byte)(nBytes % 256));

            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
            ms.Write(bytes, 0, bytes.Length);
            if (addNull)
            {
                ms.WriteByte(0);
                ms.WriteByte(0);
            }
        }

        /// <summary>
        /// Writes a 32-bit value most significant byte first. For example, 8 becomes 00 00 00 08
        /// and 0x01020304 becomes 01 02 03 04. The server reads the flags word in this order.
        /// </summary>
        private static void EncodeInt(MemoryStream ms, int l)
        {
            // Masking an int with a uint constant widens both to long, keeping the sign, so a
            // negative value such as -1 still yields FF in every byte.
            ms.WriteByte((byte)((l & 0xff000000) >> 24));
            ms.WriteByte((byte)((l & 0x00ff0000) >> 16));
            ms.WriteByte((byte)((l & 0x0000ff00) >> 8));
            ms.WriteByte((byte)(l & 0x000000ff));
        }

        /// <summary>
        /// Runs the SSPI handshake: it gets credentials from the first usable package, then swaps
        /// tokens with the server until the security context is complete. If Kerberos fails with
        /// certain errors, it retries once with NTLM. It returns MOB_OK on success, a mapped server
        /// status, or a login error code. major and minor are set once, on the first exchange that
        /// sends a token.
        /// </summary>
        private int mob_login_sspi(IntPtr ai, string serverPrincipalName, ref uint major, ref uint minor, bool adminLogin)
        {
            int retCode = MOB_OK;
            int sspi_rc = 0;
            // Packages are tried in the order this list returns, so that order decides which
            // protocol is used when several can supply credentials.
            List<SSPIClient.SecPkgInfo> protocolList = SSPIClient.enumerate_protocols();
            SSPIClient.SECURITY_HANDLE credHandle;
            credHandle = new SSPIClient.SECURITY_HANDLE();

            int j = 0;
            for (j = 0; j < protocolList.Count; ++j)
            {
                // Kerberos needs a target name. Without a server principal name the package is
                // skipped rather than tried.
                if (string.IsNullOrEmpty(serverPrincipalName) && (string.Compare(protocolList[j].Name, "Kerberos", true) == 0))
                    continue;
                // The first package whose credentials are acquired wins. j keeps its index, so the
                // NTLM fallback below can check whether that package was Kerberos.
                sspi_rc = SSPIClient.acquire_credentials(protocolList[j], ai, ref credHandle);
                if (sspi_rc == 0)
                    break;
                LOG(LogEventType.Error, "mob_login_sspi: AcquireCredentialsHandle(",
                    protocolList[j].Name, "): j:", j, "rc:", sspi_rc);
            }

            SSPIClient.SECURITY_HANDLE sCtxHandle;
            sCtxHandle = new SSPIClient.SECURITY_HANDLE();
            // The context handle is copied into unmanaged memory, because
            // initialize_security_context takes a pointer. The same pointer is passed on every
            // round, so each call continues the same context.
            IntPtr lpCtxHandle = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                System.Runtime.InteropServices.Marshal.SizeOf(sCtxHandle));
            System.Runtime.InteropServices.Marshal.StructureToPtr(sCtxHandle, lpCtxHandle, false);

            // Empty on the first round, because no server token exists yet. Later rounds fill it
            // with the token the server returned.
            byte[] inbuff = new byte[0];
            // Offset of the token inside the reply payload. The first 2 bytes after the header
            // hold the server's status.
            int nOffSet = 2;
            // The first output buffer is 25000 - 40 = 24960 bytes. Buffers created later for the
            // security call are the same size.
            int len = (25000 - scomc_msg_header_size);
            byte[] mobbuff = new byte[len];
            // Ensures the switch to NTLM happens at most once. A second failure from the listed
            // errors falls through to MOB_LOGIN_INITILAIZE_ERR.
            bool f2ndTry = false;
            // Set only by the NTLM fallback, so that the do-while runs another round even though
            // sspi_rc is an error code.
            bool f_need_continue = true;
            // Ensures the version fields are read only on the first exchange that sends a token.
            bool f_got_srv_version = false;

            if (retCode == MOB_OK)
            {
                int pkgCnt = 0;
                do
                {
                    // Cleared each round, so the loop goes on only because of
                    // SEC_I_CONTINUE_NEEDED or a fresh fallback.
                    f_need_continue = false;

                    // Produces the next outgoing token into mobbuff from the server token in
                    // inbuff. On the last round it may produce no token, and mobbuff is then null.
                    sspi_rc = SSPIClient.initialize_security_context(ref credHandle,
                         lpCtxHandle, inbuff, ref mobbuff, serverPrincipalName);
                    // Both full success (0) and continue-needed may carry a token for the server.
                    // Only continue-needed keeps the loop going by itself.
                    if (sspi_rc == 0 || sspi_rc == 590610) //SEC_I_CONTINUE_NEEDED
                    {
                        if (mobbuff != null)
                        {
                            // The token is moved 40 bytes in, into a new array, leaving a zero
                            // header in front. For example, a 1200-byte token becomes a 1240-byte
                            // message.
                            len = mobbuff.Length;
                            Byte[] temp = new byte[len + scomc_msg_header_size];
                            mobbuff.CopyTo(temp, scomc_msg_header_size);
                            mobbuff = temp;
                        }
                        else
                        {
                            // A null output means there is nothing to send, and the send block
                            // below is skipped for this round.
                            len = 0;
                        }

                        Byte[] serverMsg = null;
                        // When sspi_rc is 0 and no token was produced, the loop ends here with
                        // retCode still holding the last server status.
                        if (len != 0)
                        {
                            inbuff = new byte[25000 - scomc_msg_header_size];
                            // The admin variant of the SSPI message type is chosen when adminLogin
                            // is set; both variants carry the same layout.
                            if (!m_Sock.Xmsg(mobbuff, mobbuff.Length, ref serverMsg, adminLogin ?
                                ARClientServerMessageType.SSPI_WITH_ADMIN : ARClientServerMessageType.SSPI
                                ))
                            {
                                // could not send read
                                retCode = MOB_LOGIN_SEND_RECV_ERR;
                                break;
                            }

                            if (!f_got_srv_version)
                            {
                                // Each value is built big-endian from 4 bytes of mobbuff: bytes 8
                                // to 11 give major and bytes 12 to 15 give minor. For example, 00
                                // 00 00 07 gives 7.
                                major = mobbuff[8 + 3] + 256u * mobbuff[8 + 2] + 65536u * mobbuff[8 + 1] + 16777216u * mobbuff[8];
                                minor = mobbuff[12 + 3] + 256u * mobbuff[12 + 2] + 65536u * mobbuff[12 + 1] + 16777216u * mobbuff[12];
                                f_got_srv_version = true;
                            }

                            // check for server error we might have faild to hand-shake due to lack of resources
                            retCode = (int)((serverMsg[scomc_msg_header_size] * 256) + serverMsg[1 + scomc_msg_header_size]);
                            // The 2-byte big-endian status read above is moved into the login
                            // error range. For example, server status 2 becomes 2 + 5706 - 1 =
                            // 5707. The handshake stops at the first nonzero status.
                            if (0 != retCode)
                            {
                                retCode += MOB_LOGIN_SRV_FIRST_ERROR - 1;
                                break;
                            }

                            // The reply must hold at least the header and the 2 status bytes.
                            // Otherwise no token can be taken from it, and the login fails with
                            // MOB_LOGIN_SERVER_ERR.
                            if (serverMsg.Length < nOffSet + scomc_msg_header_size)
                            {
                                retCode = MOB_LOGIN_SERVER_ERR;
                                break;
                            }

                            // Everything after the header and status bytes is the server token.
                            // For example, a 540-byte reply yields a 540 - 40 - 2 = 498-byte token
                            // for the next call.
                            inbuff = new byte[serverMsg.Length - scomc_msg_header_size - (nOffSet)];
                            for (int i = 0; i < inbuff.Length; i++)
                            {
                                inbuff[i] = serverMsg[nOffSet + scomc_msg_header_size + i];
                            }

                            // A new output buffer is made for the next security call, since
                            // mobbuff now holds the message that was just sent.
                            mobbuff = new byte[25000 - scomc_msg_header_size];
                        }
                    }
                    else
                    {
                        // The NTLM fallback is tried only on the first failure, and only for the
                        // five listed status codes; any other code ends the login.
                        if (!f2ndTry)
                        {
                            if ((sspi_rc == unchecked((int)(0x80090311))) || // SEC_E_NO_AUTHENTICATING_AUTHORITY
                                (sspi_rc == unchecked((int)(0x80090303))) || // SEC_E_TARGET_UNKNOWN
                                (sspi_rc == unchecked((int)(0x80090321))) || // SEC_E_BUFFER_TOO_SMALL
                                (sspi_rc == unchecked((int)(0x80090322))) || // SEC_E_WRONG_PRINCIPAL
                                (sspi_rc == unchecked((int)(0x80090324)))) // SEC_E_TIME_SKEW
                            {
                                // Falls back only when the package that failed is Kerberos. With
                                // NTLM already in use, the same errors lead straight to
                                // MOB_LOGIN_INITILAIZE_ERR.
                                if (string.Compare(protocolList[j].Name, "Kerberos", true) == 0)
                                {
                                    f2ndTry = true;
                                    // The Kerberos credentials are freed before NTLM credentials
                                    // are acquired into the same handle. No context pointer is
                                    // passed, so only the credentials are released.
                                    SSPIClient.free_SSPI_contexts(ref credHandle, System.IntPtr.Zero);
                                    // NTLM credentials use the same auth identity ai, so explicit
                                    // user, domain and password carry over from the Kerberos
                                    // attempt.
                                    int sspi_tmp_rc = SSPIClient.acquire_credentials(
                                        new SSPIClient.SecPkgInfo { Name = "NTLM" }, ai, ref credHandle);
                                    if (sspi_tmp_rc != 0)
                                    {
                                        LOG(LogEventType.Error, "mob_login_sspi: AcquireCredentialsHandle NTLM rc:", sspi_tmp_rc);
                                        retCode = MOB_LOGIN_CLNT_ACQUIRE_CRED_ERR;
                                        break;
                                    }
                                    else
                                    {
                                        LOG(LogEventType.Error, "mob_login_sspi: InitializeSecurityContext: ", sspi_rc, " trying NTLM...");
                                        // NTLM is called without a target name from here on, which
                                        // also matches the check that skips Kerberos when no name
                                        // is given.
                                        serverPrincipalName = null;
                                        f_need_continue = true;
                                        // In a do-while, continue jumps to the loop condition,
                                        // which is now true through f_need_continue, so the next
                                        // round starts with NTLM.
                                        continue;
                                    }
                                }
                            }
                        }

                        // Logs the failing status before it is replaced by the generic
                        // MOB_LOGIN_INITILAIZE_ERR, so the SSPI code can still be traced.
                        LOG(LogEventType.Error, String.Format("mob_login_sspi: InitializeSecurityContext: cnt:{0} rc:{1}", pkgCnt, sspi_rc));
                        retCode = MOB_LOGIN_INITILAIZE_ERR;
                        break;
                    }

                } while (f_need_continue || sspi_rc == 590610); // SEC_I_CONTINUE_NEEDED

                // Cleanup depends on how the loop ended. After an NTLM acquire failure nothing is
                // freed here. After an initialize failure only the credentials are freed. In every
                // other case the credentials and the context pointer are freed together.
                if (retCode != MOB_LOGIN_CLNT_ACQUIRE_CRED_ERR)
                {
                    if (retCode == MOB_LOGIN_INITILAIZE_ERR)
                        SSPIClient.free_SSPI_contexts(ref credHandle, System.IntPtr.Zero);
                    else
                        SSPIClient.free_SSPI_contexts(ref credHandle, lpCtxHandle);
                }
            }

            // MOB_OK only when the last exchange reported server status 0, or when no token needed
            // sending.
            return retCode;
        }

        /// <summary>
        /// Logs in a user kept in the server's database. It gathers credentials through the dialog,
        /// then tries mob_authenticate_ex3 and falls back to older Rpc authenticate calls while
        /// they return 116. A non-empty challenge after a successful call is reported as
        /// MOB_LOGIN_CHAL instead of success.
        /// </summary>
        private int mob_login_db_user_server_side(
            DialogFunction dlgFunc,
            DialogEndFunction dialog_end_func,
            Object dlgParam,
            ref string UserName,
            ref string Domain,
            ref byte[] Password,
            DialogType dialogType,
             uint flags,
            Com.DocuSign.DSA.mobbasic.Rpc rpc)
        {
            int ret = MOB_OK;
            bool anonymous_user = false;
            // The dialog may fill or replace UserName, Domain and Password by ref. Any nonzero
            // result ends the login before anything is sent.
            ret = ApplyDlgFunc(dlgFunc, dlgParam, ref UserName, ref Domain, ref Password, dialogType);
            if (ret != 0)
                return ret;
            // anonymous_user is false and goes in as bCaseSensitive, so the user name is
            // upper-cased before hashing, and the GUID does not depend on letter case.
            string guid = DSUtilCalcGUIDByName(UserName, anonymous_user);
            // A null name becomes a single zero unit, an empty terminated string. Otherwise the
            // UTF-16 units plus a terminator are sent, and each length counts that terminator.
            ushort[] Dom = (Domain == null) ? new ushort[1] : ConvertToUshortArray(Domain);
            ushort[] Usr = (UserName == null) ? new ushort[1] : ConvertToUshortArray(UserName);
            byte[] Pwd = Password;
            // Receives any challenge from the server. lenCrCl goes in as the 260-byte capacity and
            // comes back as the number of bytes actually returned.
            byte[] CrCl = new byte[260];
            UInt32 lenCrCl = (uint)CrCl.Length;
            // Only the ex3 form carries flags, with a null argument in the slot before the
            // challenge buffer.
            ret = rpc.mob_authenticate_ex3((int)dialogType, guid, Dom, Dom.Length, Usr, Usr.Length, Pwd, (uint)Pwd.Length, flags, null, ref CrCl, ref lenCrCl);
            // When ex3 returns 116, the ex2 form is called with the same arguments minus flags and
            // that null argument. Its result replaces ret.
            if (ret == 116)
            {
                ret = rpc.mob_authenticate_ex2((int)dialogType, guid, Dom, Dom.Length, Usr, Usr.Length, Pwd, (uint)Pwd.Length, ref CrCl, ref lenCrCl);
                if (ret != 0)
                    LOG(LogEventType.Error, "mob_login_ex_3: mob_authenticate_ex2 rc(", ret, ")\n");
            }
            else if (ret != 0)
                LOG(LogEventType.Error, "mob_login_ex_3: mob_authenticate_ex3 rc(", ret, ")\n");

            // A successful call that still returned challenge bytes is not treated as a login.
            // dialog_end_func is told MOB_LOGIN_CHAL before that value is returned.
            if (0 == ret && lenCrCl > 0)
            {
                /// this is a challenge that we are ignoring
                if (dialog_end_func != null)
                    dialog_end_func(dialogType, dlgParam, ref UserName, ref Domain, MOB_LOGIN_CHAL);
                return MOB_LOGIN_CHAL;
            }
            else if (ret == 116)
            {
                // If ex2 also returned 116, ex is tried without the challenge buffer, and after
                // another 116 mob_authenticate is tried with only the GUID and the password.
                ret = rpc.mob_authenticate_ex((int)dialogType, guid, Dom, Dom.Length, Usr, Usr.Length, Pwd, (uint)Pwd.Length);
                if (ret == 116)
                    ret = rpc.mob_authenticate(guid, Pwd, (uint)Pwd.Length);
            }
            // Either MOB_OK, which lets mob_login_ex_3 finish with mob_login_, or the last Rpc
            // result.
            return ret;
        }

        /// <summary>
        /// Gets the credentials before a server-side login. A supplied dialog function decides
        /// alone and may fill the ref arguments. Without one, the values already passed in must
        /// include a user name and a password. Domain may stay empty.
        /// </summary>
        private int ApplyDlgFunc(DialogFunction dlgFunc,
             Object dlgParam,
             ref string UserName,
             ref string Domain,
             ref byte[] Password,
             DialogType dialogType)
        {
            int ret = 0;
            if (dlgFunc != null)
            {
                // The dialog's return value is passed on unchanged, so any nonzero value, such as
                // a cancel, stops the caller.
                ret = dlgFunc(dialogType, dlgParam, ref UserName, ref Domain, ref Password);
                LOG(LogEventType.Info, "mob_login_ex_3: dialog_func ret(", ret, ")");
            }
            else if (string.IsNullOrEmpty(UserName) || Password == null || Password.Length == 0)
            {
                // Both a missing user name and an empty password lead here, so
                // MOB_LOGIN_DIALOG_ERROR cannot tell which one was absent.
                LOG(LogEventType.Error, "No dlgFunc supplied (and not enough data present)");
                ret = MOB_LOGIN_DIALOG_ERROR;
            }
            return ret;
        }

        /// <summary>
        /// Sends a SAML or JWT token for the server to verify, in the same layout as a
        /// username/password request but with empty domain and user. It returns the server's 16-bit
        /// status without any offset, so 0 means the token was accepted.
        /// </summary>
        private int mob_login_token_common(
            AuthMode authMode,
            byte[] Password,
            DialogType dialogType,
            uint flags)
        {
            ARClientServerMessageType messageType;
            // The mode chooses the message type. SAML has its own type, while JWT uses the
            // username/password type and is marked by the JWT bit in the flags.
            switch (authMode)
            {
                case AuthMode.SAMLServerSide:
                    messageType = ARClientServerMessageType.SAML;
                    break;

                case AuthMode.JWTServerSide:
                    messageType = ARClientServerMessageType.USRPWD;
                    // flags is a copy, so setting the JWT bit here does not change the caller's
                    // value.
                    flags |= AUTHENTICATION_TYPE_FLAGS_JWT_CREDS;
                    break;

                // Any mode other than these two is rejected before anything is encoded or sent.
                default:
                    LOG(LogEventType.Error, "mob_login_token_common. Illegal authentication mode " + authMode);
                    return MOB_LOGIN_UNSUPPORTED_AUTH_MODE;
            }

            int retCode = MOB_OK;
            // The payload is built in memory first, because its length decides the buffer size
            // below.
            MemoryStream ms = new System.IO.MemoryStream();
            // Empty domain and user strings each encode as 00 02 00 00: a count of 2 followed by
            // the zero terminator. This keeps the field positions the server expects.
            EncodeString(ms, "");
            EncodeString(ms, "");
            // The token bytes go where a password would go, with a 2-byte length. For a token over
            // 65535 bytes the prefix keeps only the low 16 bits.
            EncodeByteArray(ms, Password);
            ms.WriteByte((byte)dialogType);
            // Only JWT appends the 4-byte flags. A SAML payload ends with the dialog-type byte.
            if (authMode == AuthMode.JWTServerSide)
                EncodeInt(ms, (int)flags);

            // The full buffer is sent whatever the payload length. The payload starts after the
            // 40-byte header. The buffer is 10 KB, or larger when the header and payload need more.
            int len = Math.Max(10 * 1024, (int)ms.Length + scomc_msg_header_size);
            // For example, a 1000-byte JWT gives a payload of 4 + 4 + 2 + 1000 + 1 + 4 = 1015
            // bytes. 1015 + 40 = 1055 is below 10240, so the buffer is 10240 bytes. Only payloads
            // over 10200 bytes make it larger.
            byte[] mobbuff = new byte[len];
            ms.Seek(0, SeekOrigin.Begin);
            // Copies the payload byte by byte into place after the header. The header bytes and
            // the tail of the buffer stay zero.
            for (int i = scomc_msg_header_size; i < ms.Length + scomc_msg_header_size; i++)
            {
                mobbuff[i] = (byte)ms.ReadByte();
            }

            Byte[] serverMsg = null;
            
            // A transport failure is reported as MOB_LOGIN_SEND_RECV_ERR without reading a reply.
            if (!m_Sock.Xmsg(mobbuff, mobbuff.Length, ref serverMsg, messageType))
            {
                retCode = MOB_LOGIN_SEND_RECV_ERR;
                return retCode;
            }

            // The status is the first 2 payload bytes of the reply, big-endian. For example, 00 00
            // means accepted. It is returned as is, unlike the SSPI path, which adds an offset.
            retCode = (int)((serverMsg[scomc_msg_header_size] * 256) + serverMsg[1 + scomc_msg_header_size]);

            return retCode;
        }

        /// <summary>
        /// Sends domain, user name and password for the server to check, after the dialog step has
        /// run. It returns the server's 16-bit status unchanged, so mob_login_ex_3 goes on to
        /// mob_login_ only when it is 0.
        /// </summary>
        private int mob_login_user_server_side(
             DialogFunction dlgFunc,
             Object dlgParam,
             ref string UserName,
             ref string Domain,
             ref byte[] Password,
             DialogType dialogType,
             bool adminLogin,
             uint flags)
        {
            // A nonzero dialog result, or missing credentials without a dialog, ends the login
            // before anything is sent.
            int ret = ApplyDlgFunc(dlgFunc, dlgParam, ref UserName, ref Domain, ref Password, dialogType);
            if (ret != 0)
                return ret;

            int retCode = MOB_OK;
            MemoryStream ms = new MemoryStream();
            // Domain and UserName must not be null here. mob_login_ex_3 replaces null with empty
            // strings, but a dialog function could set them back to null.
            EncodeString(ms, Domain);
            EncodeString(ms, UserName);
            EncodeByteArray(ms, Password);
            ms.WriteByte((byte)dialogType);
            // Unlike the SAML form of the token request, this payload always ends with the 4-byte
            // flags after the dialog-type byte.
            EncodeInt(ms, (int)flags);

            // The buffer is fixed at 10240 bytes, so the encoded payload must fit in the 10200
            // bytes after the header. For example, with a 20-character domain, a 30-character user
            // and a 64-byte password it takes 42 + 62 + 66 + 1 + 4 = 175 bytes.
            int len = (10 * 1024);
            byte[] mobbuff = new byte[len];
            ms.Seek(0, SeekOrigin.Begin);
            for (int i = scomc_msg_header_size; i < ms.Length + scomc_msg_header_size; i++)
            {
                mobbuff[i] = (byte)ms.ReadByte();
            }

            Byte[] serverMsg = null;
            // The admin variant of the username/password type is used when adminLogin is set; the
            // payload is the same.
            if (!m_Sock.Xmsg(mobbuff, mobbuff.Length, ref serverMsg, adminLogin ?
                ARClientServerMessageType.USRPWD_WITH_ADMIN : ARClientServerMessageType.USRPWD
            ))
            {
                retCode = MOB_LOGIN_SEND_RECV_ERR;
                return retCode;
            }

            // Same status read as the token path: the 2 big-endian bytes right after the header in
            // the reply.
            retCode = (int)((serverMsg[scomc_msg_header_size] * 256) + serverMsg[1 + scomc_msg_header_size]);

            return retCode;
        }

        /// <summary>
        ///  Depreciated. Please use more extended method which provides additional two parameters:
        /// ADFSParams and flags which allows to specify additional information to control the mode in which the authentication has occurred (like OTP)
        /// </summary>
        public int mob_login_ex_3(
            string serverPrincipalName,
            DialogFunction dlgFunc,
            DialogEndFunction dialog_end_func,
            Object dlgParam,
            string UserName,
            string Domain,
            string Password,
            AuthMode authMode,
            DialogType dialogType,
            bool adminLogin = false)
        {
            // Converts the password to UTF-16LE bytes, or keeps it null, and calls the byte-array
            // overload with no ADFS parameters and flags 0.
            return mob_login_ex_3(
            serverPrincipalName,
            dlgFunc,
            dialog_end_func,
            dlgParam,
            UserName,
            Domain,
            (Password == null) ? null : ConvertToByteArray(Password),
            authMode,
            dialogType,
            adminLogin,
            null,
            0);
        }

        /// <summary>
        /// Single entry point for every login mode. It normalizes its inputs, runs the path chosen
        /// by authMode, and, when that path returns MOB_OK, completes the session with
        /// rpc.mob_login_ and reports the final result to dialog_end_func.
        /// </summary>
        public int mob_login_ex_3(
            string serverPrincipalName,
            DialogFunction dlgFunc,
            DialogEndFunction dialog_end_func,
            Object dlgParam,
            string UserName,
            string Domain,
            byte[] Password,
            AuthMode authMode,
            DialogType dialogType,
            bool adminLogin = false,
            ADFSParams adfsParams = null,
            uint flags = 0)
        {
            // Logs mode, dialog type and admin flag before any change to authMode below, so the
            // log shows what the caller asked for.
            LOG(LogEventType.Detail,
                String.Format(
                    "mob_login_ex_3: auth_mode({0}) dialog_type({1}) AdminLogIn({2})\n",
                    authMode, dialogType, adminLogin)
                );

            // An SSPI request without a user name but with a user-name dialog becomes a
            // server-side username/password login, so the dialog can collect credentials instead
            // of using the current Windows identity.
            if (string.IsNullOrEmpty(UserName) && authMode == AuthMode.SSPI
                && dialogType == DialogType.UserName)
                authMode = AuthMode.VerifyUserServerSide;

            // Nulls become empty values here, so the paths below can encode or measure them
            // without null checks. Empty values still fail ApplyDlgFunc when no dialog is
            // supplied.
            if (UserName == null) UserName = string.Empty;
            if (Domain == null) Domain = string.Empty;
            if (Password == null) Password = new byte[0];

            // Built on the shared socket for every mode. Only the database-user path uses it
            // before the final mob_login_ call.
            Com.DocuSign.DSA.mobbasic.Rpc rpc = new Com.DocuSign.DSA.mobbasic.Rpc(m_Sock);
            int ret = MOB_OK;

            switch (authMode)
            {
                // None is rejected at once, without calling dialog_end_func.
                case AuthMode.None:
                    return MOB_LOGIN_UNSUPPORTED_AUTH_MODE;

                case AuthMode.SSPI:
                    uint major = 0, minor = 0;
                    // IntPtr.Zero as the identity makes SSPI use the credentials of the current
                    // process. The server version numbers are read into locals and then dropped.
                    ret = mob_login_sspi(IntPtr.Zero, serverPrincipalName, ref major, ref minor, adminLogin);
                    break;

                case AuthMode.SSPIUserPaasword:
                    // Unlike plain SSPI, this mode runs the dialog first, because explicit
                    // credentials are needed to build the SSPI identity.
                    ret = ApplyDlgFunc(dlgFunc, dlgParam, ref UserName, ref Domain, ref Password, dialogType);
                    if (ret == 0)
                    {
                        // The password bytes are decoded back from UTF-16LE into text, then put in
                        // a read-only SecureString for the unmanaged identity structure.
                        IntPtr ai = SSPIClient.SEC_WINNT_AUTH_IDENTITY.GetUnicode(
                                    UserName,
                                    ConvertToSecureString(System.Text.Encoding.Unicode.GetString(Password)),
                                    Domain);
                        uint srv_major = 0, srv_minor = 0;
                        ret = mob_login_sspi(ai, serverPrincipalName, ref srv_major, ref srv_minor, adminLogin);
                        // The unmanaged identity is freed as soon as the handshake returns,
                        // whatever the result.
                        SSPIClient.SEC_WINNT_AUTH_IDENTITY.Free(ai);
                        LOG(LogEventType.Info, "mob_login_sspi returned " + ret);
                        // dialog_end_func gets the SSPI result here. If that result is MOB_OK, it
                        // is called a second time below with the result of mob_login_.
                        if (dialog_end_func != null)
                            dialog_end_func(dialogType, dlgParam, ref UserName, ref Domain, ret);
                    }
                    break;

                // Credentials go in the request payload, and the server itself decides whether
                // they are valid.
                case AuthMode.VerifyUserServerSide:
                    ret = mob_login_user_server_side(dlgFunc, dlgParam, ref UserName, ref Domain, ref Password, dialogType, adminLogin, flags);
                    break;

                // The only path that can return MOB_LOGIN_CHAL. That code is not MOB_OK, so the
                // final step below is skipped.
                case AuthMode.VerifyDbUserServerSide:
                    ret = mob_login_db_user_server_side(dlgFunc, dialog_end_func, dlgParam, ref UserName, ref Domain, ref Password, dialogType, flags, rpc);
                    break;

                // SAML and JWT share one sender. The mode picks the message type, and JWT also
                // adds the JWT flag bit.
                case AuthMode.SAMLServerSide:
                    ret = mob_login_token_common(AuthMode.SAMLServerSide, Password, dialogType, flags);
                    break;

                case AuthMode.JWTServerSide:
                    ret = mob_login_token_common(AuthMode.JWTServerSide, Password, dialogType, flags);
                    break;

                default:
                    return MOB_LOGIN_UNSUPPORTED_AUTH_MODE;
            }

            // Authentication alone does not finish the login: mob_login_ must still succeed on the
            // same socket, and its result replaces ret.
            if (ret == MOB_OK)
            {
                int ignore = 0;
                // The output value of mob_login_ is not used; only its return code counts.
                ret = rpc.mob_login_(ref ignore);
                if (ret != MOB_OK)
                    LOG(LogEventType.Error, "mob_login_ex_3: mob_login_ rc(", ret, ")");
                // Called with the final result, whether mob_login_ succeeded or not, so the dialog
                // can close or show the failure.
                if (dialog_end_func != null)
                    dialog_end_func(dialogType, dlgParam, ref UserName, ref Domain, ret);
                LOG(LogEventType.Info, "mob_login_ex_3: rc(", ret, ")");
            }

            return ret;
        }

        /// <summary>
        /// Clears the server session with a raw clear-session message that carries the caller's
        /// flags. It first checks through mob_get_server_info that the firmware is new enough, and
        /// returns the server's 32-bit result or a local error code.
        /// </summary>
        public int mob_logoff_ex_3(int flags)
        {
            Com.DocuSign.DSA.mobbasic.Rpc rpc = new Com.DocuSign.DSA.mobbasic.Rpc(m_Sock);

            Com.DocuSign.DSA.mobbasic.SERVER_INFO serverInfo = new Com.DocuSign.DSA.mobbasic.SERVER_INFO();

            // A failure to read the server info is returned as is, and nothing else is sent.
            int ret = rpc.mob_get_server_info(serverInfo);
            if (ret != MOB_OK)
                return ret;

            // Only firmware with a major version above 6 gets the request. Older firmware yields
            // MOB_UNSUPPORTED_NEW_RPC_FUNC.
            if (serverInfo.firmware.major > 6)
            {
                // The payload is 8 bytes: a 4-byte big-endian request type, then the 4-byte
                // big-endian flags.
                Byte[] mobbuff = new byte[scomc_msg_header_size + 8];
                // Only the low byte of the request type is set, giving 00 00 00 01.
                mobbuff[scomc_msg_header_size + 3] = 1; // set req type
                // Flags are written from the low byte upward, shifting by 256 each step. For
                // example, 0x0102 puts 02 at offset 7, 01 at offset 6 and 00 at offsets 5 and 4.
                mobbuff[scomc_msg_header_size + 7] = (byte)(flags % 256);
                flags = (flags - (flags % 256)) / 256;
                mobbuff[scomc_msg_header_size + 6] = (byte)(flags % 256);
                flags = (flags - (flags % 256)) / 256;
                mobbuff[scomc_msg_header_size + 5] = (byte)(flags % 256);
                flags = (flags - (flags % 256)) / 256;
                mobbuff[scomc_msg_header_size + 4] = (byte)(flags % 256);

                // This preallocated array may be replaced by Xmsg through ref, which is why the
                // reply length is checked below.
                Byte[] serverMsg = new byte[scomc_msg_header_size + 8];
                // Preset so that a failed send/receive returns MOB_LOGIN_SEND_RECV_ERR without
                // another branch.
                ret = MOB_LOGIN_SEND_RECV_ERR;
                if (m_Sock.Xmsg(mobbuff, mobbuff.Length, ref serverMsg, ARClientServerMessageType.CLEAR_SESSION))
                {
                    // The reply must hold the header and 4 result bytes. A shorter reply yields
                    // MOB_RPC_FAILED_TO_EXECUTE_CALL_WITH_UNKNOWN_RESULT.
                    if (serverMsg.Length >= scomc_msg_header_size + 4)
                    {
                        // The result is read little-endian, the reverse of the big-endian request
                        // fields. For example, reply bytes 01 00 00 00 give 1.
                        ret = serverMsg[scomc_msg_header_size]
                           + serverMsg[scomc_msg_header_size + 1] * 256
                           + serverMsg[scomc_msg_header_size + 2] * 256 * 256
                           + serverMsg[scomc_msg_header_size + 3] * 256 * 256 * 256;
                    }
                    else
                    {
                        ret = MOB_RPC_FAILED_TO_EXECUTE_CALL_WITH_UNKNOWN_RESULT;
                    }
                }
            }
            else
                ret = MOB_UNSUPPORTED_NEW_RPC_FUNC;

            return ret;
        }
    }
}
