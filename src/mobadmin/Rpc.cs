using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.DocuSign.DSA.mobadmin
{
    /// <summary>
    /// Each public method packs its arguments into an object array, sends it as a numbered request
    /// through the helper, and returns the helper's result code. If the helper throws, the method
    /// logs the exception and returns 124 instead. A device reply of 124 looks the same to callers
    /// as a local exception.
    /// </summary>
    public class Rpc
    {
        // Layout descriptions of each IDL structure and call parameter block:
        //
        // dsp: byte offset of each field, followed by the total size
        // ty:  type codes of the fields in the structure
        // idx: Contains the field index, in the ty array, where each field starts 

        static ushort[] BASIC_TECH_ID_dsp = new ushort[] { 0, 8, };

        static ushort[] BASIC_TECH_ID_ty = new ushort[] { 65, 108, 108, 108, };

        static ushort[] BASIC_TECH_ID_idx = new ushort[] { 0, };

        /// <summary>
        /// CONTEXT is one field of 1024 bytes. Callers pass the same CONTEXT object to an init call
        /// and then to the matching cont calls.
        /// </summary>
        static ushort[] CONTEXT_dsp = new ushort[] { 0, 1024, };

        static ushort[] CONTEXT_ty = new ushort[] { 321, 3, 3, 1124, };

        static ushort[] CONTEXT_idx = new ushort[] { 0, };
        static ushort[] APP_NAME_dsp = new ushort[] { 0, 256, };

        static ushort[] APP_NAME_ty = new ushort[] { 64, 2, 2, 356, };

        static ushort[] APP_NAME_idx = new ushort[] { 0, };
        /// <summary>
        /// SYS_PARAM_DATA_idx has one entry per offset before the final 940, 14 in all. The idx
        /// values point into the 27-entry ty array.
        /// </summary>
        static ushort[] SYS_PARAM_DATA_dsp = new ushort[] { 0, 8, 40, 104, 304, 308, 312, 912, 916, 920, 924, 928, 932, 936, 940, };

        static ushort[] SYS_PARAM_DATA_ty = new ushort[] { 8, 0, 64, 2, 2, 132, 64, 2, 2, 164, 64, 2, 2, 300, 4, 4, 64, 2, 2, 700, 4, 4, 4, 4, 4, 4, 4, };

        /// <summary>
        /// Adding a field here means adding an offset to _dsp, its type codes to _ty, and their
        /// starting position to _idx, all at once. If the three arrays disagree in length, fields
        /// are laid out wrongly.
        /// </summary>
        static ushort[] SYS_PARAM_DATA_idx = new ushort[] { 0, 2, 6, 10, 14, 15, 16, 20, 21, 22, 23, 24, 25, 26, };

        static ushort[] mob_backup_start_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_backup_start_S_ty = new ushort[] { 680, 1, };

        static ushort[] mob_backup_start_S_idx = new ushort[] { 0, };

        static ushort[] mob_backup_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_backup_cont_S_ty = new ushort[] { 696, 1, 225, 13, 13, 13, 692, 677, };

        static ushort[] mob_backup_cont_S_idx = new ushort[] { 0, 2, 6, 7, };

        static ushort[] mob_restore_start_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_restore_start_S_ty = new ushort[] { 680, 1, 20, };

        static ushort[] mob_restore_start_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_restore_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_restore_cont_S_ty = new ushort[] { 696, 1, 721, 13, 13, 13, 20, };

        static ushort[] mob_restore_cont_S_idx = new ushort[] { 0, 2, 6, };

        static ushort[] mob_sysparam_get_init_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_sysparam_get_init_S_ty = new ushort[] { 680, 1, };

        static ushort[] mob_sysparam_get_init_S_idx = new ushort[] { 0, };

        static ushort[] mob_sysparam_get_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_sysparam_get_cont_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 3, 692, };

        static ushort[] mob_sysparam_get_cont_S_idx = new ushort[] { 0, 2, 7, };

        static ushort[] mob_sysparam_write_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_sysparam_write_S_ty = new ushort[] { 664, 3, };

        static ushort[] mob_sysparam_write_S_idx = new ushort[] { 0, };

        static ushort[] mob_sysparam_get_by_kind_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_sysparam_get_by_kind_S_ty = new ushort[] { 20, 680, 3, };

        static ushort[] mob_sysparam_get_by_kind_S_idx = new ushort[] { 0, 1, };

        static ushort[] mob_debug_log_get_init_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_debug_log_get_init_S_ty = new ushort[] { 680, 1, 20, };

        static ushort[] mob_debug_log_get_init_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_install_log_get_init_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_install_log_get_init_S_ty = new ushort[] { 680, 1, 20, };

        static ushort[] mob_install_log_get_init_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_debug_log_get_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_debug_log_get_cont_S_ty = new ushort[] { 696, 1, 225, 13, 13, 13, 692, 677, };

        static ushort[] mob_debug_log_get_cont_S_idx = new ushort[] { 0, 2, 6, 7, };

        static ushort[] mob_install_log_get_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_install_log_get_cont_S_ty = new ushort[] { 696, 1, 225, 13, 13, 13, 692, 677, };

        static ushort[] mob_install_log_get_cont_S_idx = new ushort[] { 0, 2, 6, 7, };

        static ushort[] mob_restart_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_restart_S_ty = new ushort[] { 21, };

        static ushort[] mob_restart_S_idx = new ushort[] { 0, };

        static ushort[] mob_load_file_start_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_load_file_start_S_ty = new ushort[] { 680, 1, 20, };

        static ushort[] mob_load_file_start_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_load_file_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_load_file_cont_S_ty = new ushort[] { 696, 1, 721, 13, 13, 13, 20, };

        static ushort[] mob_load_file_cont_S_idx = new ushort[] { 0, 2, 6, };

        static ushort[] mob_get_install_status_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_get_install_status_S_ty = new ushort[] { 676, };

        static ushort[] mob_get_install_status_S_idx = new ushort[] { 0, };

        static ushort[] mob_adm_usn_get_by_row_id_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_adm_usn_get_by_row_id_S_ty = new ushort[] { 20, 676, 676, };

        static ushort[] mob_adm_usn_get_by_row_id_S_idx = new ushort[] { 0, 1, 2, };

        static ushort[] mob_EVT_get_init_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, };

        static ushort[] mob_EVT_get_init_S_ty = new ushort[] { 680, 1, 208, 2, 2, 164, 216, 14, 14, 14, 2, 20, 20, };

        static ushort[] mob_EVT_get_init_S_idx = new ushort[] { 0, 2, 6, 11, 12, };

        static ushort[] mob_EVT_get_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_EVT_get_cont_S_ty = new ushort[] { 696, 1, 225, 13, 13, 13, 692, 677, };

        static ushort[] mob_EVT_get_cont_S_idx = new ushort[] { 0, 2, 6, 7, };

        static ushort[] mob_set_task_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_set_task_S_ty = new ushort[] { 21, 21, 20, };

        static ushort[] mob_set_task_S_idx = new ushort[] { 0, 1, 2, };

        /// <summary>
        /// USER_STRUCT has six fields and a total size of 188. USER_STRUCT_2, further down, is a
        /// separate layout with a total size of 712.
        /// </summary>
        static ushort[] USER_STRUCT_dsp = new ushort[] { 0, 8, 48, 176, 180, 184, 188, };

        static ushort[] USER_STRUCT_ty = new ushort[] { 8, 0, 64, 2, 2, 140, 64, 2, 2, 228, 5, 4, 5, };

        static ushort[] USER_STRUCT_idx = new ushort[] { 0, 2, 6, 10, 11, 12, };

        static ushort[] mob_get_users_init_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_get_users_init_S_ty = new ushort[] { 680, 1, 21, };

        static ushort[] mob_get_users_init_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_get_users_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_get_users_cont_S_ty = new ushort[] { 696, 1, 232, 13, 13, 150, 24, 692, };

        static ushort[] mob_get_users_cont_S_idx = new ushort[] { 0, 2, 7, };

        static ushort[] mob_get_user_by_GUID_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_get_user_by_GUID_S_ty = new ushort[] { 208, 2, 2, 140, 168, 24, };

        static ushort[] mob_get_user_by_GUID_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_admin_task_status_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_admin_task_status_S_ty = new ushort[] { 21, 677, 676, };

        static ushort[] mob_admin_task_status_S_idx = new ushort[] { 0, 1, 2, };

        static ushort[] mob_inst_add_slave_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_inst_add_slave_S_ty = new ushort[] { 208, 2, 2, 116, 208, 2, 2, 117, };

        static ushort[] mob_inst_add_slave_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_inst_del_slave_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_inst_del_slave_S_ty = new ushort[] { 208, 2, 2, 116, };

        static ushort[] mob_inst_del_slave_S_idx = new ushort[] { 0, };

        /// <summary>
        /// The SLAVE_REC offsets 0, 16, 33, 37, 137 are not multiples of 4, so this layout is
        /// byte-packed rather than aligned. The other cluster records follow the same pattern.
        /// </summary>
        static ushort[] SLAVE_REC_dsp = new ushort[] { 0, 16, 33, 37, 137, 162, };

        static ushort[] SLAVE_REC_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 4, 64, 2, 2, 200, 64, 2, 2, 125, };

        static ushort[] SLAVE_REC_idx = new ushort[] { 0, 4, 8, 9, 13, };

        static ushort[] mob_slaves_get_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_slaves_get_S_ty = new ushort[] { 692, 232, 11, 11, 11, 31, };

        static ushort[] mob_slaves_get_S_idx = new ushort[] { 0, 1, };

        static ushort[] mob_slave_reset_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_slave_reset_S_ty = new ushort[] { 208, 2, 2, 116, 208, 2, 2, 117, };

        static ushort[] mob_slave_reset_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_CRQ_get_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_CRQ_get_S_ty = new ushort[] { 224, 12, 12, 12, 692, };

        static ushort[] mob_CRQ_get_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_CRP_load_start_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_CRP_load_start_S_ty = new ushort[] { 680, 1, 721, 13, 13, 13, 20, };

        static ushort[] mob_CRP_load_start_S_idx = new ushort[] { 0, 2, 6, };

        static ushort[] mob_CRP_load_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_CRP_load_cont_S_ty = new ushort[] { 696, 1, 676, 676, };

        static ushort[] mob_CRP_load_cont_S_idx = new ushort[] { 0, 2, 3, };

        static ushort[] mob_root_CA_chain_load_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_root_CA_chain_load_S_ty = new ushort[] { 721, 12, 12, 12, 20, };

        static ushort[] mob_root_CA_chain_load_S_idx = new ushort[] { 0, 4, };

        /// <summary>
        /// USER_STRUCT_2 has 11 field offsets plus a total size of 712, matching its 11 idx
        /// entries.
        /// </summary>
        static ushort[] USER_STRUCT_2_dsp = new ushort[] { 0, 8, 48, 176, 180, 436, 440, 696, 700, 704, 708, 712, };

        static ushort[] USER_STRUCT_2_ty = new ushort[] { 8, 0, 64, 2, 2, 140, 67, 14, 14, 228, 6, 67, 16, 16, 356, 6, 67, 18, 18, 356, 6, 5, 4, 5, };

        static ushort[] USER_STRUCT_2_idx = new ushort[] { 0, 2, 6, 10, 11, 15, 16, 20, 21, 22, 23, };

        static ushort[] mob_get_users_cont_2_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_get_users_cont_2_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 38, 692, };

        static ushort[] mob_get_users_cont_2_S_idx = new ushort[] { 0, 2, 7, };

        static ushort[] mob_get_user_by_GUID_2_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_get_user_by_GUID_2_S_ty = new ushort[] { 208, 2, 2, 140, 168, 38, };

        static ushort[] mob_get_user_by_GUID_2_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_get_user_enrollment_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, };

        static ushort[] mob_get_user_enrollment_S_ty = new ushort[] { 208, 2, 2, 140, 227, 13, 13, 356, 182, 227, 15, 15, 356, 182, 164, 164, };

        static ushort[] mob_get_user_enrollment_S_idx = new ushort[] { 0, 4, 8, 9, 13, 14, 15, };

        static ushort[] mob_enum_keys_init_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_enum_keys_init_S_ty = new ushort[] { 208, 2, 2, 140, 680, 1, };

        static ushort[] mob_enum_keys_init_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_enum_keys_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, };

        static ushort[] mob_enum_keys_cont_S_ty = new ushort[] { 696, 1, 224, 2, 2, 13, 182, 166, 166, 166, 224, 2, 2, 141, 165, 165, 164, 165, };

        static ushort[] mob_enum_keys_cont_S_idx = new ushort[] { 0, 2, 6, 7, 8, 9, 10, 14, 15, 16, 17, };

        static ushort[] OBJECT_DB_STRUCT_dsp = new ushort[] { 0, 8, 16, 20, 24, 28, 32, };

        static ushort[] OBJECT_DB_STRUCT_ty = new ushort[] { 40, 0, 40, 0, 37, 37, 225, 16, 16, 16, 52, };

        static ushort[] OBJECT_DB_STRUCT_idx = new ushort[] { 0, 2, 4, 5, 6, 10, };

        static ushort[] mob_object_find_cont_admin_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_object_find_cont_admin_S_ty = new ushort[] { 696, 1, 208, 2, 2, 140, 248, 14, 14, 14, 44, 692, };

        static ushort[] mob_object_find_cont_admin_S_idx = new ushort[] { 0, 2, 6, 11, };

        static ushort[] mob_is_sscd_supported_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_is_sscd_supported_S_ty = new ushort[] { 678, };

        static ushort[] mob_is_sscd_supported_S_idx = new ushort[] { 0, };

        static ushort[] mob_get_users_init_ex_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, };

        static ushort[] mob_get_users_init_ex_S_ty = new ushort[] { 680, 1, 211, 13, 13, 228, 22, 211, 15, 15, 356, 22, 211, 17, 17, 356, 22, 21, 21, 20, 20, 22, };

        static ushort[] mob_get_users_init_ex_S_idx = new ushort[] { 0, 2, 6, 7, 11, 12, 16, 17, 18, 19, 20, 21, };

        /// <summary>
        /// SYS_PARAM_DATA_2 begins with a 940-byte field, the same size as SYS_PARAM_DATA. It then
        /// adds a field at 940, for a total size of 972.
        /// </summary>
        static ushort[] SYS_PARAM_DATA_2_dsp = new ushort[] { 0, 940, 972, };

        static ushort[] SYS_PARAM_DATA_2_ty = new ushort[] { 8, 3, 64, 2, 2, 132, };

        static ushort[] SYS_PARAM_DATA_2_idx = new ushort[] { 0, 2, };

        static ushort[] mob_sysparam_get_cont_2_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_sysparam_get_cont_2_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 48, 692, };

        static ushort[] mob_sysparam_get_cont_2_S_idx = new ushort[] { 0, 2, 7, };

        /// <summary>
        /// mob_CA_files_clear takes no parameters, so its _dsp holds only the total size 0, and its
        /// _ty and _idx arrays are empty.
        /// </summary>
        static ushort[] mob_CA_files_clear_S_dsp = new ushort[] { 0, };

        static ushort[] mob_CA_files_clear_S_ty = new ushort[] { };

        static ushort[] mob_CA_files_clear_S_idx = new ushort[] { };

        static ushort[] mob_user_sync_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_user_sync_S_ty = new ushort[] { 208, 2, 2, 140, };

        static ushort[] mob_user_sync_S_idx = new ushort[] { 0, };

        /// <summary>
        /// USER_STRUCT_3 has seven fields at 4-byte steps after the first 8-byte field, for a total
        /// size of 32. It is passed alongside USER_STRUCT_2 by the _3 user calls.
        /// </summary>
        static ushort[] USER_STRUCT_3_dsp = new ushort[] { 0, 8, 12, 16, 20, 24, 28, 32, };

        static ushort[] USER_STRUCT_3_ty = new ushort[] { 8, 0, 4, 4, 4, 4, 4, 4, };

        static ushort[] USER_STRUCT_3_idx = new ushort[] { 0, 2, 3, 4, 5, 6, 7, };

        static ushort[] mob_get_users_cont_3_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_get_users_cont_3_S_ty = new ushort[] { 696, 1, 232, 14, 14, 14, 38, 232, 14, 14, 14, 52, 692, };

        static ushort[] mob_get_users_cont_3_S_idx = new ushort[] { 0, 2, 7, 12, };

        static ushort[] mob_get_user_by_GUID_3_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_get_user_by_GUID_3_S_ty = new ushort[] { 208, 2, 2, 140, 168, 38, 168, 52, };

        static ushort[] mob_get_user_by_GUID_3_S_idx = new ushort[] { 0, 4, 6, };

        static ushort[] mob_reset_user_counter_by_GUID_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_reset_user_counter_by_GUID_S_ty = new ushort[] { 208, 2, 2, 140, 20, };

        static ushort[] mob_reset_user_counter_by_GUID_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_reset_system_counter_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_reset_system_counter_S_ty = new ushort[] { 20, };

        static ushort[] mob_reset_system_counter_S_idx = new ushort[] { 0, };

        static ushort[] mob_get_system_counters_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_get_system_counters_S_ty = new ushort[] { 676, 676, 676, };

        static ushort[] mob_get_system_counters_S_idx = new ushort[] { 0, 1, 2, };

        static ushort[] mob_get_key_status_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, };

        static ushort[] mob_get_key_status_S_ty = new ushort[] { 208, 2, 2, 140, 21, 21, 166, 166, 166, };

        static ushort[] mob_get_key_status_S_idx = new ushort[] { 0, 4, 5, 6, 7, 8, };

        static ushort[] CONSOLE_INFO_PARAM_DATA_dsp = new ushort[] { 0, 64, 664, 668, };

        static ushort[] CONSOLE_INFO_PARAM_DATA_ty = new ushort[] { 64, 2, 2, 164, 64, 2, 2, 700, 4, };

        static ushort[] CONSOLE_INFO_PARAM_DATA_idx = new ushort[] { 0, 4, 8, };

        static ushort[] mob_console_info_get_init_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_console_info_get_init_S_ty = new ushort[] { 680, 1, };

        static ushort[] mob_console_info_get_init_S_idx = new ushort[] { 0, };

        static ushort[] mob_console_info_get_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_console_info_get_cont_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 59, 692, };

        static ushort[] mob_console_info_get_cont_S_idx = new ushort[] { 0, 2, 7, };

        static ushort[] mob_load_SSL_cert_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_load_SSL_cert_S_ty = new ushort[] { 721, 12, 12, 12, 20, 209, 14, 14, 14, 20, };

        static ushort[] mob_load_SSL_cert_S_idx = new ushort[] { 0, 4, 5, 9, };

        static ushort[] mob_set_CA_params_start_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, };

        static ushort[] mob_set_CA_params_start_S_ty = new ushort[] { 680, 1, 721, 13, 13, 13, 20, 209, 15, 15, 15, 20, 211, 17, 17, 356, 20, 211, 19, 19, 356, 20, };

        static ushort[] mob_set_CA_params_start_S_idx = new ushort[] { 0, 2, 6, 7, 11, 12, 16, 17, 21, };

        static ushort[] mob_get_CA_params_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_get_CA_params_S_ty = new ushort[] { 227, 12, 12, 356, 692, 227, 14, 14, 356, 692, };

        static ushort[] mob_get_CA_params_S_idx = new ushort[] { 0, 4, 5, 9, };

        static ushort[] mob_remove_replication_S_dsp = new ushort[] { 0, 4, };

        static ushort[] mob_remove_replication_S_ty = new ushort[] { 21, };

        static ushort[] mob_remove_replication_S_idx = new ushort[] { 0, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_dsp = new ushort[] { 0, 16, 33, 37, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 4, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_idx = new ushort[] { 0, 4, 8, };

        static ushort[] mob_set_alt_to_master_init_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_set_alt_to_master_init_S_ty = new ushort[] { 680, 1, 216, 13, 13, 13, 66, 20, };

        static ushort[] mob_set_alt_to_master_init_S_idx = new ushort[] { 0, 2, 7, };

        static ushort[] mob_set_alt_to_master_cont_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, };

        static ushort[] mob_set_alt_to_master_cont_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 66, 692, 676, 676, };

        static ushort[] mob_set_alt_to_master_cont_S_idx = new ushort[] { 0, 2, 7, 8, 9, };

        static ushort[] COSIGN_INFO_STRUCT_dsp = new ushort[] { 0, 16, 33, 37, 137, 162, 166, };

        static ushort[] COSIGN_INFO_STRUCT_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 4, 64, 2, 2, 200, 64, 2, 2, 125, 4, };

        static ushort[] COSIGN_INFO_STRUCT_idx = new ushort[] { 0, 4, 8, 9, 13, 17, };

        static ushort[] mob_get_cosigns_info_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_get_cosigns_info_S_ty = new ushort[] { 232, 12, 12, 12, 69, 692, };

        static ushort[] mob_get_cosigns_info_S_idx = new ushort[] { 0, 5, };

        static ushort[] mob_set_CA_params_cont_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_set_CA_params_cont_S_ty = new ushort[] { 696, 1, 676, 676, };

        static ushort[] mob_set_CA_params_cont_S_idx = new ushort[] { 0, 2, 3, };

        static ushort[] mob_set_task_2_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_set_task_2_S_ty = new ushort[] { 21, 21, 20, 20, };

        static ushort[] mob_set_task_2_S_idx = new ushort[] { 0, 1, 2, 3, };

        static ushort[] mob_admin_task_status_2_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_admin_task_status_2_S_ty = new ushort[] { 21, 677, 676, 676, };

        static ushort[] mob_admin_task_status_2_S_idx = new ushort[] { 0, 1, 2, 3, };

        static ushort[] mob_file_get_init_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, };

        static ushort[] mob_file_get_init_S_ty = new ushort[] { 680, 1, 20, 21, 20, 208, 2, 2, 228, };

        static ushort[] mob_file_get_init_S_idx = new ushort[] { 0, 2, 3, 4, 5, };

        static ushort[] mob_perf_log_collect_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_perf_log_collect_S_ty = new ushort[] { 21, 224, 13, 13, 13, 693, };

        static ushort[] mob_perf_log_collect_S_idx = new ushort[] { 0, 1, 5, };

        static ushort[] DLM_UPLOAD_INFO_STRUCT_dsp = new ushort[] { 0, 4, 260, 264, 268, 272, 276, 404, };

        static ushort[] DLM_UPLOAD_INFO_STRUCT_ty = new ushort[] { 4, 64, 2, 2, 356, 5, 5, 5, 5, 64, 2, 2, 228, };

        static ushort[] DLM_UPLOAD_INFO_STRUCT_idx = new ushort[] { 0, 1, 5, 6, 7, 8, 9, };

        static ushort[] mob_load_file_cont_ex_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_load_file_cont_ex_S_ty = new ushort[] { 696, 1, 721, 13, 13, 13, 20, 168, 76, };

        static ushort[] mob_load_file_cont_ex_S_idx = new ushort[] { 0, 2, 6, 7, };

        static ushort[] DLM_UPLOAD_STATUS_STRUCT_dsp = new ushort[] { 0, 200, 204, 208, 212, 216, 220, 224, 480, 484, };

        static ushort[] DLM_UPLOAD_STATUS_STRUCT_ty = new ushort[] { 64, 2, 2, 300, 5, 4, 4, 6, 5, 4, 64, 2, 2, 356, 6, };

        static ushort[] DLM_UPLOAD_STATUS_STRUCT_idx = new ushort[] { 0, 4, 5, 6, 7, 8, 9, 10, 14, };

        static ushort[] mob_load_file_get_status_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_load_file_get_status_S_ty = new ushort[] { 208, 2, 2, 228, 168, 78, };

        static ushort[] mob_load_file_get_status_S_idx = new ushort[] { 0, 4, };

        static ushort[] APPLICATION_STRUCT_dsp = new ushort[] { 0, 200, };

        static ushort[] APPLICATION_STRUCT_ty = new ushort[] { 64, 2, 2, 300, };

        static ushort[] APPLICATION_STRUCT_idx = new ushort[] { 0, };

        static ushort[] mob_perf_log_get_processes_names_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_perf_log_get_processes_names_S_ty = new ushort[] { 232, 12, 12, 12, 80, 692, };

        static ushort[] mob_perf_log_get_processes_names_S_idx = new ushort[] { 0, 5, };

        static ushort[] mob_license_update_request_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_license_update_request_S_ty = new ushort[] { 20, 225, 13, 13, 13, 693, };

        static ushort[] mob_license_update_request_S_idx = new ushort[] { 0, 1, 5, };

        static ushort[] mob_license_update_reply_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_license_update_reply_S_ty = new ushort[] { 721, 12, 12, 12, 21, };

        static ushort[] mob_license_update_reply_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_get_users_init_ex1_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 52, 56, 60, 64, 68, };

        static ushort[] mob_get_users_init_ex1_S_ty = new ushort[] { 680, 1, 211, 13, 13, 228, 22, 211, 15, 15, 356, 22, 211, 17, 17, 356, 22, 21, 21, 20, 20, 152, 0, 21, 20, 211, 26, 26, 228, 22, 22, };

        static ushort[] mob_get_users_init_ex1_S_idx = new ushort[] { 0, 2, 6, 7, 11, 12, 16, 17, 18, 19, 20, 21, 23, 24, 25, 29, 30, };

        static ushort[] mob_get_backup_info_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, };

        static ushort[] mob_get_backup_info_S_ty = new ushort[] { 696, 1, 21, 224, 2, 2, 228, 165, 165, 677, };

        static ushort[] mob_get_backup_info_S_idx = new ushort[] { 0, 2, 3, 7, 8, 9, };

        static ushort[] mob_backup_start_2_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_backup_start_2_S_ty = new ushort[] { 680, 1, 21, };

        static ushort[] mob_backup_start_2_S_idx = new ushort[] { 0, 2, };

        static ushort[] mob_users_refresh_status_S_dsp = new ushort[] { 0, 4, 8, };

        static ushort[] mob_users_refresh_status_S_ty = new ushort[] { 208, 2, 2, 140, 21, };

        static ushort[] mob_users_refresh_status_S_idx = new ushort[] { 0, 4, };

        static ushort[] mob_user_ext_info_add_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, };

        static ushort[] mob_user_ext_info_add_S_ty = new ushort[] { 664, 0, 21, 721, 14, 14, 14, 20, 21, 21, };

        static ushort[] mob_user_ext_info_add_S_idx = new ushort[] { 0, 2, 3, 7, 8, 9, };

        static ushort[] mob_user_ext_info_delete_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_user_ext_info_delete_S_ty = new ushort[] { 664, 0, 21, 21, };

        static ushort[] mob_user_ext_info_delete_S_idx = new ushort[] { 0, 2, 3, };

        static ushort[] mob_user_ext_info_get_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, };

        static ushort[] mob_user_ext_info_get_S_ty = new ushort[] { 664, 0, 21, 225, 14, 14, 14, 692, 165, 21, };

        static ushort[] mob_user_ext_info_get_S_idx = new ushort[] { 0, 2, 3, 7, 8, 9, };

        /// <summary>
        /// COSIGN_INFO_STRUCT_EX extends the basic cosign layout with a field at offset 33 that is
        /// 48 bytes long, running to 81. Later offsets shift by 48 compared with
        /// COSIGN_INFO_STRUCT.
        /// </summary>
        static ushort[] COSIGN_INFO_STRUCT_EX_dsp = new ushort[] { 0, 16, 33, 81, 85, 185, 210, 214, 218, 222, 226, };

        static ushort[] COSIGN_INFO_STRUCT_EX_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 64, 2, 2, 148, 4, 64, 2, 2, 200, 64, 2, 2, 125, 4, 4, 4, 4, };

        static ushort[] COSIGN_INFO_STRUCT_EX_idx = new ushort[] { 0, 4, 8, 12, 13, 17, 21, 22, 23, 24, };

        static ushort[] SLAVE_REC_EX_dsp = new ushort[] { 0, 16, 33, 81, 85, 185, 210, };

        static ushort[] SLAVE_REC_EX_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 64, 2, 2, 148, 4, 64, 2, 2, 200, 64, 2, 2, 125, };

        static ushort[] SLAVE_REC_EX_idx = new ushort[] { 0, 4, 8, 12, 13, 17, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_EX_dsp = new ushort[] { 0, 16, 33, 81, 85, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_EX_ty = new ushort[] { 64, 2, 2, 116, 64, 2, 2, 117, 64, 2, 2, 148, 4, };

        static ushort[] COSIGN_BASIC_INFO_STRUCT_EX_idx = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_slaves_get_ex_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_slaves_get_ex_S_ty = new ushort[] { 692, 232, 11, 11, 11, 92, 21, };

        static ushort[] mob_slaves_get_ex_S_idx = new ushort[] { 0, 1, 6, };

        static ushort[] mob_slave_reset_ex_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_slave_reset_ex_S_ty = new ushort[] { 208, 2, 2, 116, 208, 2, 2, 148, 21, };

        static ushort[] mob_slave_reset_ex_S_idx = new ushort[] { 0, 4, 8, };

        static ushort[] mob_inst_add_slave_ex_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_inst_add_slave_ex_S_ty = new ushort[] { 208, 2, 2, 116, 208, 2, 2, 148, 21, };

        static ushort[] mob_inst_add_slave_ex_S_idx = new ushort[] { 0, 4, 8, };

        static ushort[] mob_get_cosigns_info_ex_S_dsp = new ushort[] { 0, 4, 8, 12, };

        static ushort[] mob_get_cosigns_info_ex_S_ty = new ushort[] { 232, 12, 12, 12, 91, 692, 21, };

        static ushort[] mob_get_cosigns_info_ex_S_idx = new ushort[] { 0, 5, 6, };

        static ushort[] mob_set_alt_to_master_cont_ex_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, };

        static ushort[] mob_set_alt_to_master_cont_ex_S_ty = new ushort[] { 696, 1, 232, 13, 13, 13, 93, 692, 676, 21, 676, };

        static ushort[] mob_set_alt_to_master_cont_ex_S_idx = new ushort[] { 0, 2, 7, 8, 9, 10, };

        static ushort[] mob_set_alt_to_master_init_ex_S_dsp = new ushort[] { 0, 4, 8, 12, 16, };

        static ushort[] mob_set_alt_to_master_init_ex_S_ty = new ushort[] { 680, 1, 216, 13, 13, 13, 93, 20, 21, };

        static ushort[] mob_set_alt_to_master_init_ex_S_idx = new ushort[] { 0, 2, 7, 8, };

        static ushort[] mob_rejoin_domain_S_dsp = new ushort[] { 0, 4, 8, 12, 16, 20, 24, 28, };

        static ushort[] mob_rejoin_domain_S_ty = new ushort[] { 723, 12, 12, 228, 21, 723, 14, 14, 164, 21, 211, 16, 16, 228, 21, 21, };

        static ushort[] mob_rejoin_domain_S_idx = new ushort[] { 0, 4, 5, 9, 10, 14, 15, };

        /// <summary>
        /// The helper is created once in the constructor from the static structures and functions
        /// tables. Every call in this class goes through it.
        /// </summary>
        private Com.DocuSign.DSA.Rpc.RpcHelper m_Helper;

        /// <summary>
        /// Initializes a backup file.
        ///   An error is returned if a backup is already in progress.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_backup_start

        public int mob_backup_start(CONTEXT context)
        {
            // The try block turns any exception from the remote request into the fixed return
            // value 124, so none of these methods throws to its caller.
            try 
            {
                object[] args = { context };
                // The request number 0 is this call's position in the functions table. Each method
                // passes a number equal to its entry's index there, so reordering that table
                // breaks every call.
                Int32 rc = m_Helper.RpcRequest(0, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_start ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_start Exception occured. " + e.ToString());

                // 124 is the fixed failure code this wrapper returns when an exception occurs.
                return 124;
            }
        }
        // UAPI_Function End { mob_backup_start

        /// <summary>
        /// Transfer a backup file from the DSTA device.
        /// </summary>
        /// <param name="context">I: User needs to send to this function the same context that he received from mob_backup_start.</param>
        /// <param name="buffer">O: Pointer to the buffer where the backup file contents should be copied.
        ///   The size of the buffer should be of DSTA_MAX_BACKUP_BUFFER, specified at mob_common.h file.
        /// </param>
        /// <param name="buffer_len">I/O: Length of our buffer. On return - the amount of data inserted in the buffer.</param>
        /// <param name="status">O:
        ///   STS_OK - Buffer was read from file.
        ///   STS_EOF - The buffer is the last part of the file.
        ///   STS_ERROR - There is no open file.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_backup_cont

        public int mob_backup_cont(CONTEXT context, ref byte[] buffer, ref int buffer_len, ref UInt32 status)
        {
            try 
            {
                // The ref arguments are boxed into args. Their results can only be seen by reading
                // args back after the request.
                object[] args = { context, buffer, buffer_len, status };
                Int32 rc = m_Helper.RpcRequest(1, args); 
                    
                // buffer, buffer_len and status are copied back from args in the same positions
                // they were packed in. Changing the packing order would swap the outputs.
                buffer = (byte[])args[1]; 
                buffer_len = (Int32)args[2]; 
                // status holds the chunk state described in the summary. Callers keep calling this
                // method until it reports the last part of the file or an error.
                status = (UInt32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_backup_cont

        /// <summary>
        /// Starts transferring a backup file to the DSTA device.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="file_len">I: Length of backup file.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_restore_start

        public int mob_restore_start(CONTEXT context, Int32 file_len)
        {
            try 
            {
                // file_len is the total backup length. The following mob_restore_cont calls send
                // the data in chunks.
                object[] args = { context, file_len };
                Int32 rc = m_Helper.RpcRequest(2, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_restore_start ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_restore_start Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_restore_start

        /// <summary>
        /// Transfer a backup file to the the DSTA device.
        /// </summary>
        /// <param name="context">I: User needs to send to this function the same context that he received from mob_backup_start.</param>
        /// <param name="buffer">I: Pointer to the buffer from which the backup should take date. Allocated by user.</param>
        /// <param name="buffer_len">I: Length of our buffer.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_restore_cont

        public int mob_restore_cont(CONTEXT context,
                                   byte[] buffer,
                                   Int32 buffer_len)
        {
            try 
            {
                // buffer_len is sent separately from buffer, so it may be smaller than the array
                // length when only part of the array holds data.
                object[] args = { context, buffer, buffer_len };
                Int32 rc = m_Helper.RpcRequest(3, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_restore_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_restore_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_restore_cont

        /// <summary>
        /// Initializes reading of the system params.
        ///   An error is returned if another get system params operation is in progress.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_sysparam_get_init

        public int mob_sysparam_get_init(CONTEXT context)
        {
            try 
            {
                object[] args = { context };
                Int32 rc = m_Helper.RpcRequest(4, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_sysparam_get_init

        /// <summary>
        /// Transfers a list of systems parameters back to the user.
        /// </summary>
        /// <param name="context">I: Context from mob_sysparam_get_init.</param>
        /// <param name="sysparams_list">O: The allocated array which should contain the system params.</param>
        /// <param name="num_of_sysparams">I/O: The array size on input. On output indicates the amount of system params found and inserted (inside sysparams_list).
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_sysparam_get_cont

        public int mob_sysparam_get_cont(CONTEXT context,
                                         SYS_PARAM_DATA[] sysparams_list,
                                         ref Int32 num_of_sysparams)
        {
            try 
            {
                // sysparams_list is passed by reference to an array the caller allocated, and it
                // is not reassigned afterwards. Only num_of_sysparams is read back.
                object[] args = { context, sysparams_list, num_of_sysparams };
                Int32 rc = m_Helper.RpcRequest(5, args);
                 
                // On input, num_of_sysparams is the capacity of the array. On output, it is the
                // number of entries actually filled.
                num_of_sysparams = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_sysparam_get_cont

        /// <summary>
        /// Writes a list of systems parameters to the system database.
        /// </summary>
        /// <param name="sysparams_data">I. An array of system parameters to be inserted to the system database.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_sysparam_write

        public int mob_sysparam_write(SYS_PARAM_DATA sysparams_data)
        {
            try 
            {
                object[] args = { sysparams_data };
                // Request 6 sends a single SYS_PARAM_DATA, even though the summary describes a
                // list.
                Int32 rc = m_Helper.RpcRequest(6, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_write ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_write Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_sysparam_write

        /// <summary>
        /// Gets the requested system parameter.
        /// </summary>
        /// <param name="sysparam_kind">I: The requested system parameter kind.</param>
        /// <param name="sysparam_data">O. The value of the requested system parameter.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_sysparam_get_by_kind

        public int mob_sysparam_get_by_kind(Int32 sysparam_kind,
                                            SYS_PARAM_DATA sysparam_data)
        {
            try 
            {
                // sysparam_data is not passed by ref. Any result reaches the caller only through
                // the object the caller supplied.
                object[] args = { sysparam_kind, sysparam_data };
                Int32 rc = m_Helper.RpcRequest(7, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_by_kind ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_by_kind Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_sysparam_get_by_kind

        /// <summary>
        /// Initializes reading of the debug log.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="number_of_bytes_to_get">I:
        /// [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_debug_log_get_init

        public int mob_debug_log_get_init(CONTEXT context,
                                          Int32 number_of_bytes_to_get)
        {
            try 
            {
                object[] args = { context, number_of_bytes_to_get };
                Int32 rc = m_Helper.RpcRequest(8, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_debug_log_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_debug_log_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_debug_log_get_init

        /// <summary>
        /// Initializes reading of the log.
        /// </summary>
        /// <param name="context">I: User needs to send to this function the same context that he received from mob_backup_start.</param>
        /// <param name="number_of_bytes_to_get">Length of the buffer that will be used to store the debug data.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_install_log_get_init

        public int mob_install_log_get_init(CONTEXT context,
                                            Int32 number_of_bytes_to_get)
        {
            try 
            {
                object[] args = { context, number_of_bytes_to_get };
                Int32 rc = m_Helper.RpcRequest(9, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_install_log_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_log_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_install_log_get_init

        /// <summary>
        /// Transfers a chunk of the debug log data to the user.
        /// </summary>
        /// <param name="context">I: Context from mob_debug_log_get_init.</param>
        /// <param name="buffer">O: Pointer to the buffer where the info is returned, allocated by user.</param>
        /// <param name="buffer_len">I/O: Length of the buffer. On output the length of the debug log data.</param>
        /// <param name="status">O: 
        ///   STS_OK - Buffer was read from Log.
        ///   STS_EOF - The buffer is the last part of the file.
        ///   STS_ERROR - Error occurred while reading.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_debug_log_get_cont

        public int mob_debug_log_get_cont(CONTEXT context,
                                          ref byte[] buffer,
                                          ref Int32 buffer_len,
                                          ref UInt32 status)
        {
            try 
            {
                object[] args = { context, buffer, buffer_len, status };
                // The debug log, install log and EVT cont calls share the same parameter layout
                // and the same read-back pattern.
                Int32 rc = m_Helper.RpcRequest(10, args);
                 
                buffer = (byte[])args[1]; 
                buffer_len = (Int32)args[2]; 
                status = (UInt32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_debug_log_get_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_debug_log_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_debug_log_get_cont

        /// <summary>
        /// Transfers the Log that was created during the install operation.
        /// </summary>
        /// <param name="context">I: Context from mob_debug_log_get_init.</param>
        /// <param name="buffer">O. Pointer to the buffer where the info is returned, allocated by user.</param>
        /// <param name="buffer_len">I/O. Length of the buffer. On output the length of the debug log data.</param>
        /// <param name="status">0. 
        ///   STS_OK - Buffer was read from Log.
        ///   STS_EOF - The buffer is the last part of the file.
        ///   STS_ERROR - Error occurred while reading.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_install_log_get_cont

        public int mob_install_log_get_cont(CONTEXT context,
                                            ref byte[] buffer,
                                            ref Int32 buffer_len,
                                            ref UInt32 status)
        {
            try 
            {
                object[] args = { context, buffer, buffer_len, status };
                Int32 rc = m_Helper.RpcRequest(11, args);
                 
                buffer = (byte[])args[1]; 
                buffer_len = (Int32)args[2]; 
                status = (UInt32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_install_log_get_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_log_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_install_log_get_cont

        /// <summary>
        /// Restarts the Key store.
        /// </summary>
        /// <param name="key_store_id">I: This feature is deprecated!  Reserved for internal use.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_restart

        public int mob_restart(UInt32 key_store_id)
        {
            try 
            {
                object[] args = { key_store_id };
                Int32 rc = m_Helper.RpcRequest(12, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_restart ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_restart Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_restart

        /// <summary>
        /// Prepares to load a tar file to the DSTA device.
        /// </summary>
        /// <param name="context">I/O: [Currently not in use.]
        /// </param>
        /// <param name="file_len">I: Length of the upgrade tar file.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_load_file_start

        public int mob_load_file_start(CONTEXT context, Int32 file_len)
        {
            try 
            {
                object[] args = { context, file_len };
                Int32 rc = m_Helper.RpcRequest(13, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_start ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_start Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_load_file_start

        /// <summary>
        /// Loads a tar file to the DSTA device.
        /// </summary>
        /// <param name="context">I: User needs to send to this function the same context that he received from mob_load_file_start.</param>
        /// <param name="buffer">I: Pointer to the buffer that contains the info.
        ///   Allocated by user.</param>
        /// <param name="buffer_len">I: Length of the buffer.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_load_file_cont

        public int mob_load_file_cont(CONTEXT context,
                                      byte[] buffer,
                                      Int32 buffer_len)
        {
            try 
            {
                object[] args = { context, buffer, buffer_len };
                Int32 rc = m_Helper.RpcRequest(14, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_load_file_cont

        /// <summary>
        /// Gets the status of the DSTA device regarding loading a tar file.
        /// </summary>
        /// <param name="status">O: Pointer to long integer.
        ///   STS_OK - No error status found.
        ///   STS_ERROR - Error status found.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_install_status

        public int mob_get_install_status(ref Int32 status)
        {
            try 
            {
                // There is no input. The single value is only an output.
                object[] args = { status };
                Int32 rc = m_Helper.RpcRequest(15, args);
                 
                // The cast to Int32 must match the type the helper puts back into args, otherwise
                // an InvalidCastException is thrown and the method returns 124.
                status = (Int32)args[0]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_install_status ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_install_status Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_install_status

        /// <summary>
        /// Gets an admin update sequence number by its row ID.
        /// </summary>
        /// <param name="row_id">I: Row ID of the update sequence number.</param>
        /// <param name="high">O: USN high part.</param>
        /// <param name="low">O: USN low part.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_adm_usn_get_by_row_id

        public int mob_adm_usn_get_by_row_id(Int32 row_id,
                                             ref Int32 high,
                                             ref Int32 low)
        {
            try 
            {
                object[] args = { row_id, high, low };
                Int32 rc = m_Helper.RpcRequest(16, args);
                 
                // high and low are the two halves of one update sequence number, read back from
                // positions 1 and 2.
                high = (Int32)args[1]; 
                low = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_adm_usn_get_by_row_id ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_adm_usn_get_by_row_id Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_adm_usn_get_by_row_id

        /// <summary>
        /// Initializes reading of the log.
        /// </summary>
        /// <param name="context">I/O: [Currently not in use.]
        /// </param>
        /// <param name="log_file_name">I: Name of the log file whose content will be transferred to the user.</param>
        /// <param name="applications">I: The list of applications that will be displayed in the performance log.</param>
        /// <param name="num_of_applications">I: The amount of applications found in the list above.</param>
        /// <param name="log_level">I: The desired log lzel.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_EVT_get_init

        public int mob_EVT_get_init(CONTEXT context,
                                    string log_file_name,
                                    APP_NAME[] applications,
                                    Int32 num_of_applications,
                                    Int32 log_level)
        {
            try 
            {
                // num_of_applications is sent as given and is not checked against the length of
                // applications.
                object[] args = { context, log_file_name, applications, num_of_applications, log_level };
                Int32 rc = m_Helper.RpcRequest(17, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_EVT_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_EVT_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_EVT_get_init

        // UAPI_Function { mob_EVT_get_cont

        public int mob_EVT_get_cont(CONTEXT context,
                                    ref byte[] buffer,
                                    ref Int32 buffer_len,
                                    ref UInt32 end_of_file)
        {
            try 
            {
                object[] args = { context, buffer, buffer_len, end_of_file };
                Int32 rc = m_Helper.RpcRequest(18, args);
                 
                buffer = (byte[])args[1]; 
                buffer_len = (Int32)args[2]; 
                // end_of_file plays the same role as status in the other cont calls, signalling
                // the last chunk.
                end_of_file = (UInt32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_EVT_get_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_EVT_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_EVT_get_cont

        /// <summary>
        /// Sends a special command (task) to the lib module.
        /// </summary>
        /// <param name="task">I: A type of task to invoke.</param>
        /// <param name="task_status">I: Simple 32 bit int.</param>
        /// <param name="task_time">I: 32-bit time (seconds).</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_task

        public int mob_set_task(UInt32 task,
                                UInt32 task_status,
                                Int32 task_time)
        {
            try 
            {
                // task_time is a 32-bit count of seconds.
                object[] args = { task, task_status, task_time };
                Int32 rc = m_Helper.RpcRequest(19, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_set_task ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_task Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_task

        /// <summary>
        /// Initializes reading of the user list.
        /// </summary>
        /// <param name="context">I/O: [Currently not in use.]
        /// </param>
        /// <param name="kind">I: The amount of users that should be displayed (all users/backstore).</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_init

        public int mob_get_users_init(CONTEXT context, UInt32 kind)
        {
            try 
            {
                object[] args = { context, kind };
                Int32 rc = m_Helper.RpcRequest(20, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_init

        /// <summary>
        /// Gets user structures and puts them into an already allocated array.
        /// It is recommended to use the latest build of the function, mob_get_users_cont_3.
        /// </summary>
        /// <param name="context">I: Context from mob_get_users_init.</param>
        /// <param name="user_structs">O: An array of user structures allocated by user.</param>
        /// <param name="num_of_users">I/O: The array size on input. On output indicates the number of users found and inserted in user_structs.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_cont

        public int mob_get_users_cont(CONTEXT context,
                                      USER_STRUCT[] user_structs,
                                      ref Int32 num_of_users)
        {
            try 
            {
                object[] args = { context, user_structs, num_of_users };
                // Request 21 uses the USER_STRUCT layout. Use mob_get_users_cont_2 or
                // mob_get_users_cont_3 for the larger user records.
                Int32 rc = m_Helper.RpcRequest(21, args);
                 
                num_of_users = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_cont

        /// <summary>
        /// Gets a user structure by its GUID and puts it into an already allocated structure.
        /// It is recommended to use the latest build of the function, mob_get_user_by_GUID_3.
        /// </summary>
        /// <param name="GUID">I: The GUID or the user.</param>
        /// <param name="user_struct">O: A user structure allocated by the user.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_user_by_GUID

        public int mob_get_user_by_GUID(string GUID, USER_STRUCT user_struct)
        {
            try 
            {
                object[] args = { GUID, user_struct };
                // user_struct is not ref, so the result reaches the caller only through the object
                // the caller supplied.
                Int32 rc = m_Helper.RpcRequest(22, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_user_by_GUID

        /// <summary>
        /// Gets the task status.
        /// </summary>
        /// <param name="task">I: A type of task to invoke.</param>
        /// <param name="task_status">O: Pointer to the buffer of the requested Task.</param>
        /// <param name="task_time">O: Time in seconds indicating when the task was finished.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_admin_task_status

        public int mob_admin_task_status(UInt32 task,
                                         ref UInt32 task_status,
                                         ref Int32 task_time)
        {
            try 
            {
                object[] args = { task, task_status, task_time };
                Int32 rc = m_Helper.RpcRequest(23, args);
                 
                // The task status and the completion time in seconds are read back from args.
                task_status = (UInt32)args[1]; 
                task_time = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_admin_task_status ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_admin_task_status Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_admin_task_status

        /// <summary>
        /// Adds a slave to the master 'List of slaves'.
        /// </summary>
        /// <param name="slave_name">I: Slave name, up to 64 bytes. MUST end with null character.</param>
        /// <param name="slave_ip_address">I: Slaves IP address, up to 64 bytes. MUST end with null character.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        // UAPI_Function { mob_inst_add_slave

        public int mob_inst_add_slave(string slave_name, string slave_ip_address)
        {
            try 
            {
                // The name and the address are each limited to 64 bytes, as stated in the summary.
                object[] args = { slave_name, slave_ip_address };
                Int32 rc = m_Helper.RpcRequest(24, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_add_slave ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_add_slave Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_inst_add_slave

        /// <summary>
        /// Deletes a slave from the master 'List of slaves'.
        /// </summary>
        /// <param name="slave_name">I: Slave name, up to 64 bytes. MUST end with null character.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_inst_del_slave

        public int mob_inst_del_slave(string slave_name)
        {
            try 
            {
                object[] args = { slave_name };
                Int32 rc = m_Helper.RpcRequest(25, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_del_slave ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_del_slave Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_inst_del_slave

        /// <summary>
        /// Gets the "List of slaves".
        /// </summary>
        /// <param name="num_slaves">O: On input, amount of slaves that slave_list can store on output the amount of slaves retrieved.</param>
        /// <param name="slave_list">O: The function fills it with the "List of slaves".</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_slaves_get

        public int mob_slaves_get(ref Int32 num_slaves,
                                  SLAVE_REC[] slave_list)
        {
            try 
            {
                // num_slaves comes first in args, before the list, which is the reverse of most
                // other calls. It is read back from position 0.
                object[] args = { num_slaves, slave_list };
                Int32 rc = m_Helper.RpcRequest(26, args);
                 
                num_slaves = (Int32)args[0]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_slaves_get ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_slaves_get Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_slaves_get

        /// <summary>
        /// Sets slaves state to "Reset" state.
        /// </summary>
        /// <param name="slave_name">I: Slave name, up to 64 bytes. MUST end with null character.</param>
        /// <param name="slave_ip_address">I: Slaves IP address, up to 64 bytes. MUST end with null character.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_slave_reset

        public int mob_slave_reset(string slave_name, string slave_ip_address)
        {
            try 
            {
                object[] args = { slave_name, slave_ip_address };
                Int32 rc = m_Helper.RpcRequest(27, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_slave_reset ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_slave_reset Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_slave_reset

        /// <summary>
        /// Get slave's certificate request (CRQ).
        /// </summary>
        /// <param name="CRQ_buffer">O: Empty buffer, memory allocation by the user. The function puts the CRQ at this buffer.</param>
        /// <param name="CRQ_buffer_len">I/O: Input - the size of the buffer. Output - the CRQ size in that buffer.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_CRQ_get

        public int mob_CRQ_get(ref char[] CRQ_buffer, ref Int32 CRQ_buffer_len)
        {
            try 
            {
                // CRQ_buffer is passed by ref and reassigned from args, so the caller may get back
                // a different array.
                object[] args = { CRQ_buffer, CRQ_buffer_len };
                Int32 rc = m_Helper.RpcRequest(28, args);
                 
                CRQ_buffer = (char[])args[0]; 
                CRQ_buffer_len = (Int32)args[1]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_CRQ_get ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_CRQ_get Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_CRQ_get

        /// <summary>
        /// Prepare to load the certificate replay (CRP).
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="CRP_buffer">I: Buffer with the CRP data, allocated by user.</param>
        /// <param name="CRP_buffer_len">I: Length of the buffer.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_CRP_load_start

        public int mob_CRP_load_start(
                                CONTEXT context
                               ,byte[] CRP_buffer
                               ,Int32 CRP_buffer_len
                                )
        {
            try 
            {
                object[] args = { context, CRP_buffer, CRP_buffer_len };
                Int32 rc = m_Helper.RpcRequest(29, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_CRP_load_start ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_CRP_load_start Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_CRP_load_start

        /// <summary>
        /// Gets the load status of the certificate replay (CRP).
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="load_status">O: 
        ///   DSTA_CA_LOAD - In the middle of load.
        ///   DSTA_CA_LOAD_ROOT - After loading the Root certificate.
        ///   DSTA_CA_LOAD_END - After finishing to load a Certificate chain.
        ///   DSTA_CA_LOAD_NA - Loading failed.
        ///   </param>
        /// <param name="last_error">
        /// O: Last error code, or MERR_OK if no error occurred. The error codes are documented in 
        /// DocuSign DSM Mobile Web Services Update CRP Command.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_CRP_load_cont

        public int mob_CRP_load_cont(CONTEXT context,
                                     ref Int32 load_status,
                                     ref Int32 last_error)
        {
            try 
            {
                // load_status and last_error are outputs. Callers poll this method until
                // load_status reports the end or a failure.
                object[] args = { context, load_status, last_error };
                Int32 rc = m_Helper.RpcRequest(30, args);
                 
                load_status = (Int32)args[1]; 
                last_error = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_CRP_load_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_CRP_load_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_CRP_load_cont

        // UAPI_Function { mob_root_CA_chain_load

        /// <summary>
        /// Load a Root CA chain.
        /// </summary>
        /// <param name="root_CA_chain_buffer">I: Buffer with the Root CA chain data, allocated by the user.</param>
        /// <param name="root_CA_chain_buffer_len">I: Length of the buffer.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_root_CA_chain_load(byte[] root_CA_chain_buffer,
                                          Int32 root_CA_chain_buffer_len)
        {
            try 
            {
                object[] args = { root_CA_chain_buffer, root_CA_chain_buffer_len };
                Int32 rc = m_Helper.RpcRequest(31, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_root_CA_chain_load ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_root_CA_chain_load Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_root_CA_chain_load

        /// <summary>
        /// Gets user structures and puts them into an already allocated array.
        /// </summary>
        /// <param name="context">I: Context from mob_get_users_init.</param>
        /// <param name="user_structs">O: An array of user structures allocated by user.</param>
        /// <param name="num_of_users">I/O: The array size on input. On output indicates the number of users found and inserted in user_structs.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_cont_2

        public int mob_get_users_cont_2(CONTEXT context,
                                        USER_STRUCT_2[] user_structs,
                                        ref Int32 num_of_users)
        {
            try 
            {
                object[] args = { context, user_structs, num_of_users };
                // Request 32 uses the USER_STRUCT_2 layout, not USER_STRUCT.
                Int32 rc = m_Helper.RpcRequest(32, args);
                 
                num_of_users = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont_2 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_cont_2

        /// <summary>
        /// Gets a user structures by its GUID and puts it into an already allocated structure.
        /// </summary>
        /// <param name="GUID">I: The GUID or the user.</param>
        /// <param name="user_struct">O: A user structure allocated by the user.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_user_by_GUID_2

        public int mob_get_user_by_GUID_2(string GUID, USER_STRUCT_2 user_struct)
        {
            try 
            {
                object[] args = { GUID, user_struct };
                Int32 rc = m_Helper.RpcRequest(33, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID_2 ends. rc=" + rc);
                return rc;

            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_user_by_GUID_2

        /// <summary>
        /// Gets an enrollment status of a user.
        /// </summary>
        /// <param name="user_GUID">I: User GUID whose enrollment status is checked.</param>
        /// <param name="CN">O:
        /// A buffer allocated by the user where the result is saved.
        /// User can put NULL (0) in CN and Email and it will return the length of the CN and Email in CN_len and Email_len.
        /// </param>
        /// <param name="CN_len">O: Byte length of certificate CN saved into the CN buffer.</param>
        /// <param name="Email">O:
        /// A buffer allocated by the user where the result is saved.
        /// User can put 0 in email and it will return the length of the CN and Email in CN_len and Email_len.
        /// </param>
        /// <param name="Email_len">O: Byte length of Email saved into the Email buffer.</param>
        /// <param name="EnrollmentStatus">O: Enrollment status result.</param>
        /// <param name="EnrollmentReason">
        /// O: Rejection or revocation reason received by the Certify service:
        ///   MSC_TASK_ENR_REJECT_REASON_NONE - No reason
        ///   MSC_TASK_ENR_REJECT_REASON_TERM_AGM - Terms of agreement not followed
        ///   MSC_TASK_ENR_REJECT_REASON_INCORRECT_CERT - Incorrect certificate
        ///   MSC_TASK_ENR_REJECT_REASON_OTHER - Other</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_user_enrollment

        public int mob_get_user_enrollment(string user_GUID,
                                           ref UInt16[] CN,
                                           ref Int32 CN_len,
                                           ref UInt16[] Email,
                                           ref Int32 Email_len,
                                           ref Int32 EnrollmentStatus,
                                           ref Int32 EnrollmentReason)
        {
            try 
            {
                // CN and Email can be passed empty to get back only their lengths in CN_len and
                // Email_len.
                object[] args = { user_GUID, CN, CN_len, Email, Email_len, EnrollmentStatus, EnrollmentReason };
                Int32 rc = m_Helper.RpcRequest(34, args);
                 
                // All six outputs are read back from args in packing order. The GUID at position 0
                // is input only.
                CN = (UInt16[])args[1]; 
                CN_len = (Int32)args[2]; 
                Email = (UInt16[])args[3]; 
                Email_len = (Int32)args[4]; 
                EnrollmentStatus = (Int32)args[5]; 
                EnrollmentReason = (Int32)args[6]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_enrollment ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_enrollment Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_user_enrollment

        /// <summary>
        /// Initializes the reading of key objects (Keys Enumeration).
        /// </summary>
        /// <param name="user_GUID">I: The GUID of the user.</param>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_enum_keys_init

        public int mob_enum_keys_init(string user_GUID, CONTEXT context)
        {
            try 
            {
                // user_GUID comes before context here, which is the reverse of the other init
                // calls.
                object[] args = { user_GUID, context };
                Int32 rc = m_Helper.RpcRequest(35, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_enum_keys_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_enum_keys_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_enum_keys_init

        /// <summary>
        /// Gets the next key object (Keys Enumeration).
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="key_id">O:
        /// A buffer allocated by the user in size of KEY_ID_SIZE (33 chars / 66 bytes) 
        /// where the key's identity will return.
        /// </param>
        /// <param name="key_id_len">O: Byte length of the filled data in the key_id buffer.</param>
        /// <param name="status">O:
        ///   STS_OK - Found keys object.
        ///   STS_ERROR - No keys object was found.
        /// </param>
        /// <param name="PIN_counter">O: Amount of PIN errors written on key object.</param>
        /// <param name="PUK_counter">O: Amount of PUK errors written on key object.</param>
        /// <param name="SSCD_serial_num">
        /// O: A buffer for the SSCD's serial number in hex format.  Must be allocated with SSCD_SERIAL_NUM_MAX_LEN (17) UTF-8 characters.
        /// User can put NULL (0) in SSCD_serial_num and it will return the length of the SSCD_serial_num and store_id.
        /// </param>
        /// <param name="store_id">O: The store ID.</param>
        /// <param name="file_id">O: The file ID.</param>
        /// <param name="CreationTime">O: Represent the time stamp of Key's creation.</param>
        /// <param name="Orign">O: Represent the origin of the Key:
        ///   MOB_KEY_ORIGIN_GENERATED (0) - Key generated by the system.
        ///   MOB_KEY_ORIGIN_IMPORTED (1) - Key was imported by the user.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_enum_keys_cont

        public int mob_enum_keys_cont(CONTEXT context,
                                      ref string key_id,
                                      ref Int32 key_id_len,
                                      ref Int32 status,
                                      ref Int32 PIN_counter,
                                      ref Int32 PUK_counter,
                                      ref string SSCD_serial_num,
                                      ref UInt32 store_id,
                                      ref UInt32 file_id,
                                      ref Int32 CreationTime,
                                      ref UInt32 Orign)
        {
            try 
            {
                // Eleven values are packed here. The context at position 0 is input only, and
                // positions 1 to 10 are read back.
                object[] args = { context, key_id, key_id_len, status, PIN_counter, PUK_counter, SSCD_serial_num, store_id, file_id, CreationTime, Orign };
                Int32 rc = m_Helper.RpcRequest(36, args);

                // The string results key_id and SSCD_serial_num replace the caller's strings.
                // Their byte lengths are in key_id_len and in the length outputs.
                key_id = (string)args[1]; 
                key_id_len = (Int32)args[2]; 
                status = (Int32)args[3]; 
                PIN_counter = (Int32)args[4]; 
                PUK_counter = (Int32)args[5]; 
                SSCD_serial_num = (string)args[6]; 
                store_id = (UInt32)args[7]; 
                file_id = (UInt32)args[8]; 
                CreationTime = (Int32)args[9];
                Orign = (UInt32)args[10]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_enum_keys_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_enum_keys_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_enum_keys_cont

        // UAPI_Function { mob_object_find_cont_admin

        /// <summary>
        /// Enumerate objects in the system.
        /// </summary>
        /// <param name="context">I: User needs to send to this function the same context that he received from mob_object_find_init_admin.</param>
        /// <param name="user_GUID">I: User GUID.</param>
        /// <param name="objects_list">I/O: A preallocated array representing the objects. The amount of array members should be the same as the amount of objects on the device.</param>
        /// <param name="num_of_objects">I/O: On input length of objects_list. On output amount of objects written to objects_list.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_object_find_cont_admin(CONTEXT context,
                                              string user_GUID,
                                              OBJECT_DB_STRUCT[] objects_list,
                                              ref Int32 num_of_objects)
        {
            try 
            {
                object[] args = { context, user_GUID, objects_list, num_of_objects };
                Int32 rc = m_Helper.RpcRequest(37, args);
                 
                // Only the count is read back. The objects list is filled in the caller's array.
                num_of_objects = (Int32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_object_find_cont_admin ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_object_find_cont_admin Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_object_find_cont_admin

        /// <summary>
        /// Determine if there is a device supporting the SSCD standard in the system.
        /// </summary>
        /// <param name="supported">O: Is the device supporting the SSCD standard.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_is_sscd_supported

        public int mob_is_sscd_supported(ref Int32 supported)
        {
            try 
            {
                object[] args = { supported };
                Int32 rc = m_Helper.RpcRequest(38, args);
                 
                supported = (Int32)args[0];
                StdLog.SL.Write(LogEventType.Dump, "mob_is_sscd_supported ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_is_sscd_supported Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_is_sscd_supported

        /// <summary>
        /// Filters are reset, if they are not set in some call.
        /// Initializes reading of the user list (with filtering).
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="name">I:
        /// Filter by user name:
        ///   a name with * in the end: would return users where user's name starts with the name 
        ///     (meaning it would returns users 'name', '@mail.com' and 'namezzz').
        ///   a name: would return only users with an exact match to the name (meaning it would returns user 'name' and '@mali.com').
        ///   I.e. mob_get_users_init_ex(context, (ushort*)_(L"name@mail.com"), 23, NULL, 0, NULL, 0, 0, 0, -1, -1) 
        ///     will return all users that their names start with 'name@mail.com'.
        ///   I.e. mob_get_users_init_ex(context, (ushort*)_(L"name@mail.com"), 13, NULL, 0, NULL, 0, 0, 0, -1, -1) 
        ///     will return only users that their names are exactly 'name@mail.com'.
        /// </param>
        /// <param name="name_len">I: </param>
        /// <param name="CN">I: Filter by CN, same as above.</param>
        /// <param name="CN_len">I: </param>
        /// <param name="mail">I: Filter by mail, same as above.</param>
        /// <param name="mail_len">I: </param>
        /// <param name="update_time">I:
        /// Filter users by time:
        ///   0 - All users, no filtering by time.
        ///   (1 - MOB_ADMIN_MINUTE_IN_SECONDS) - Last minute modified users.
        ///   (1 - MOB_ADMIN_HOUR_IN_SECONDS) - Last hour modified users.
        ///   (1 - MOB_ADMIN_DAY_IN_SECONDS) - Last day modified users.
        ///   (1 - MOB_ADMIN_WEEK_IN_SECONDS) - Last week modified users.
        ///   (1 - MOB_ADMIN_MONTH_IN_SECONDS) - Last month modified users.
        ///   (1 - MOB_ADMIN_YEAR_IN_SECONDS) - Last year modified users.
        /// </param>
        /// <param name="kind">I: The amount of users that should be displayed (all users/backstore).</param>
        /// <param name="EnrollmentStatus">I: Filter by enrollment status (opt values: MOB_MASTER and/or MOB_SLAVE).</param>
        /// <param name="rights_mask">I: Filter by rights mask (opt values: MOB_USER_IS_ADMIN, MOB_USER_IS_USER and/or MOB_USER_IS_O_ADMIN).</param>
        /// <param name="order_descending">I: 
        ///   -1 will return the users in ascending order according to their names.
        ///   1 will return the users in descending order according to their names.
        ///   "name of user" + x will return all users from "name of user" and above. 
        ///     x=0 means current user, x=–1 means current user and all the users before that user, and x=1 means the next user and above.
        ///   "name of user" – x will return all users without "name of user" and above. 
        ///     x=0 means all user including the current user, x=1 means all users excluding the current user, and x=2 means all users excluding the next user.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_init_ex

        public int mob_get_users_init_ex(CONTEXT context,
                                         UInt16[] name,
                                         Int32 name_len,
                                         UInt16[] CN,
                                         Int32 CN_len,
                                         UInt16[] mail,
                                         Int32 mail_len,
                                         UInt32 update_time,
                                         UInt32 kind,
                                         Int32 EnrollmentStatus,
                                         Int32 rights_mask,
                                         Int32 order_descending)
        {
            try 
            {
                // Each filter string is sent together with an explicit length. As in the summary
                // examples, the same text with a different length changes the match between prefix
                // and exact.
                object[] args = { context, name, name_len, CN, CN_len, mail, mail_len, update_time, kind, EnrollmentStatus, rights_mask, order_descending };
                Int32 rc = m_Helper.RpcRequest(39, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_init_ex

        // UAPI_Function { mob_CA_files_clear

        /// <summary>
        /// Clears the CA files: MOB_ROOT_CA_BUF_FILE_0, MOB_CA_BUF_FILE_0, MOB_CA_BUF_FILE_1, 
        /// MOB_CERT_PARAMS_BUF_FILE_0 and MOB_CERT_PARAMS_BUF_FILE_1
        /// </summary>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_CA_files_clear()
        {
            try 
            {
                // An empty args array matches the empty parameter layout of request 40.
                object[] args = new object[] { };
                Int32 rc = m_Helper.RpcRequest(40, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_CA_files_clear ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_CA_files_clear Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_CA_files_clear

        /// <summary>
        /// Transfers a list of systems parameters back to the user.
        /// </summary>
        /// <param name="context">I: Context from mob_sysparam_get_init.</param>
        /// <param name="sysparams_list">O: The allocated array which should contain the system params.</param>
        /// <param name="num_of_sysparams">I/O: The array size on input. On output indicates the amount of system params found and inserted (inside sysparams_list).
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_sysparam_get_cont_2

        public int mob_sysparam_get_cont_2(CONTEXT context,
                                           SYS_PARAM_DATA_2[] sysparams_list,
                                           ref Int32 num_of_sysparams)
        {
            try 
            {
                object[] args = { context, sysparams_list, num_of_sysparams };
                // Request 41 uses the SYS_PARAM_DATA_2 layout, which is 972 bytes per entry
                // instead of 940.
                Int32 rc = m_Helper.RpcRequest(41, args);
                 
                num_of_sysparams = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_cont_2 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_sysparam_get_cont_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_sysparam_get_cont_2

        // UAPI_Function { mob_user_sync

        /// <summary>
        /// Executes a user sync.
        /// </summary>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_user_sync(string user_GUID)
        {
            try 
            {
                object[] args = { user_GUID };

                Int32 rc = m_Helper.RpcRequest(42, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_user_sync ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_sync Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_user_sync

        /// <summary>
        /// Gets user structures and puts them into an already allocated array.
        /// </summary>
        /// <param name="context">I: Context from mob_get_users_init.</param>
        /// <param name="user_structs">O: An array of user structures allocated by user.</param>
        /// <param name="num_of_users">I/O: The array size on input. On output indicates the number of users found and inserted in user_structs.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_cont_3

        public int mob_get_users_cont_3(CONTEXT context,
                                        USER_STRUCT_2[] user_structs,
                                        USER_STRUCT_3[] user_structs_ex1,
                                        ref Int32 num_of_users)
        {
            try 
            {
                // Both arrays receive the same users in parallel, and num_of_users applies to
                // both.
                object[] args = { context, user_structs, user_structs_ex1, num_of_users };
                Int32 rc = m_Helper.RpcRequest(43, args);
                 
                num_of_users = (Int32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont_3 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_cont_3 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_cont_3

        /// <summary>
        /// Gets a user structures by its GUID and puts it into an already allocated structure.
        /// </summary>
        /// <param name="GUID">I: The GUID or the user.</param>
        /// <param name="user_struct">O: A user structure allocated by the user.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_user_by_GUID_3

        public int mob_get_user_by_GUID_3(string GUID,
                                          USER_STRUCT_2 user_struct,
                                          USER_STRUCT_3 user_structs_ex1)
        {
            try 
            {
                // Both structures are supplied by the caller and are not passed by ref.
                object[] args = { GUID, user_struct, user_structs_ex1 };
                Int32 rc = m_Helper.RpcRequest(44, args);
                 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID_3 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_user_by_GUID_3 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_user_by_GUID_3

        /// <summary>
        /// Reset the user's username counter.  Message context is sent by the UAPI_Send_Cmd mechanism.
        /// </summary>
        /// <param name="user_GUID">I: Account GUID received from the Certify service by using the Web Services 
        /// UAPI_Send_Msg mechanism, using the Get Account Detail request.</param>
        /// <param name="counter_to_reset"></param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_reset_user_counter_by_GUID

        public int mob_reset_user_counter_by_GUID(string user_GUID,
                                                  Int32 counter_to_reset)
        {
            try 
            {
                object[] args = { user_GUID, counter_to_reset };
                Int32 rc = m_Helper.RpcRequest(45, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_reset_user_counter_by_GUID ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_reset_user_counter_by_GUID Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_reset_user_counter_by_GUID

        /// <summary>
        /// Resets the username counter. Message context is sent by the UAPI_Send_Cmd mechanism.
        /// </summary>
        /// <param name="counter_to_reset">
        /// I: Currently not supported. Counter to reset.
        /// MOB_COUNTER_RESET_GLOB - Desktop Station username counter Reset.
        /// MOB_COUNTER_RESET_1 - Counter1 - Reset.
        /// MOB_COUNTER_RESET_2 - Counter2 Reset.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_reset_system_counter

        public int mob_reset_system_counter(Int32 counter_to_reset)
        {
            try 
            {
                object[] args = { counter_to_reset };
                Int32 rc = m_Helper.RpcRequest(46, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_reset_system_counter ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_reset_system_counter Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_reset_system_counter

        /// <summary>
        /// Retrieves system counters.
        /// </summary>
        /// <param name="glob_counter">O: Desktop Station username counter.</param>
        /// <param name="counter_1">O: Counter 1.</param>
        /// <param name="counter_2">0: Counter 2.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_system_counters

        public int mob_get_system_counters(ref Int32 glob_counter,
                                           ref Int32 counter_1,
                                           ref Int32 counter_2)
        {
            try 
            {
                // The three counters are outputs only. Their initial values are sent but have no
                // documented meaning.
                object[] args = { glob_counter, counter_1, counter_2 };
                Int32 rc = m_Helper.RpcRequest(47, args);
                 
                glob_counter = (Int32)args[0]; 
                counter_1 = (Int32)args[1]; 
                counter_2 = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_system_counters ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_system_counters Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_system_counters

        /// <summary>
        /// Gets the key status.
        /// </summary>
        /// <param name="user_GUID">I: The GUID of the user.</param>
        /// <param name="store_id">I: The Key Store ID.</param>
        /// <param name="file_id">I: The key's file ID.</param>
        /// <param name="status">O: Key status:
        ///   MSC_KEY_STS_NULL = 0  - Unknown status.
        ///   MSC_KEY_STS_NO_PIN  - Key exist, PIN is incorrect, PUK is not applicable.
        ///   MSC_KEY_STS_WITH_PIN - Key exist, PIN is correct, PUK is not applicable.
        ///   MSC_KEY_STS_NO_PIN_WITH_PUK - Key exist, PIN is incorrect, PUK is applicable.
        ///   MSC_KEY_STS_WITH_PIN_WITH_PUK - Key exist, PIN is correct, PUK is applicable.
        ///   MSC_KEY_STS_BLOCKED_WITH_PIN - Key blocked, PIN is incorrect, PUK is not applicable.
        ///   MSC_KEY_STS_BLOCKED_WITH_PUK - Key blocked, PIN is correct, PUK is applicable.
        ///   MSC_KEY_STS_UNIBLOCKED_WITH_PUK - Key blocked, PIN is correct, PUK is applicable.</param>
        /// <param name="PIN_counter">O: Amount of PIN errors written on key object.</param>
        /// <param name="PUK_counter">O: Amount of PUK errors written on key object.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_key_status

        public int mob_get_key_status(string user_GUID,
                                      UInt32 store_id,
                                      UInt32 file_id,
                                      ref Int32 status,
                                      ref Int32 PIN_counter,
                                      ref Int32 PUK_counter)
        {
            try 
            {
                // store_id and file_id identify the key, as returned by mob_enum_keys_cont.
                object[] args = { user_GUID, store_id, file_id, status, PIN_counter, PUK_counter };
                Int32 rc = m_Helper.RpcRequest(48, args);
                 
                status = (Int32)args[3]; 
                PIN_counter = (Int32)args[4]; 
                PUK_counter = (Int32)args[5]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_key_status ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_key_status Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_key_status

        /// <summary>
        /// Initializes reading of the console parameters list.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_console_info_get_init

        public int mob_console_info_get_init(CONTEXT context)
        {
            try 
            {
                object[] args = { context };
                Int32 rc = m_Helper.RpcRequest(49, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_console_info_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_console_info_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_console_info_get_init

        /// <summary>
        /// Transfers a list of console params back to the user.
        /// </summary>
        /// <param name="context">I: Context from mob_console_info_get_init.</param>
        /// <param name="consol_params_list">O: The allocated array which should contain the console params.</param>
        /// <param name="num_of_consol_params">I/O: The array size on input. On output indicates the amount of consol 
        /// params found and inserted (inside consol_params_list).
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_console_info_get_cont

        public int mob_console_info_get_cont(CONTEXT context,                       
                                             CONSOLE_INFO_PARAM_DATA[] consol_params_list,
                                             ref Int32 num_of_consol_params)
        {
            try 
            {
                object[] args = { context, consol_params_list, num_of_consol_params };
                Int32 rc = m_Helper.RpcRequest(50, args);
                 
                num_of_consol_params = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_console_info_get_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_console_info_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_console_info_get_cont

        /// <summary>
        /// Loads the SSL certificates.
        /// </summary>
        /// <param name="buffer">I: A buffer with the PFS certificate. Allocated by user.</param>
        /// <param name="buffer_len">I: Length of the buffer.</param>
        /// <param name="password">I: The password of the PFS.</param>
        /// <param name="password_len">I: The length of the password.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_load_SSL_cert

        public int mob_load_SSL_cert(byte[] buffer,
                                     Int32 buffer_len,
                                     byte[] password,
                                     Int32 password_len)
        {
            try 
            {
                // The password is sent as raw bytes with an explicit length. It is not logged
                // here, because only the result code and exceptions are written.
                object[] args = { buffer, buffer_len, password, password_len };
                Int32 rc = m_Helper.RpcRequest(51, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_load_SSL_cert ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_load_SSL_cert Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_load_SSL_cert

        /// <summary>
        /// Prepares to load parameters for a DocuSign tenant, including the PFX file provided by the account's DocuSign CA.
        /// The PFX and related account information are downloaded to the appliance and used to replace the current default certificate.
        /// This function starts the process of loading the parameters to the appliance and specifying the site certificate.
        /// </summary>
        /// <param name="context">I:
        /// [Currently not in use.]
        /// </param>
        /// <param name="pfx_buf">I: A buffer with the PFX/PKCS12 encoded certificate along with the CA certs in the chain.</param>
        /// <param name="pfx_buf_len">I: Length of the buffer.</param>
        /// <param name="pfx_password">I: The password of the PFX.</param>
        /// <param name="pfx_password_len">I: The length of the password.</param>
        /// <param name="ca_account_name">I:
        ///   A unique, human readable, unambiguous name for the tenant. 
        ///   Must end with a null byte. 
        ///   Each character is 1 or 2 bytes long.
        ///   Maximum length, including the null character is 128 bytes.
        ///   For further information, see the Create Account request.
        /// </param>
        /// <param name="ca_account_name_len">I:
        /// Length of the buffer.
        /// A valid uint16 string/array.
        /// Must end with a character.
        /// The actual length is ca_account_name_len-1.
        /// </param>
        /// <param name="ca_account_owner_email">I:
        ///   Email address of the account owner. 
        ///   Must end with a null byte. 
        ///   Each character is 1 or 2 bytes long.
        ///   Maximum is 132 bytes, including the null character.
        /// </param>
        /// <param name="ca_account_owner_email_len">I:
        /// Length of the buffer.
        /// A valid uint16 string/array.
        /// Must end with a character.
        /// The actual length is ca_account_name_len-1.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_CA_params_start

        public int mob_set_CA_params_start(CONTEXT context,
                                           byte[] pfx_buf,
                                           Int32 pfx_buf_len,
                                           byte[] pfx_password,
                                           Int32 pfx_password_len,
                                           UInt16[] ca_account_name,
                                           Int32 ca_account_name_len,
                                           UInt16[] ca_account_owner_email,
                                           Int32 ca_account_owner_email_len)
        {
            try 
            {
                // Each buffer is followed by its length in args, and the device uses these lengths
                // rather than the array sizes.
                object[] args = { context, pfx_buf, pfx_buf_len, pfx_password, pfx_password_len, ca_account_name, ca_account_name_len, ca_account_owner_email, ca_account_owner_email_len };
                Int32 rc = m_Helper.RpcRequest(52, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_set_CA_params_start ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_CA_params_start Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_CA_params_start

        /// <summary>
        /// Gets the CA parameters.
        /// </summary>
        /// <param name="ca_account_name">I:
        ///   A uint16 name parameter of the CA account.
        ///   If name_len is zero, the name attribute is not set on the CA client cert chain.
        ///   I.e., on exit, a zero value is placed at the address pointed by name_len and no given information is placed at the name pointer.
        /// </param>
        /// <param name="ca_account_name_len">I:
        /// Length of the buffer.
        /// A valid uint16 string/array.
        /// Must end with a character.
        /// The actual length is ca_account_name_len-1.
        /// </param>
        /// <param name="ca_account_owner_email">
        ///   O:
        ///     A uint16 email parameter of the CA account;
        ///     E-mail address of the account's owner.
        /// </param>
        /// <param name="ca_account_owner_email_len">I:
        /// Length of the buffer.
        /// On output, the number of valid characters, not including the last 0 character of the string.
        /// Must end with a character.
        /// The actual length is ca_account_owner_name_len-1.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_CA_params

        public int mob_get_CA_params(
                                      ref UInt16[] ca_account_name
                                    , ref Int32 ca_account_name_len
                                    , ref UInt16[] ca_account_owner_email
                                    , ref Int32 ca_account_owner_email_len
                                     )
        {
            try 
            {
                // All four values are passed by ref and read back. Both name arrays may be
                // replaced by the helper.
                object[] args = { ca_account_name, ca_account_name_len, ca_account_owner_email, ca_account_owner_email_len };
                Int32 rc = m_Helper.RpcRequest(53, args);
                 
                ca_account_name = (UInt16[])args[0]; 
                ca_account_name_len = (Int32)args[1]; 
                ca_account_owner_email = (UInt16[])args[2]; 
                ca_account_owner_email_len = (Int32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_params ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_params Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_CA_params

        /// <summary>
        /// Removes replication.
        /// </summary>
        /// <param name="flags">I:
        /// Currently not in use.  
        /// Should be set to 0x00000000.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_remove_replication

        public int mob_remove_replication(UInt32 flags)
        {
            try 
            {
                // The summary says flags should be 0.
                object[] args = { flags };
                Int32 rc = m_Helper.RpcRequest(54, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_remove_replication ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_remove_replication Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_remove_replication

        /// <summary>
        /// Changes master appliance to a DSTA cluster.
        /// </summary>
        /// <param name="context">I:
        /// [Currently not in use.]
        /// </param>
        /// <param name="cosigns_info_structs">I: An array for the new DSTA cluster member list.</param>
        /// <param name="cosigns_len">I: The array size.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_alt_to_master_init

        public int mob_set_alt_to_master_init(
                        CONTEXT context
                        , COSIGN_BASIC_INFO_STRUCT[] cosigns_info_structs
                        , Int32 cosigns_len)
        {
            try 
            {
                // cosigns_len is the number of entries to use from cosigns_info_structs.
                object[] args = { context, cosigns_info_structs, cosigns_len };
                Int32 rc = m_Helper.RpcRequest(55, args);
                     
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_alt_to_master_init

        /// <summary>
        /// Changes master appliance to a DSTA cluster.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="cosigns_info_structs">I: An array for the new DSTA cluster member list.</param>
        /// <param name="cosigns_len">I/O: The array size.</param>
        /// <param name="operation_ended">O:
        ///   MSC_SYS_REPL_NEW_CO_SIGN_DONE - The Master machine is done with this process; the Cluster machines should begin rebooting, 
        ///     and will NOT respond while rebooting.
        ///   MSC_SYS_REPL_NEW_CO_SIGN_NOT_DONE - There are additional cluster machines in the array; get the next element and continue the process.
        /// </param>
        /// <param name="operation_rc">O:
        /// If operation_ended is MSC_SYS_REPL_NEW_CO_SIGN_DONE – this parameter indicates if the replication process ended successfully or not:
        ///   RPC_OK – Replication has succeeded.
        ///   RPC_ERROR – Replication has failed.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_alt_to_master_cont

        public int mob_set_alt_to_master_cont(CONTEXT context,
                                              COSIGN_BASIC_INFO_STRUCT[] cosigns_info_structs,
                                              ref Int32 cosigns_len,
                                              ref Int32 operation_ended,
                                              ref Int32 operation_rc)
        {
            try 
            {
                object[] args = { context, cosigns_info_structs, cosigns_len, operation_ended, operation_rc };
                Int32 rc = m_Helper.RpcRequest(56, args);
                 
                // operation_rc is meaningful only when operation_ended reports that the process is
                // done.
                cosigns_len = (Int32)args[2]; 
                operation_ended = (Int32)args[3]; 
                operation_rc = (Int32)args[4]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_alt_to_master_cont

        // UAPI_Function { mob_get_cosigns_info

        /// <summary>
        /// Gets the DSTA cluster machines list
        /// </summary>
        /// <param name="cosigns_info_structs">
        /// O: An array where the function fill the DSTA cluster machines list
        /// </param>
        /// <param name="cosigns_len">
        /// I/O. The array size. Output is the number of elements copied.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_get_cosigns_info(COSIGN_INFO_STRUCT[] cosigns_info_structs, ref Int32 cosigns_len)
        {
            try 
            {
                // cosigns_len is the capacity on input and the number copied on output.
                object[] args = { cosigns_info_structs, cosigns_len };
                Int32 rc = m_Helper.RpcRequest(57, args);
                
                cosigns_len = (Int32)args[1]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_cosigns_info ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_cosigns_info Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_cosigns_info

        /// <summary>
        /// Gets the load status of the parameters to specifyi the site certificate.
        /// </summary>
        /// <param name="context">I:
        /// [Currently not in use.]
        /// </param>
        /// <param name="load_status">O: 
        ///   DSTA_CA_LOAD - In the middle of load.
        ///   DSTA_CA_LOAD_END - After finishing to load all the certificate parameters: passphrase and CA certificates.
        ///   DSTA_CA_LOAD_NA - Loading failed.</param>
        /// <param name="last_error">O: Last error code, or MERR_OK if no error occurred.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_CA_params_cont

        public int mob_set_CA_params_cont(CONTEXT context,
                                          ref Int32 load_status,
                                          ref Int32 last_error)
        {
            try 
            {
                object[] args = { context, load_status, last_error };
                // Polling works the same way as in mob_CRP_load_cont.
                Int32 rc = m_Helper.RpcRequest(58, args);
                 
                load_status = (Int32)args[1]; 
                last_error = (Int32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_set_CA_params_cont ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_CA_params_cont Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_CA_params_cont

        /// <summary>
        /// Sends a special command (task) to the server.
        /// </summary>
        /// <param name="task">I: A type of task to invoke:
        /// MSC_TASK_CONFIG_EXT_HSM - External HSM task.</param>
        /// <param name="task_status">I: Simple 32 bit int.</param>
        /// <param name="task_time">I: 32-bit time (seconds).</param>
        /// <param name="task_int_val">I: If task == MSC_TASK_CONFIG_EXT_HSM set to MSC_EXT_HSM_OFF or MSC_EXT_HSM_ON.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_task_2

        public int mob_set_task_2(UInt32 task,
                                  UInt32 task_status,
                                  Int32 task_time,
                                  Int32 task_int_val)
        {
            try 
            {
                // task_int_val carries the extra value for tasks that need it, as described in the
                // summary.
                object[] args = { task, task_status, task_time, task_int_val };
                Int32 rc = m_Helper.RpcRequest(59, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_set_task_2 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_task_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_task_2

        /// <summary>
        /// Gets the task status.
        /// Sends a command to the lib module.
        /// </summary>
        /// <param name="task">I: A type of task to invoke:
        /// MSC_TASK_CONFIG_EXT_HSM - External HSM task.</param>
        /// <param name="task_status">O: Pointer to the buffer of the requested Task.</param>
        /// <param name="task_time">O: Time in seconds indicating when the task was finished.</param>
        /// <param name="task_int_val">O: Pointer to the buffer of the task's int value."</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_admin_task_status_2

        public int mob_admin_task_status_2(
                        UInt32 task
                       ,ref UInt32 task_status
                       ,ref Int32 task_time
                       ,ref Int32 task_int_val)
        {
            try 
            {
                // Three outputs are read back. The task at position 0 is input only.
                object[] args = { task, task_status, task_time, task_int_val };
                Int32 rc = m_Helper.RpcRequest(60, args);
                 
                task_status = (UInt32)args[1]; 
                task_time = (Int32)args[2]; 
                task_int_val = (Int32)args[3]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_admin_task_status_2 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_admin_task_status_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_admin_task_status_2

        /// <summary>
        /// Initializes reading of a file to the user.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="number_of_bytes_to_get">I: [Currently not in use.]</param>
        /// <param name="flags">
        /// I: 
        /// DLM_UPLOAD_INFO_STRUCT - status of upload of status file.
        /// DLM_UPLOAD_STATUS_STRUCT - status of upload of other log files.  DLM_UPLOAD_STATUS_STRUCT defined below.
        /// </param>
        /// <param name="kind">
        /// I:
        /// mob_file_get_init
        /// A fourth parameter is created for the function mob_file_get_init, which represents the type of file that 
        /// the calling program wants to retrieve. This parameter supports the following values:
        /// MOB_GET_LOG_FILE – this is the core module's log ID. It represents the device's application log file.
        /// MOB_GET_PERF_FILE - this is the core module's performance file ID. It represents the device's performance log file.
        /// MOB_GET_STATUS_LOG_FILE - this is the get status log file ID. It represents the get status log file. this file is created 
        /// during an error occurred while retrieving the DLM status file.
        /// MOB_GET_BACKUP_LOG_FILE - this is the backup log file ID. It represents the backup log file. this file is created during 
        /// an error occurred while retrieving the DLM backup file.
        /// MOB_GET_RESTORE_LOG_FILE - this is the restore log file ID. It represents the restore log file. this file is created during 
        /// an error occurred while retrieving the DLM restore file.
        /// MOB_GET_LOAD_LOG_FILE - this is the load log file ID. It represents the load log file. this file is created during 
        /// an error occurred while retrieving the DLM load file.
        /// </param>
        /// <param name="reserved">I: Reserved for future use.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_file_get_init

        public int mob_file_get_init(CONTEXT context,
                                     Int32 number_of_bytes_to_get,
                                     UInt32 flags,
                                     Int32 kind,
                                     string reserved)
        {
            try 
            {
                // reserved is sent as given.
                object[] args = { context, number_of_bytes_to_get, flags, kind, reserved };
                Int32 rc = m_Helper.RpcRequest(61, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_file_get_init ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_file_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_file_get_init

        /// <summary>
        /// Collects performance data.
        /// </summary>
        /// <param name="data_to_collect"></param>
        /// <param name="performance_data">O:
        /// Ignored if data_to_collect == MOB_GET_REPLICATION.
        /// else:
        ///   if data_to_collect == MOB_PERF_GET_COUNTERS_AND_EXTERNAL_DATA
        ///   the pointer needs to contain an allocated MOB_PERF_STRUCT structure
        ///   else, the pointer needs to be an allocated buffer of SEREE_PERFORMANCE_RESERVED_B_LEN, which is defined in /Inc/Public/lcpath.h.
        /// </param>
        /// <param name="performance_data_len">O:
        /// Ignored if data_to_collect == MOB_GET_REPLICATION.
        /// Else - On output contains the number of bytes filled in performance_data.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_perf_log_collect

        public int mob_perf_log_collect(
                                UInt32 data_to_collect
                               ,ref char[] performance_data
                               ,ref UInt32 performance_data_len)
        {
            try 
            {
                // performance_data is a char array here, even though the summary describes a
                // structure or a byte buffer.
                object[] args = { data_to_collect, performance_data, performance_data_len };
                Int32 rc = m_Helper.RpcRequest(62, args);
                 
                performance_data = (char[])args[1]; 
                performance_data_len = (UInt32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_perf_log_collect ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_perf_log_collect Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_perf_log_collect

        /// <summary>
        /// Loads a tar file to the DSTA device.
        /// </summary>
        /// <param name="context">I: The same context that was received from mob_load_file_start.</param>
        /// <param name="buffer">I: Pointer to the buffer that contains the info. Allocated by user.</param>
        /// <param name="buffer_len">I: Length of the buffer.</param>
        /// <param name="dlm_upload_info">I: an upload information structure.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        // UAPI_Wrapper_File_Apis {
       
        // UAPI_Function { mob_load_file_cont_ex

        public int mob_load_file_cont_ex(CONTEXT context,
                                         byte[] buffer,
                                         Int32 buffer_len,
                                         DLM_UPLOAD_INFO_STRUCT dlm_upload_info)
        {
            try 
            {
                // dlm_upload_info travels with each chunk, unlike in mob_load_file_cont.
                object[] args = { context, buffer, buffer_len, dlm_upload_info };
                Int32 rc = m_Helper.RpcRequest(63, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_cont_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_cont_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_load_file_cont_ex

        /// <summary>
        /// Sends a command to the lib module to check the DLM file loading status.
        /// </summary>
        /// <param name="status_file_name">I: The status file name..</param>
        /// <param name="dlm_upload_status">O: a pointer to res.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_load_file_get_status

        public int mob_load_file_get_status(string status_file_name,
                                            DLM_UPLOAD_STATUS_STRUCT dlm_upload_status)
        {
            try 
            {
                // dlm_upload_status is not ref, so the result reaches the caller only through the
                // object the caller supplied.
                object[] args = { status_file_name, dlm_upload_status };
                Int32 rc = m_Helper.RpcRequest(64, args);
                
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_get_status ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_load_file_get_status Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_load_file_get_status

        /// <summary>
        /// Sends a command to the lib module to get the application names.
        /// </summary>
        /// <param name="applications_names">O:
        /// Application_NamesAccepts a pointer to an allocated APPLICATION_STRUCT array.
        /// This  function fills the array with the applications' names.
        /// This  array represent all the application that the performance log 
        /// can display.
        /// </param>
        /// <param name="applications_len">I: the array size..</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_perf_log_get_processes_names

        public int mob_perf_log_get_processes_names(
                                    APPLICATION_STRUCT[] applications_names
                                   ,ref Int32 applications_len)
        {
            try 
            {
                // applications_len is the array size on input and is read back after the call.
                object[] args = { applications_names, applications_len };
                Int32 rc = m_Helper.RpcRequest(65, args);
                 
                applications_len = (Int32)args[1]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_perf_log_get_processes_names ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_perf_log_get_processes_names Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_perf_log_get_processes_names

        // UAPI_Function { mob_license_update_request

        /// <summary>
        /// Invokes the request for updating the license file (DS_5400_Request.cnf).
        /// </summary>
        /// <param name="license_new_value">I:
        ///   0 - No new license value.
        ///   UP20 - 20 Simultaneous users.
        ///   UM201 - 201 Provisioned users.
        /// </param>
        /// <param name="license_update_request_buffer">O: Buffer allocated to put the DS_5400_Request.cnf file.</param>
        /// <param name="license_update_request_buffer_len">
        ///   I: If value passed is lower than necessary byte length needed to copy the file. 
        ///   O: The size of DS_5400_Request.cnf file if requested file is larger than buffer provided. 
        ///   O: If file is copied, the number of bytes copied to buffer.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
        public int mob_license_update_request(Int32 license_new_value,
                                              ref byte[] license_update_request_buffer,
                                              ref UInt32 license_update_request_buffer_len)
        {
            try 
            {
                // If the buffer is too small, the length is read back as the required size, so
                // callers can retry with a larger buffer.
                object[] args = { license_new_value, license_update_request_buffer, license_update_request_buffer_len };
                Int32 rc = m_Helper.RpcRequest(66, args);
                 
                license_update_request_buffer = (byte[])args[1]; 
                license_update_request_buffer_len = (UInt32)args[2]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_license_update_request ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_license_update_request Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_license_update_request

        /// <summary>
        /// Invokes the reply for updating the license file (DS_5400_Request.cnf).
        /// </summary>
        /// <param name="license_update_reply_buffer">I: Points to a data buffer, struct, string, etc that is sent to the appliance by the caller.</param>
        /// <param name="license_update_reply_buffer_len">I: The content length from license_update_reply_buffer (the reply - the returned string).</param>
        /// <returns>Possible return values :
        ///   MSC_LIC_UPD_SUCCESS: Update License Succeeded.
        ///   MSC_LIC_UPD_FAIL_CORE : Failed - Error accessing the Core.
        ///   MSC_LIC_UPD_FAIL_SIGN : Failed - License Signature error.
        ///   MSC_LIC_UPD_FAIL_FILE : Failed - Cannot access current License file.
        ///   MSC_LIC_UPD_FAIL_PARAM : Failed - Failure Updating License Parameter.
        /// </returns>
       
        // UAPI_Function { mob_license_update_reply

        public int mob_license_update_reply(
                                 byte[] license_update_reply_buffer
                                ,UInt32 license_update_reply_buffer_len)
        {
            try 
            {
                // The summary lists specific return codes for this call beyond 0 and nonzero.
                object[] args = { license_update_reply_buffer, license_update_reply_buffer_len };
                Int32 rc = m_Helper.RpcRequest(67, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_license_update_reply ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_license_update_reply Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_license_update_reply

        /// <summary>
        /// Initializes reading of the user list (with filtering).
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="name">I:
        /// Filter by user name:
        ///   a name with * in the end: would return users where user's name starts with the name 
        ///     (meaning it would returns users 'name', '@mail.com' and 'namezzz').
        ///   a name: would return only users with an exact match to the name (meaning it would returns user 'name' and '@mali.com').
        ///   I.e. mob_get_users_init_ex(context, (ushort*)_(L"name@mail.com"), 23, NULL, 0, NULL, 0, 0, 0, -1, -1) 
        ///     will return all users that their names start with 'name@mail.com'.
        ///   I.e. mob_get_users_init_ex(context, (ushort*)_(L"name@mail.com"), 13, NULL, 0, NULL, 0, 0, 0, -1, -1) 
        ///     will return only users that their names are exactly 'name@mail.com'.
        /// </param>
        /// <param name="name_len">I: </param>
        /// <param name="CN">I: Filter by CN, same as above.</param>
        /// <param name="CN_len">I: </param>
        /// <param name="mail">I: Filter by mail, same as above.</param>
        /// <param name="mail_len">I: </param>
        /// <param name="update_time">I:
        /// Filter users by time:
        ///   0 - All users, no filtering by time.
        ///   (1 - MOB_ADMIN_MINUTE_IN_SECONDS) - Last minute modified users.
        ///   (1 - MOB_ADMIN_HOUR_IN_SECONDS) - Last hour modified users.
        ///   (1 - MOB_ADMIN_DAY_IN_SECONDS) - Last day modified users.
        ///   (1 - MOB_ADMIN_WEEK_IN_SECONDS) - Last week modified users.
        ///   (1 - MOB_ADMIN_MONTH_IN_SECONDS) - Last month modified users.
        ///   (1 - MOB_ADMIN_YEAR_IN_SECONDS) - Last year modified users.
        /// </param>
        /// <param name="kind">I: The amount of users that should be displayed (all users/backstore/DB specific).</param>
        /// <param name="EnrollmentStatus">I: Filter by enrollment status (opt values: MOB_MASTER and/or MOB_SLAVE).</param>
        /// <param name="rights_mask">I: Filter by rights mask (opt values: MOB_USER_IS_ADMIN, MOB_USER_IS_USER and/or MOB_USER_IS_O_ADMIN).</param>
        /// <param name="account_tech_ID">I: Specipies a specific account.</param>
        /// <param name="flags">
        /// I:
        /// MOB_INFO_PARAMS_ASC_BY_LAST_BACKSTORE_USER_MODIFIED_TIME: This filter return a list of users in the DSM database 
        /// ordered by time that they were last modified on the DSM device.
        /// MOB_INFO_PARAMS_DESC_BY_LAST_BACKSTORE_USER_MODIFIED_TIME: This filter return a list of users in the device ordered 
        /// by time that they were last modified on the DSM database (Using the 'kind' = 4. For more information see caption 
        /// No. 6 in 4.7.3.69 mob_get_users_init_ex.).
        /// MOB_INFO_PARAMS_ASC_BY_ERROR_MESSAGE: This filter return a list of users in the device but does not contain the 
        /// error message strings.  Using this filter instead of the MOB_INFO_PARAMS_DESC_BY_ERROR_MESSAGE filter 
        /// give better response time of the loading of this list.  
        /// MOB_INFO_PARAMS_DESC_BY_ERROR_MESSAGE: This filter returns a list of users in the device that contain the 
        /// error message strings.  These strings can be retrieved using the mob_user_ext_info_get.
        /// MOB_INFO_PARAMS_SORT_BY_USER_ACCOUNT: Sorted by User Account.
        /// </param>
        /// <param name="flags_int_value">
        /// I: This parameter is used when a value is needed in addition to the flags value. For instance, when MOB_INFO_PARAMS_LAST_SYNCED_BY_SECONDS value is present 
        /// in flags, it contains the number of seconds from which the users should be displayed.
        /// </param>
        /// <param name="flags_str_value">
        /// I:
        /// This parameter is used when a value is needed in addition to the flags value. For instance, when MOB_INFO_PARAMS_USER_CREATED_BY value is present 
        /// in flags, it contains the username.
        /// </param>
        /// <param name="flags_str_value_len">
        /// I:
        /// If no string is needed then NULL should be passed.
        /// </param>
        /// <param name="order_descending"> I:
        ///   -1 will return the users in ascending order according to their names.
        ///   1 will return the users in descending order according to their names.
        ///   "name of user" + x will return all users from "name of user" and above. 
        ///     x=0 means current user, x=–1 means current user and all the users before that user, and x=1 means the next user and above.
        ///   "name of user" – x will return all users without "name of user" and above. 
        ///     x=0 means all user including the current user, x=1 means all users excluding the current user, and x=2 means all users excluding the next user.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_users_init_ex1

        public int mob_get_users_init_ex1(CONTEXT context,
                                          UInt16[] name,
                                          Int32 name_len,
                                          UInt16[] CN,
                                          Int32 CN_len,
                                          UInt16[] mail,
                                          Int32 mail_len,
                                          UInt32 update_time,
                                          UInt32 kind,
                                          Int32 EnrollmentStatus,
                                          Int32 rights_mask,
                                          BASIC_TECH_ID account_tech_ID,
                                          UInt32 flags,
                                          Int32 flags_int_value,
                                          UInt16[] flags_str_value,
                                          Int32 flags_str_value_len,
                                          Int32 order_descending)
        {
            try 
            {
                // This call takes 17 values. account_tech_ID is a BASIC_TECH_ID packed at position
                // 11, and each string is followed by its length.
                object[] args = { context, name, name_len, CN, CN_len, mail, mail_len, update_time, kind, EnrollmentStatus, rights_mask, account_tech_ID, flags, flags_int_value, flags_str_value, flags_str_value_len, order_descending };
                Int32 rc = m_Helper.RpcRequest(68, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init_ex1 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_users_init_ex1 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_users_init_ex1

        /// <summary>
        /// Initializes backup file.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="flags">I:
        /// MOB_BACKUP_START_2_STANDARD: Standard backup.
        /// MOB_BACKUP_START_2_EXTENDED: Extended backup.
        /// </param>
        /// <param name="file_name">O: File name, 67 bytes buffer where the function returns the name of the backup file.</param>
        /// <param name="file_len_high">O: High part of the backup file.</param>
        /// <param name="file_len_low">O: Low part of the backup file.</param>
        /// <param name="status">O: [Currently not in use.]
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_backup_info

        public int mob_get_backup_info(CONTEXT context,
                                       UInt32 flags,
                                       ref string file_name,
                                       ref UInt32 file_len_high,
                                       ref UInt32 file_len_low,
                                       ref UInt32 status)
        {
            try 
            {
                // The file length is returned as two 32-bit halves, high and low. For example,
                // high 1 and low 0 means 4294967296 bytes.
                object[] args = { context, flags, file_name, file_len_high, file_len_low, status };
                Int32 rc = m_Helper.RpcRequest(69, args);
                 
                file_name = (string)args[2]; 
                file_len_high = (UInt32)args[3]; 
                file_len_low = (UInt32)args[4]; 
                status = (UInt32)args[5]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_backup_info ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_backup_info Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_backup_info

        /// <summary>
        /// Initializes a backup file.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="flags">I:
        /// MOB_BACKUP_START_2_STANDARD: Standard backup.
        /// MOB_BACKUP_START_2_EXTENDED: Extended backup.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_backup_start_2

        public int mob_backup_start_2(CONTEXT context, UInt32 flags)
        {
            try 
            {
                // flags selects a standard or an extended backup. The transfer then continues with
                // mob_backup_cont.
                object[] args = { context, flags };
                Int32 rc = m_Helper.RpcRequest(70, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_start_2 ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_backup_start_2 Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_backup_start_2

        /// <summary>
        /// Inits the refresh status check on the particular user or all users.
        /// </summary>
        /// <param name="GUID">GUID of the user's account to refresh.  User GUID to refresh, should be NULL to refresh all users.</param>
        /// <param name="flags">
        /// I: Flags to set options:
        ///   MOB_USERS_REFRESH_STATUS_NORMAL: Normal refresh status check.
        ///   MOB_USERS_REFRESH_STATUS_RESTORE_INTEGRITY: Refresh Status with restore of broken unique data integrity.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_users_refresh_status

        public int mob_users_refresh_status(string GUID, UInt32 flags)
        {
            try 
            {
                // The summary says GUID should be NULL to refresh all users.
                object[] args = { GUID, flags };
                Int32 rc = m_Helper.RpcRequest(71, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_users_refresh_status ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_users_refresh_status Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_users_refresh_status

        /// <summary>
        /// Add user extended information for the user - user's error message, resource desription, some license service IDs.
        /// </summary>
        /// <param name="UserTechID">I: User Technical ID, should be MOB_INFO_TECH_ID_TYPE_GUID.</param>
        /// <param name="UserInfoType">I: Flow specified by the Service Providers, should be MOB_INFO_USER_INFO_TYPE_ERROR_MESSAGE or MOB_INFO_USER_INFO_TYPE_RESOURCE_DESCRIPTION.</param>
        /// <param name="UserInfoData">I: Flow sets data specified by the Service Providers.</param>
        /// <param name="UserInfoDataLen">I: Data length.</param>
        /// <param name="UpdateExistingUserExtInfo">I: Type of user functionality.</param>
        /// <param name="Flags">I: Currently unused, should be set to 0.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_user_ext_info_add

        public int mob_user_ext_info_add(
                                BASIC_TECH_ID UserTechID
                               ,UInt32 UserInfoType
                               ,byte[] UserInfoData
                               ,Int32 UserInfoDataLen
                               ,UInt32 UpdateExistingUserExtInfo
                               ,UInt32 Flags)
        {
            try 
            {
                // UserInfoDataLen is sent separately from UserInfoData, so it can describe only
                // part of the array.
                object[] args = { UserTechID, UserInfoType, UserInfoData, UserInfoDataLen, UpdateExistingUserExtInfo, Flags };
                Int32 rc = m_Helper.RpcRequest(72, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_add ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_add Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_user_ext_info_add

        /// <summary>
        /// Deletes user extended information.
        /// </summary>
        /// <param name="UserTechID">I: user tech BASIC TECH ID DSM_ACCOUNT_ID GUID, should return MOB_INFO_USER_INFO_TYPE_ERROR_MESSAGE or MOB_INFO_USER_INFO_TYPE_RESOURCE_DESCRIPTION</param>
        /// <param name="UserInfoType">I: user info type.</param>
        /// <param name="Flags">I: Currently unused, should be set to 0.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_user_ext_info_delete

        public int mob_user_ext_info_delete(
                                BASIC_TECH_ID UserTechID
                               ,UInt32 UserInfoType
                               ,UInt32 Flags)
        {
            try 
            {
                object[] args = { UserTechID, UserInfoType, Flags };
                Int32 rc = m_Helper.RpcRequest(73, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_delete ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_delete Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_user_ext_info_delete

        /// <summary>
        /// Get user extended information.
        /// </summary>
        /// <param name="UserTechID">I:
        /// User Technical ID, should be MOB_INFO_TECH_ID_TYPE_GUID.
        /// </param>
        /// <param name="UserInfoType">I:
        /// Flow specified by the Service Providers, should be MOB_INFO_USER_INFO_TYPE_ERROR_MESSAGE or 
        /// MOB_INFO_USER_INFO_TYPE_RESOURCE_DESCRIPTION.
        /// </param>
        /// <param name="UserInfoData">O:
        /// Flow allocated data specified by the Service Providers (see UAPI caption no. 66), allocated by the user.  Allocated buffer data specified by the Service Providers, 
        /// should be NULL in case there is no data required, and then only UserDataInfoLen parameter is returned.
        /// </param>
        /// <param name="UserInfoDataLen">I/O:
        /// The user allocated buffer length, if not sufficient, the function will fail and return the needed length of buffer. If UserDataInfo is NULL, 
        /// UserInfoDataLen parameter pointer also should be NULL (There is no #define for HT_MOB_INFO_USER_INFO_TYPE_ERROR_MESSAGE_MAX_SIZE, it is MOB_INFO_USER_INFO_DATA_MAX_SIZE).
        /// </param>
        /// <param name="DataType">O: User extended data type - string or an integer.string data (Universal time).</param>
        /// <param name="Flags">I: Currently unused, should be set to 0.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_user_ext_info_get

        public int mob_user_ext_info_get(
                              BASIC_TECH_ID UserTechID
                             ,UInt32 UserInfoType
                             ,ref byte[] UserInfoData
                             ,ref Int32 UserInfoDataLen
                             ,ref UInt32 DataType
                             ,UInt32 Flags)
        {
            try 
            {
                // Flags at position 5 is input only. The data, its length and its type are read
                // back from positions 2 to 4.
                object[] args = { UserTechID, UserInfoType, UserInfoData, UserInfoDataLen, DataType, Flags };
                Int32 rc = m_Helper.RpcRequest(74, args);
                 
                UserInfoData = (byte[])args[2]; 
                UserInfoDataLen = (Int32)args[3]; 
                DataType = (UInt32)args[4]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_get ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_ext_info_get Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_user_ext_info_get

        /// <summary>
        /// Gets the sLave cluster machines list.
        /// </summary>
        /// <param name="slave_list">O: A pointer to an array of slave records.</param>
        /// <param name="num_slaves">O: Amount of slaves that the slave_list array can store.</param>
        /// <param name="flags">I: Flags that returns additional parameters: MOB_SLAVE_REC_CLUSTER_ACCESS.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_slaves_get_ex

        public int mob_slaves_get_ex(ref Int32 num_slaves,
                                     SLAVE_REC_EX[] slave_list,
                                     UInt32 flags)
        {
            try 
            {
                // flags comes after the list, and only num_slaves at position 0 is read back.
                object[] args = { num_slaves, slave_list, flags };
                Int32 rc = m_Helper.RpcRequest(75, args);
                 
                num_slaves = (Int32)args[0];
                StdLog.SL.Write(LogEventType.Dump, "mob_slaves_get_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_slaves_get_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_slaves_get_ex

        /// <summary>
        /// Changes master appliance to a slave cluster.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="cosigns_info_structs">I: First array element of the Slave cluster member list.</param>
        /// <param name="cosigns_len">I: The array size; should be greater than zero.</param>
        /// <param name="flags">I: Optional flag that specifies optional actions to peform during the operation; Set It to  MOB_SET_ALT_TO_MASTER_LOAD_FILES.  Using the flag, the master can bootstrap new master and send the 
        /// files after the operation has completed. Calling mob_rejoin_domain will also be required before calling  HT_MOB_SET_ALT_TO_MASTER_CONT_EX.      Note: This flag should be sent only at the first and/or the last   HT_MOB_SET_ALT_TO_MASTER element!</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_alt_to_master_init_ex

        public int mob_set_alt_to_master_init_ex(
                        CONTEXT context
                        , COSIGN_BASIC_INFO_STRUCT_EX[] cosigns_info_structs
                        , Int32 cosigns_len
                        , UInt32 flags)
        {
            try 
            {
                // cosigns_len should be greater than zero, as stated in the summary.
                object[] args = { context, cosigns_info_structs, cosigns_len, flags };
                Int32 rc = m_Helper.RpcRequest(76, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_init_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_init_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_alt_to_master_init_ex

        /// <summary>
        /// Changes master appliance to a slave cluster.
        /// </summary>
        /// <param name="context">I/O:
        /// [Currently not in use.]
        /// </param>
        /// <param name="cosigns_info_structs">I/O: An array in which the function returns the Slave cluster member list.</param>
        /// <param name="cosigns_len">I/O: The array size. Output is the number of elements copied.</param>
        /// <param name="operation_ended">O: This value, if all went well, size of cosigns_info_structs must still return 
        /// due to the fact that we set the currently occupied status of the new master remains values of  MOB_SYS_REPL_NEW_CO_SIGN_NOT_DONE in order 
        /// toper from re-sending the request.  The recommendation is that users should query the status between operations.</param> 
        /// <param name="flags">I: Optional flags that specify optional actions to peform during the operation: set it to MOB_SET_ALT_TO_MASTER_LOAD_FILES
        /// (already defines above)
        /// Using the flag, the master can send the boostrap of new master files after the 
        /// op has completed.  Calling mob_rejoin_domain will also be required before using call mob_set_alt_to_master_cont_ex.   
        /// Note: This flag should be sent only at the first and/or the last mob_set_alt_to_master_cont_ex element!
        /// </param>
        /// <param name="operation_rc">O: If operation_ended is MSC_SYS_REPL_NEW_CO_SIGN_DONE – this parameter indicates if 
        /// the replication process ended successfully or not: RPC_OK – Replication has succeeded. RPC_ERROR – Replication has failed.
        /// </param> 
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_set_alt_to_master_cont_ex

        public int mob_set_alt_to_master_cont_ex(CONTEXT context,
                                                 COSIGN_BASIC_INFO_STRUCT_EX[] cosigns_info_structs,
                                                 ref Int32 cosigns_len,
                                                 ref Int32 operation_ended,
                                                 UInt32 flags,
                                                 ref Int32 operation_rc)
        {
            try 
            {
                // flags sits between operation_ended and operation_rc, so operation_rc is read
                // from position 5, not 4.
                object[] args = { context, cosigns_info_structs, cosigns_len, operation_ended, flags, operation_rc };
                Int32 rc = m_Helper.RpcRequest(77, args);
                 
                cosigns_len = (Int32)args[2]; 
                operation_ended = (Int32)args[3]; 
                operation_rc = (Int32)args[5]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_cont_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_set_alt_to_master_cont_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_set_alt_to_master_cont_ex

        /// <summary>
        /// Gets the DSTA cluster machines list.
        /// </summary>
        /// <param name="cosigns_info_structs">O: An array where the function fill the DSTA cluster machines list.</param>
        /// <param name="cosigns_len">I/O: The array size. Output is the number of elements copied.</param>
        /// <param name="flags">I: Optional flag that specifies the level of details requested from mob_get_cosigns_info_ex.</param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_get_cosigns_info_ex

        public int mob_get_cosigns_info_ex(
                                                  COSIGN_INFO_STRUCT_EX[] cosigns_info_structs
                                                 ,ref Int32 cosigns_len
                                                 ,UInt32 flags)
        {
            try 
            {
                // Only cosigns_len is read back. The structs are filled in the caller's array.
                object[] args = { cosigns_info_structs, cosigns_len, flags };
                Int32 rc = m_Helper.RpcRequest(78, args);
                 
                cosigns_len = (Int32)args[1]; 
                StdLog.SL.Write(LogEventType.Dump, "mob_get_cosigns_info_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_cosigns_info_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_get_cosigns_info_ex

        /// <summary>
        /// Sets slaves state to "Reset" state.
        /// </summary>
        /// <param name="slave_name">I: Slave name, up to 64 bytes. MUST end with null character.</param>
        /// <param name="slave_ip_address">I: Slaves IP address, up to 64 bytes. MUST end with null character. 
        /// This parameter will be ignored if the MOB_SLAVE_REC_IP_AS_MACHINE_GUID flag is used.</param>
        /// <param name="flags">I:
        /// Flag used to validate that the user understands the implications of using this function.
        /// If this flag is not used, the functions doesn’t do anything and returns an error.
        /// MOB_SLAVE_RESET_VALIDATOR: Flag used to validate that the user understands the implications of using this function.
        /// MOB_SLAVE_REC_CLUSTER_ACCESS: When this flag is provided, the function works in cluster mode: It identifies the slave machine and the DSM is able to 
        /// authenticate it by fetching a cluster certificate from the slave machine.
        /// MOB_SLAVE_REC_IP_AS_MACHINE_GUID: When this flag is provided (together with MOB_SLAVE_REC_CLUSTER_ACCESS flag), the DSM authenticates 
        /// from the IP address. If the file can't be fetched from the IP, the DSM uses the server name. This means that the user may have multiple slaves on the same IP only 
        /// if the servers have unique server names.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_slave_reset_ex

        public int mob_slave_reset_ex(string slave_name, string slave_ip_address, UInt32 flags)
        {
            try 
            {
                // The summary says that without the validator flag the device does nothing and
                // returns an error.
                object[] args = { slave_name, slave_ip_address, flags };
                Int32 rc = m_Helper.RpcRequest(79, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_slave_reset_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_slave_reset_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_slave_reset_ex

        /// <summary>
        /// Adds a slave to the "List of Cluster's slaves" in the "Replication Process" mode.
        /// </summary>
        /// <param name="slave_name">I: Slave name, up to 64 bytes. MUST end with null character.</param>
        /// <param name="slave_ip_address">I: Slaves IP address, up to 64 bytes. MUST end with null character.</param>
        /// <param name="flags">I:
        /// Optional flag MOB_SLAVE_REC_CLUSTER_ACCESS, ot zero.
        /// When this flag is provided, the function works in cluster mode: It identifies the slave machine and the DSM is able to 
        /// authenticate it by fetching a cluster certificate from the slave machine.
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_inst_add_slave_ex

        public int mob_inst_add_slave_ex(string slave_name,
                                         string slave_ip_address,
                                         UInt32 flags)
        {
            try 
            {
                object[] args = { slave_name, slave_ip_address, flags };
                Int32 rc = m_Helper.RpcRequest(80, args);
                    
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_add_slave_ex ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_add_slave_ex Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_inst_add_slave_ex

        /// <summary>
        /// Change Slave appliance to master appliance (In case of failure of the master appliance).
        /// </summary>
        /// <param name="admin_user_name">I: A valid uint16 string/array for the admin username.  Must end with a character.  The actual length is name_len-1.</param>
        /// <param name="admin_user_name_len">I: Length of the buffer.</param>
        /// <param name="admin_cred">I: A valid uint16 string/array for the admin password.  Must end with a  character.  The actual length is email_len-1.</param>
        /// <param name="admin_cred_len">I: Length of the buffer.</param>
        /// <param name="domain">I: A valid uint16 string/array for the device’s domain.  Must end with a  character.  The actual length is email_len-1.</param>
        /// <param name="domain_len">I: Length of the buffer.</param>
        /// <param name="flags">I:
        ///   MOB_REJOIN_OPTION_HARD_REJOIN - The force of the operation, fully secure (with new GUID, and new 
        ///   public RSA) new ONLY pair of Keys, signed by the Domain (for S2 MASTER). In same time, two flags for re-group SLAVES to the network:
        ///   MOB_REJOIN_OPTION_MASTER_DOES_NOT_CHANGE_ITS_USER_GUID - Extra time for a soft regroup, no new keys, under the same GUID.
        ///   MOB_REJOIN_OPTION_MASTER_CHANGES_ITS_USER_GUID - Extra time for a soft regroup, only a new GUID 
        ///   for the S2 MASTER. DSTA - Can be called from ANY slave. Results: contact will be made with a new MASTER and 
        ///   clones will make the call to join the new domain for this RC 2019 cosign set. The new prime will send ALTER_TO_MASTER to itself!
        /// </param>
        /// <returns>
        /// success(0) or failure(nonzero)
        /// </returns>
       
        // UAPI_Function { mob_rejoin_domain

        public int mob_rejoin_domain(UInt16[] admin_user_name,
                                     UInt32 admin_user_name_len,
                                     UInt16[] admin_cred,
                                     UInt32 admin_cred_len,
                                     UInt16[] domain,
                                     UInt32 domain_len,
                                     UInt32 flags)
        {
            try 
            {
                // admin_cred holds a credential. It is sent in args but is never written to the
                // log here.
                object[] args = { admin_user_name, admin_user_name_len, admin_cred, admin_cred_len, domain, domain_len, flags };
                Int32 rc = m_Helper.RpcRequest(81, args);

                StdLog.SL.Write(LogEventType.Dump, "mob_rejoin_domain ends. rc=" + rc);
                return rc;
            }
            catch (System.Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_rejoin_domain Exception occured. " + e.ToString());

                return 124;
            }
        }
        // UAPI_Function End { mob_rejoin_domain
        // UAPI_Wrapper_File_Apis End }

        static Com.DocuSign.DSA.Rpc.STRDESCR[] structures = new Com.DocuSign.DSA.Rpc.STRDESCR[] { 
            new Com.DocuSign.DSA.Rpc.STRDESCR(BASIC_TECH_ID_dsp, BASIC_TECH_ID_ty, BASIC_TECH_ID_idx, 1),
            new Com.DocuSign.DSA.Rpc.STRDESCR(CONTEXT_dsp, CONTEXT_ty, CONTEXT_idx, 1),
            new Com.DocuSign.DSA.Rpc.STRDESCR(APP_NAME_dsp, APP_NAME_ty, APP_NAME_idx, 1),
            new Com.DocuSign.DSA.Rpc.STRDESCR(SYS_PARAM_DATA_dsp, SYS_PARAM_DATA_ty, SYS_PARAM_DATA_idx, SYS_PARAM_DATA_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_backup_start_S_dsp, mob_backup_start_S_ty, mob_backup_start_S_idx, mob_backup_start_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_backup_cont_S_dsp, mob_backup_cont_S_ty, mob_backup_cont_S_idx, mob_backup_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_restore_start_S_dsp, mob_restore_start_S_ty, mob_restore_start_S_idx, mob_restore_start_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_restore_cont_S_dsp, mob_restore_cont_S_ty, mob_restore_cont_S_idx, mob_restore_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_sysparam_get_init_S_dsp, mob_sysparam_get_init_S_ty, mob_sysparam_get_init_S_idx, mob_sysparam_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_sysparam_get_cont_S_dsp, mob_sysparam_get_cont_S_ty, mob_sysparam_get_cont_S_idx, mob_sysparam_get_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_sysparam_write_S_dsp, mob_sysparam_write_S_ty, mob_sysparam_write_S_idx, mob_sysparam_write_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_sysparam_get_by_kind_S_dsp, mob_sysparam_get_by_kind_S_ty, mob_sysparam_get_by_kind_S_idx, mob_sysparam_get_by_kind_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_debug_log_get_init_S_dsp, mob_debug_log_get_init_S_ty, mob_debug_log_get_init_S_idx, mob_debug_log_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_install_log_get_init_S_dsp, mob_install_log_get_init_S_ty, mob_install_log_get_init_S_idx, mob_install_log_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_debug_log_get_cont_S_dsp, mob_debug_log_get_cont_S_ty, mob_debug_log_get_cont_S_idx, mob_debug_log_get_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_install_log_get_cont_S_dsp, mob_install_log_get_cont_S_ty, mob_install_log_get_cont_S_idx, mob_install_log_get_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_restart_S_dsp, mob_restart_S_ty, mob_restart_S_idx, mob_restart_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_load_file_start_S_dsp, mob_load_file_start_S_ty, mob_load_file_start_S_idx, mob_load_file_start_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_load_file_cont_S_dsp, mob_load_file_cont_S_ty, mob_load_file_cont_S_idx, mob_load_file_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_install_status_S_dsp, mob_get_install_status_S_ty, mob_get_install_status_S_idx, mob_get_install_status_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_adm_usn_get_by_row_id_S_dsp, mob_adm_usn_get_by_row_id_S_ty, mob_adm_usn_get_by_row_id_S_idx, mob_adm_usn_get_by_row_id_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_EVT_get_init_S_dsp, mob_EVT_get_init_S_ty, mob_EVT_get_init_S_idx, mob_EVT_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_EVT_get_cont_S_dsp, mob_EVT_get_cont_S_ty, mob_EVT_get_cont_S_idx, mob_EVT_get_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_task_S_dsp, mob_set_task_S_ty, mob_set_task_S_idx, mob_set_task_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(USER_STRUCT_dsp, USER_STRUCT_ty, USER_STRUCT_idx, USER_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_init_S_dsp, mob_get_users_init_S_ty, mob_get_users_init_S_idx, mob_get_users_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_cont_S_dsp, mob_get_users_cont_S_ty, mob_get_users_cont_S_idx, mob_get_users_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_user_by_GUID_S_dsp, mob_get_user_by_GUID_S_ty, mob_get_user_by_GUID_S_idx, mob_get_user_by_GUID_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_admin_task_status_S_dsp, mob_admin_task_status_S_ty, mob_admin_task_status_S_idx, mob_admin_task_status_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_inst_add_slave_S_dsp, mob_inst_add_slave_S_ty, mob_inst_add_slave_S_idx, mob_inst_add_slave_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_inst_del_slave_S_dsp, mob_inst_del_slave_S_ty, mob_inst_del_slave_S_idx, mob_inst_del_slave_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(SLAVE_REC_dsp, SLAVE_REC_ty, SLAVE_REC_idx, SLAVE_REC_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_slaves_get_S_dsp, mob_slaves_get_S_ty, mob_slaves_get_S_idx, mob_slaves_get_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_slave_reset_S_dsp, mob_slave_reset_S_ty, mob_slave_reset_S_idx, mob_slave_reset_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_CRQ_get_S_dsp, mob_CRQ_get_S_ty, mob_CRQ_get_S_idx, mob_CRQ_get_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_CRP_load_start_S_dsp, mob_CRP_load_start_S_ty, mob_CRP_load_start_S_idx, mob_CRP_load_start_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_CRP_load_cont_S_dsp, mob_CRP_load_cont_S_ty, mob_CRP_load_cont_S_idx, mob_CRP_load_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_root_CA_chain_load_S_dsp, mob_root_CA_chain_load_S_ty, mob_root_CA_chain_load_S_idx, mob_root_CA_chain_load_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(USER_STRUCT_2_dsp, USER_STRUCT_2_ty, USER_STRUCT_2_idx, USER_STRUCT_2_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_cont_2_S_dsp, mob_get_users_cont_2_S_ty, mob_get_users_cont_2_S_idx, mob_get_users_cont_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_user_by_GUID_2_S_dsp, mob_get_user_by_GUID_2_S_ty, mob_get_user_by_GUID_2_S_idx, mob_get_user_by_GUID_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_user_enrollment_S_dsp, mob_get_user_enrollment_S_ty, mob_get_user_enrollment_S_idx, mob_get_user_enrollment_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_enum_keys_init_S_dsp, mob_enum_keys_init_S_ty, mob_enum_keys_init_S_idx, mob_enum_keys_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_enum_keys_cont_S_dsp, mob_enum_keys_cont_S_ty, mob_enum_keys_cont_S_idx, mob_enum_keys_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(OBJECT_DB_STRUCT_dsp, OBJECT_DB_STRUCT_ty, OBJECT_DB_STRUCT_idx, OBJECT_DB_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_object_find_cont_admin_S_dsp, mob_object_find_cont_admin_S_ty, mob_object_find_cont_admin_S_idx, mob_object_find_cont_admin_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_is_sscd_supported_S_dsp, mob_is_sscd_supported_S_ty, mob_is_sscd_supported_S_idx, mob_is_sscd_supported_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_init_ex_S_dsp, mob_get_users_init_ex_S_ty, mob_get_users_init_ex_S_idx, mob_get_users_init_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(SYS_PARAM_DATA_2_dsp, SYS_PARAM_DATA_2_ty, SYS_PARAM_DATA_2_idx, SYS_PARAM_DATA_2_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_sysparam_get_cont_2_S_dsp, mob_sysparam_get_cont_2_S_ty, mob_sysparam_get_cont_2_S_idx, mob_sysparam_get_cont_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_CA_files_clear_S_dsp, mob_CA_files_clear_S_ty, mob_CA_files_clear_S_idx, mob_CA_files_clear_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_user_sync_S_dsp, mob_user_sync_S_ty, mob_user_sync_S_idx, mob_user_sync_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(USER_STRUCT_3_dsp, USER_STRUCT_3_ty, USER_STRUCT_3_idx, USER_STRUCT_3_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_cont_3_S_dsp, mob_get_users_cont_3_S_ty, mob_get_users_cont_3_S_idx, mob_get_users_cont_3_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_user_by_GUID_3_S_dsp, mob_get_user_by_GUID_3_S_ty, mob_get_user_by_GUID_3_S_idx, mob_get_user_by_GUID_3_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_reset_user_counter_by_GUID_S_dsp, mob_reset_user_counter_by_GUID_S_ty, mob_reset_user_counter_by_GUID_S_idx, mob_reset_user_counter_by_GUID_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_reset_system_counter_S_dsp, mob_reset_system_counter_S_ty, mob_reset_system_counter_S_idx, mob_reset_system_counter_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_system_counters_S_dsp, mob_get_system_counters_S_ty, mob_get_system_counters_S_idx, mob_get_system_counters_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_key_status_S_dsp, mob_get_key_status_S_ty, mob_get_key_status_S_idx, mob_get_key_status_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(CONSOLE_INFO_PARAM_DATA_dsp, CONSOLE_INFO_PARAM_DATA_ty, CONSOLE_INFO_PARAM_DATA_idx, CONSOLE_INFO_PARAM_DATA_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_console_info_get_init_S_dsp, mob_console_info_get_init_S_ty, mob_console_info_get_init_S_idx, mob_console_info_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_console_info_get_cont_S_dsp, mob_console_info_get_cont_S_ty, mob_console_info_get_cont_S_idx, mob_console_info_get_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_load_SSL_cert_S_dsp, mob_load_SSL_cert_S_ty, mob_load_SSL_cert_S_idx, mob_load_SSL_cert_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_CA_params_start_S_dsp, mob_set_CA_params_start_S_ty, mob_set_CA_params_start_S_idx, mob_set_CA_params_start_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_CA_params_S_dsp, mob_get_CA_params_S_ty, mob_get_CA_params_S_idx, mob_get_CA_params_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_remove_replication_S_dsp, mob_remove_replication_S_ty, mob_remove_replication_S_idx, mob_remove_replication_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(COSIGN_BASIC_INFO_STRUCT_dsp, COSIGN_BASIC_INFO_STRUCT_ty, COSIGN_BASIC_INFO_STRUCT_idx, COSIGN_BASIC_INFO_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_alt_to_master_init_S_dsp, mob_set_alt_to_master_init_S_ty, mob_set_alt_to_master_init_S_idx, mob_set_alt_to_master_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_alt_to_master_cont_S_dsp, mob_set_alt_to_master_cont_S_ty, mob_set_alt_to_master_cont_S_idx, mob_set_alt_to_master_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(COSIGN_INFO_STRUCT_dsp, COSIGN_INFO_STRUCT_ty, COSIGN_INFO_STRUCT_idx, COSIGN_INFO_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_cosigns_info_S_dsp, mob_get_cosigns_info_S_ty, mob_get_cosigns_info_S_idx, mob_get_cosigns_info_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_CA_params_cont_S_dsp, mob_set_CA_params_cont_S_ty, mob_set_CA_params_cont_S_idx, mob_set_CA_params_cont_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_task_2_S_dsp, mob_set_task_2_S_ty, mob_set_task_2_S_idx, mob_set_task_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_admin_task_status_2_S_dsp, mob_admin_task_status_2_S_ty, mob_admin_task_status_2_S_idx, mob_admin_task_status_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_file_get_init_S_dsp, mob_file_get_init_S_ty, mob_file_get_init_S_idx, mob_file_get_init_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_perf_log_collect_S_dsp, mob_perf_log_collect_S_ty, mob_perf_log_collect_S_idx, mob_perf_log_collect_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(DLM_UPLOAD_INFO_STRUCT_dsp, DLM_UPLOAD_INFO_STRUCT_ty, DLM_UPLOAD_INFO_STRUCT_idx, DLM_UPLOAD_INFO_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_load_file_cont_ex_S_dsp, mob_load_file_cont_ex_S_ty, mob_load_file_cont_ex_S_idx, mob_load_file_cont_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(DLM_UPLOAD_STATUS_STRUCT_dsp, DLM_UPLOAD_STATUS_STRUCT_ty, DLM_UPLOAD_STATUS_STRUCT_idx, DLM_UPLOAD_STATUS_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_load_file_get_status_S_dsp, mob_load_file_get_status_S_ty, mob_load_file_get_status_S_idx, mob_load_file_get_status_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(APPLICATION_STRUCT_dsp, APPLICATION_STRUCT_ty, APPLICATION_STRUCT_idx, APPLICATION_STRUCT_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_perf_log_get_processes_names_S_dsp, mob_perf_log_get_processes_names_S_ty, mob_perf_log_get_processes_names_S_idx, mob_perf_log_get_processes_names_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_license_update_request_S_dsp, mob_license_update_request_S_ty, mob_license_update_request_S_idx, mob_license_update_request_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_license_update_reply_S_dsp, mob_license_update_reply_S_ty, mob_license_update_reply_S_idx, mob_license_update_reply_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_users_init_ex1_S_dsp, mob_get_users_init_ex1_S_ty, mob_get_users_init_ex1_S_idx, mob_get_users_init_ex1_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_backup_info_S_dsp, mob_get_backup_info_S_ty, mob_get_backup_info_S_idx, mob_get_backup_info_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_backup_start_2_S_dsp, mob_backup_start_2_S_ty, mob_backup_start_2_S_idx, mob_backup_start_2_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_users_refresh_status_S_dsp, mob_users_refresh_status_S_ty, mob_users_refresh_status_S_idx, mob_users_refresh_status_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_user_ext_info_add_S_dsp, mob_user_ext_info_add_S_ty, mob_user_ext_info_add_S_idx, mob_user_ext_info_add_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_user_ext_info_delete_S_dsp, mob_user_ext_info_delete_S_ty, mob_user_ext_info_delete_S_idx, mob_user_ext_info_delete_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_user_ext_info_get_S_dsp, mob_user_ext_info_get_S_ty, mob_user_ext_info_get_S_idx, mob_user_ext_info_get_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(COSIGN_INFO_STRUCT_EX_dsp, COSIGN_INFO_STRUCT_EX_ty, COSIGN_INFO_STRUCT_EX_idx, COSIGN_INFO_STRUCT_EX_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(SLAVE_REC_EX_dsp, SLAVE_REC_EX_ty, SLAVE_REC_EX_idx, SLAVE_REC_EX_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(COSIGN_BASIC_INFO_STRUCT_EX_dsp, COSIGN_BASIC_INFO_STRUCT_EX_ty, COSIGN_BASIC_INFO_STRUCT_EX_idx, COSIGN_BASIC_INFO_STRUCT_EX_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_slaves_get_ex_S_dsp, mob_slaves_get_ex_S_ty, mob_slaves_get_ex_S_idx, mob_slaves_get_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_slave_reset_ex_S_dsp, mob_slave_reset_ex_S_ty, mob_slave_reset_ex_S_idx, mob_slave_reset_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_inst_add_slave_ex_S_dsp, mob_inst_add_slave_ex_S_ty, mob_inst_add_slave_ex_S_idx, mob_inst_add_slave_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_get_cosigns_info_ex_S_dsp, mob_get_cosigns_info_ex_S_ty, mob_get_cosigns_info_ex_S_idx, mob_get_cosigns_info_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_alt_to_master_cont_ex_S_dsp, mob_set_alt_to_master_cont_ex_S_ty, mob_set_alt_to_master_cont_ex_S_idx, mob_set_alt_to_master_cont_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_set_alt_to_master_init_ex_S_dsp, mob_set_alt_to_master_init_ex_S_ty, mob_set_alt_to_master_init_ex_S_idx, mob_set_alt_to_master_init_ex_S_idx.Length),
            new Com.DocuSign.DSA.Rpc.STRDESCR(mob_rejoin_domain_S_dsp, mob_rejoin_domain_S_ty, mob_rejoin_domain_S_idx, mob_rejoin_domain_S_idx.Length),
        };

        /// <summary>
        /// Each FDESCR's second argument equals the position of that call's parameter block in
        /// structures. For example, mob_backup_start uses 4 and mob_get_users_init uses 25. Entries
        /// here are in request-number order, while structures is in its own order, so both tables
        /// must be kept in step when either changes.
        /// </summary>
        static Com.DocuSign.DSA.Rpc.FDESCR[] functions = new Com.DocuSign.DSA.Rpc.FDESCR[] { 
            
            new Com.DocuSign.DSA.Rpc.FDESCR( 2131, 4,0, 25, "mob_backup_start", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20300, 5,0, 26, "mob_backup_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4283, 6,0, 32, "mob_restore_start", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 10131, 7,0, 33, "mob_restore_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2131, 8,0, 30, "mob_sysparam_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 33528, 9,0, 31, "mob_sysparam_get_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 45282, 10,0, 29, "mob_sysparam_write", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 45338, 11,0, 34, "mob_sysparam_get_by_kind", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4283, 12,0, 35, "mob_debug_log_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4283, 13,0, 46, "mob_install_log_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20300, 14,0, 37, "mob_debug_log_get_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20300, 15,0, 47, "mob_install_log_get_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20, 16,0, 38, "mob_restart", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4283, 17,0, 39, "mob_load_file_start", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 10131, 18,0, 40, "mob_load_file_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 675, 19,0, 42, "mob_get_install_status", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2107, 20,0, 43, "mob_adm_usn_get_by_row_id", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 39915, 21,0, 51, "mob_EVT_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20300, 22,0, 52, "mob_EVT_get_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 145, 23,0, 53, "mob_set_task", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4284, 25,0, 88, "mob_get_users_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 47013, 26,0, 89, "mob_get_users_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 19328, 27,0, 90, "mob_get_user_by_GUID", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2113, 28,0, 91, "mob_admin_task_status", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 984, 29,0, 92, "mob_inst_add_slave", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 327, 30,0, 93, "mob_inst_del_slave", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 6848, 32,0, 94, "mob_slaves_get", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 984, 33,0, 95, "mob_slave_reset", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 1211, 34,0, 96, "mob_CRQ_get", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 10067, 35,0, 97, "mob_CRP_load_start", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 10619, 36,0, 98, "mob_CRP_load_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 1533, 37,0, 99, "mob_root_CA_chain_load", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 31170, 39,0, 100, "mob_get_users_cont_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 44311, 40,0, 101, "mob_get_user_by_GUID_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 51051, 41,0, 102, "mob_get_user_enrollment", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2835, 42,0, 103, "mob_enum_keys_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 55836, 43,0, 104, "mob_enum_keys_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 63219, 45,0, 105, "mob_object_find_cont_admin", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 677, 46,0, 106, "mob_is_sscd_supported", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 3026, 47,0, 107, "mob_get_users_init_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 65535, 50,0, 108, "mob_CA_files_clear", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 57759, 49,0, 109, "mob_sysparam_get_cont_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 351, 51,0, 110, "mob_user_sync", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 48098, 53,0, 111, "mob_get_users_cont_3", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 48968, 54,0, 112, "mob_get_user_by_GUID_3", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 723, 55,0, 113, "mob_reset_user_counter_by_GUID", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 19, 56,0, 114, "mob_reset_system_counter", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4731, 57,0, 115, "mob_get_system_counters", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 12929, 58,0, 116, "mob_get_key_status", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2131, 60,0, 117, "mob_console_info_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 14879, 61,0, 118, "mob_console_info_get_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 6657, 62,0, 119, "mob_load_SSL_cert", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 3567, 63,0, 120, "mob_set_CA_params_start", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 9537, 64,0, 121, "mob_get_CA_params", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 20, 65,0, 122, "mob_remove_replication", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 11409, 67,0, 131, "mob_set_alt_to_master_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 50739, 68,0, 132, "mob_set_alt_to_master_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 22049, 70,0, 124, "mob_get_cosigns_info", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 10619, 71,0, 125, "mob_set_CA_params_cont", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 311, 72,0, 126, "mob_set_task_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4903, 73,0, 127, "mob_admin_task_status_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 34835, 74,0, 129, "mob_file_get_init", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 1302, 75,0, 133, "mob_perf_log_collect", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 34777, 77,0, 134, "mob_load_file_cont_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 31828, 79,0, 135, "mob_load_file_get_status", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2123, 81,0, 136, "mob_perf_log_get_processes_names", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 1300, 82,0, 137, "mob_license_update_request", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 1534, 83,0, 138, "mob_license_update_reply", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 50462, 84,0, 139, "mob_get_users_init_ex1", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 8851, 85,0, 140, "mob_get_backup_info", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4284, 86,0, 141, "mob_backup_start_2", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 724, 87,0, 142, "mob_users_refresh_status", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 40278, 88,0, 186, "mob_user_ext_info_add", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 4274, 89,0, 187, "mob_user_ext_info_delete", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 39286, 90,0, 188, "mob_user_ext_info_get", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 26144, 94,0, 193, "mob_slaves_get_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 29100, 99,0, 194, "mob_set_alt_to_master_init_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 60350, 98,0, 195, "mob_set_alt_to_master_cont_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 6739, 97,0, 196, "mob_get_cosigns_info_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2052, 95,0, 197, "mob_slave_reset_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 2052, 96,0, 198, "mob_inst_add_slave_ex", "mobadmin" ) ,
            new Com.DocuSign.DSA.Rpc.FDESCR( 14291, 100,0, 199, "mob_rejoin_domain", "mobadmin" ) ,
        };



        /// <summary>
        /// The socket is handed to the helper along with the static tables. Every Rpc instance
        /// shares those tables.
        /// </summary>
        public Rpc(DSASSLSocket s)
        {
            m_Helper = new Com.DocuSign.DSA.Rpc.RpcHelper(structures, functions, s);
        }
    }
}
