/*
 * Gives each mobinternal call two numbers: a function ID from 203 to 232, all consecutive, and the
 * index of its call descriptor in the structures table, from 5 to 38. The two are tied together
 * only by name: mob_x in RpcFunctions pairs with mob_x_S in RpcStructures. Both classes hold
 * thirty entries in the same order. The IDs are ushort and the indices are int.
 */
namespace Com.DocuSign.DSA.mobinternal
{
    /// <summary>
    /// Function IDs of the mobinternal interface, unique across the interfaces (the server dispatches on them).
    /// </summary>
    public static class RpcFunctions
    {
        /// <summary>
        /// IDs run without gaps from here to 232. The next free value after the last entry is 233.
        /// </summary>
        public const ushort mob_usn_get_by_row_id = 203;
        public const ushort mob_usn_update_by_row_id = 204;
        public const ushort mob_usn_insert = 205;
        public const ushort mob_user_write = 206;
        public const ushort mob_user_delete = 207;
        public const ushort mob_certificates_refresh_init = 208;
        public const ushort mob_certificates_refresh_cont = 209;
        public const ushort mob_licence_check = 210;
        public const ushort mob_start_full_sync = 211;
        public const ushort mob_delete_zombie_users_cont = 212;
        public const ushort mob_task_status = 213;
        public const ushort mob_int_task_set = 214;
        public const ushort mob_delete_zombie_users_init = 215;
        public const ushort mob_user_set_logon_state_by_GUID = 216;
        public const ushort mob_wait_for_CA_to_be_online = 217;
        public const ushort mob_cert_reqs_get_init = 218;
        public const ushort mob_cert_reqs_get_cont = 219;
        public const ushort mob_cert_reqs_delete = 220;
        public const ushort mob_process_pending_req = 221;
        public const ushort mob_get_IDs_from_Pending_reqs = 222;
        public const ushort mob_get_CertIDs_from_objects_init = 223;
        public const ushort mob_get_CertIDs_from_objects_cont = 224;
        public const ushort mob_revoke_cert = 225;
        public const ushort mob_get_GUID_by_tech_id = 226;
        /// <summary>
        /// This is a separate call with its own ID, 227, apart from mob_task_status at 213. The
        /// server tells the two apart by this number alone.
        /// </summary>
        public const ushort mob_int_task_status_2 = 227;
        /// <summary>
        /// Each _ex call has its own ID: 228 and 230 to 232. Its base call keeps 208, 223, 224 or
        /// 225, so both forms stay callable side by side.
        /// </summary>
        public const ushort mob_certificates_refresh_init_ex = 228;
        public const ushort mob_event_log_insert = 229;
        public const ushort mob_get_CertIDs_from_objects_init_ex = 230;
        public const ushort mob_get_CertIDs_from_objects_cont_ex = 231;
        public const ushort mob_revoke_cert_ex = 232;
    }

    /// <summary>
    /// Positions of the call descriptors in the structures table of Rpc.
    /// </summary>
    public static class RpcStructures
    {
        /// <summary>
        /// The indices start at 5. This class assigns nothing below 5, nothing from 20 to 22, and
        /// nothing at 35.
        /// </summary>
        public const int mob_usn_get_by_row_id_S = 5;
        public const int mob_usn_update_by_row_id_S = 6;
        public const int mob_usn_insert_S = 7;
        public const int mob_user_write_S = 8;
        public const int mob_user_delete_S = 9;
        public const int mob_certificates_refresh_init_S = 10;
        public const int mob_certificates_refresh_cont_S = 11;
        public const int mob_licence_check_S = 12;
        public const int mob_start_full_sync_S = 13;
        public const int mob_delete_zombie_users_cont_S = 14;
        public const int mob_task_status_S = 15;
        public const int mob_int_task_set_S = 16;
        public const int mob_delete_zombie_users_init_S = 17;
        public const int mob_user_set_logon_state_by_GUID_S = 18;
        public const int mob_wait_for_CA_to_be_online_S = 19;
        /// <summary>
        /// The numbering jumps from 19 to 23 here, so the indices do not follow the function IDs
        /// one for one. For example, ID 218 maps to index 23.
        /// </summary>
        public const int mob_cert_reqs_get_init_S = 23;
        public const int mob_cert_reqs_get_cont_S = 24;
        public const int mob_cert_reqs_delete_S = 25;
        public const int mob_process_pending_req_S = 26;
        public const int mob_get_IDs_from_Pending_reqs_S = 27;
        public const int mob_get_CertIDs_from_objects_init_S = 28;
        public const int mob_get_CertIDs_from_objects_cont_S = 29;
        public const int mob_revoke_cert_S = 30;
        public const int mob_get_GUID_by_tech_id_S = 31;
        public const int mob_int_task_status_2_S = 32;
        public const int mob_certificates_refresh_init_ex_S = 33;
        public const int mob_event_log_insert_S = 34;
        /// <summary>
        /// The numbering skips 35. The _ex calls get their own descriptor indices (33, 36, 37, 38)
        /// rather than reusing those of their base calls (10, 28, 29, 30).
        /// </summary>
        public const int mob_get_CertIDs_from_objects_init_ex_S = 36;
        public const int mob_get_CertIDs_from_objects_cont_ex_S = 37;
        public const int mob_revoke_cert_ex_S = 38;
    }
}
