/*
 * Client-side wrappers for a set of remote mobpush calls. Each public method packs its parameters,
 * in declared order, into an object array and passes it with a fixed call index to one shared
 * RpcHelper built over an SSL socket. The static tables give that helper the layout of every
 * record type and every call's argument list. Parameters declared ref are read back out of the
 * array after the call returns. Each wrapper logs its return code at Dump level, and any exception
 * is logged and turned into the return value 124. The helper is the only instance state, and the
 * constructor must create it before any call.
 */
using System;

namespace Com.DocuSign.DSA.mobpush
{
    /// <summary>
    /// Helper types are written fully qualified throughout. Inside this class the simple name Rpc
    /// binds to the class itself, so Rpc.STRDESCR would be looked up as a nested type rather than
    /// in the Com.DocuSign.DSA.Rpc namespace.
    /// </summary>
    public class Rpc
    {
        // Structure descriptions
        static ushort[] LARGE_CONTEXT_dsp = { 0, 1024 };
        static ushort[] INTERNAL_TECH_ID_dsp = { 0, 8 };
        static ushort[] USER_RECORD_EXTENSION_dsp = { 0, 512, 516, 580, 584, 588 };
        /// <summary>
        /// The two directory records have the longest descriptions: seventeen values here for a
        /// count of 16, and nineteen in ACCOUNT_DIRECTORY_RECORD_dsp for a count of 18. Editing one
        /// of these arrays means editing its _ty and _idx partners and the count in structures
        /// together.
        /// </summary>
        static ushort[] USER_DIRECTORY_RECORD_dsp = { 0, 40, 44, 556, 560, 1072, 1076, 1140, 1144, 1400, 1404, 1660, 1664, 1920, 1924, 1928, 1932 };
        static ushort[] ACCOUNT_DIRECTORY_RECORD_dsp = { 0, 8, 136, 140, 268, 272, 336, 340, 343, 471, 475, 539, 543, 575, 579, 583, 587, 591, 595 };
        /// <summary>
        /// From here on each _S array describes one call's argument list rather than a record. It
        /// has one entry per argument plus one, so mob_push_user_write_S_dsp holds three values for
        /// the wrapper's two arguments.
        /// </summary>
        static ushort[] mob_push_user_write_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_user_delete_S_dsp = { 0, 4 };
        static ushort[] mob_push_start_full_sync_S_dsp = { 0, 4 };
        static ushort[] mob_push_delete_zombie_users_init_S_dsp = { 0, 4 };
        static ushort[] mob_push_delete_zombie_users_cont_S_dsp = { 0, 4, 8 };
        /// <summary>
        /// The update_credential and activate_account descriptions have the same shape, because
        /// both calls take a string followed by three byte array and length pairs, seven arguments
        /// in all.
        /// </summary>
        static ushort[] mob_push_update_credential_S_dsp = { 0, 4, 8, 12, 16, 20, 24, 28 };
        static ushort[] mob_push_user_add_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_user_set_logon_state_by_GUID_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_account_add_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_account_get_by_tech_id_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_account_update_S_dsp = { 0, 4 };
        static ushort[] mob_push_account_set_status_by_tech_id_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_account_get_init_S_dsp = { 0, 4, 8, 12, 16, 20, 24 };
        static ushort[] mob_push_account_get_cont_S_dsp = { 0, 4, 8, 12 };
        static ushort[] mob_push_user_assign_account_S_dsp = { 0, 4, 8, 12 };
        static ushort[] mob_push_account_delete_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_user_add_ex1_S_dsp = { 0, 4, 8, 12, 16 };
        static ushort[] mob_push_account_get_by_user_GUID_s_dsp = { 0, 4, 8 };
        static ushort[] mob_push_user_write_ex1_S_dsp = { 0, 4, 8, 12 };
        static ushort[] mob_push_account_get_by_name_S_dsp = { 0, 4, 8 };
        static ushort[] mob_push_account_ext_data_update_S_dsp = { 0, 4, 8, 12, 16 };
        static ushort[] mob_push_account_ext_data_get_S_dsp = { 0, 4, 8, 12, 16 };
        static ushort[] mob_push_activate_account_S_dsp = { 0, 4, 8, 12, 16, 20, 24, 28 };
        static ushort[] mob_push_reset_user_password_counter_by_GUID_S_dsp = { 0, 4 };

        /// <summary>
        /// The _ty and _idx arrays work as pairs. Every value in an _idx array is below the length
        /// of its _ty array, the values rise from 0, and the number of _idx values is the count
        /// passed to STRDESCR.
        /// </summary>
        static ushort[] LARGE_CONTEXT_ty = { (ushort)321, (ushort)3, (ushort)3, (ushort)1124 };
        static ushort[] LARGE_CONTEXT_idx = { 0 };
        static ushort[] INTERNAL_TECH_ID_ty = { (ushort)65, (ushort)108, (ushort)108, (ushort)108 };
        static ushort[] INTERNAL_TECH_ID_idx = { 0 };
        static ushort[] USER_RECORD_EXTENSION_ty = { (ushort)81, (ushort)12, (ushort)12, (ushort)612, (ushort)21, (ushort)81, (ushort)14, (ushort)14, (ushort)164, (ushort)21, (ushort)21 };
        static ushort[] USER_RECORD_EXTENSION_idx = { 0, 4, 5, 9, 10 };
        /// <summary>
        /// A worked check: USER_DIRECTORY_RECORD_idx has 16 values ending at 36,
        /// USER_DIRECTORY_RECORD_ty has 38 values, and structures passes 16 for this record. Adding
        /// a field means extending all three arrays and that count in step.
        /// </summary>
        static ushort[] USER_DIRECTORY_RECORD_ty = { (ushort)83, (ushort)12, (ushort)12, (ushort)140, (ushort)22, (ushort)83, (ushort)14, (ushort)14, (ushort)612, (ushort)22, (ushort)83, (ushort)16, (ushort)16, (ushort)612, (ushort)22, (ushort)83, (ushort)18, (ushort)18, (ushort)164, (ushort)22, (ushort)83, (ushort)20, (ushort)20, (ushort)356, (ushort)22, (ushort)83, (ushort)22, (ushort)22, (ushort)356, (ushort)22, (ushort)83, (ushort)24, (ushort)24, (ushort)356, (ushort)22, (ushort)22, (ushort)152, (ushort)2 };
        static ushort[] USER_DIRECTORY_RECORD_idx = { 0, 4, 5, 9, 10, 14, 15, 19, 20, 24, 25, 29, 30, 34, 35, 36 };
        static ushort[] ACCOUNT_DIRECTORY_RECORD_ty = { (ushort)8, (ushort)1, (ushort)67, (ushort)13, (ushort)13, (ushort)228, (ushort)6, (ushort)67, (ushort)15, (ushort)15, (ushort)228, (ushort)6, (ushort)67, (ushort)17, (ushort)17, (ushort)164, (ushort)6, (ushort)64, (ushort)2, (ushort)2, (ushort)103, (ushort)67, (ushort)20, (ushort)20, (ushort)228, (ushort)6, (ushort)67, (ushort)22, (ushort)22, (ushort)164, (ushort)6, (ushort)67, (ushort)24, (ushort)24, (ushort)132, (ushort)6, (ushort)5, (ushort)5, (ushort)5, (ushort)5 };
        static ushort[] ACCOUNT_DIRECTORY_RECORD_idx = { 0, 2, 6, 7, 11, 12, 16, 17, 21, 25, 26, 30, 31, 35, 36, 37, 38, 39 };
        /// <summary>
        /// The user_write and user_add descriptions are identical, matching the identical parameter
        /// lists of their two wrappers.
        /// </summary>
        static ushort[] mob_push_user_write_S_ty = { (ushort)664, (ushort)3, (ushort)680, (ushort)1 };
        static ushort[] mob_push_user_write_S_idx = { 0, 2 };
        /// <summary>
        /// The same arrays appear again for reset_user_password_counter_by_GUID, since both calls
        /// send a single GUID string.
        /// </summary>
        static ushort[] mob_push_user_delete_S_ty = { (ushort)208, (ushort)2, (ushort)2, (ushort)140 };
        static ushort[] mob_push_user_delete_S_idx = { 0 };
        static ushort[] mob_push_start_full_sync_S_ty = { (ushort)680, (ushort)0 };
        static ushort[] mob_push_start_full_sync_S_idx = { 0 };
        static ushort[] mob_push_delete_zombie_users_init_S_ty = { (ushort)696, (ushort)0 };
        static ushort[] mob_push_delete_zombie_users_init_S_idx = { 0 };
        static ushort[] mob_push_delete_zombie_users_cont_S_ty = { (ushort)696, (ushort)0, (ushort)181 };
        static ushort[] mob_push_delete_zombie_users_cont_S_idx = { 0, 2 };
        /// <summary>
        /// The _idx array has seven values, one per argument of mob_push_update_credential. The
        /// same arrays serve mob_push_activate_account, whose arguments come in a different order
        /// but have the same types in each position.
        /// </summary>
        static ushort[] mob_push_update_credential_S_ty = { (ushort)208, (ushort)2, (ushort)2, (ushort)140, (ushort)209, (ushort)13, (ushort)13, (ushort)612, (ushort)21, (ushort)209, (ushort)15, (ushort)15, (ushort)612, (ushort)21, (ushort)209, (ushort)17, (ushort)17, (ushort)612, (ushort)21 };
        static ushort[] mob_push_update_credential_S_idx = { 0, 4, 8, 9, 13, 14, 18 };
        static ushort[] mob_push_user_add_S_ty = { (ushort)664, (ushort)3, (ushort)680, (ushort)1 };
        static ushort[] mob_push_user_add_S_idx = { 0, 2 };
        static ushort[] mob_push_user_set_logon_state_by_GUID_S_ty = { (ushort)720, (ushort)2, (ushort)2, (ushort)140, (ushort)21 };
        static ushort[] mob_push_user_set_logon_state_by_GUID_S_idx = { 0, 4 };
        static ushort[] mob_push_account_add_S_ty = { (ushort)664, (ushort)4, (ushort)680, (ushort)1 };
        static ushort[] mob_push_account_add_S_idx = { 0, 2 };
        static ushort[] mob_push_account_get_by_tech_id_S_ty = { (ushort)664, (ushort)1, (ushort)680, (ushort)4 };
        static ushort[] mob_push_account_get_by_tech_id_S_idx = { 0, 2 };
        static ushort[] mob_push_account_update_S_ty = { (ushort)664, (ushort)4 };
        static ushort[] mob_push_account_update_S_idx = { 0 };
        /// <summary>
        /// These arrays match mob_push_account_delete_S exactly, because both calls take an
        /// INTERNAL_TECH_ID followed by a uint.
        /// </summary>
        static ushort[] mob_push_account_set_status_by_tech_id_S_ty = { (ushort)664, (ushort)1, (ushort)21 };
        static ushort[] mob_push_account_set_status_by_tech_id_S_idx = { 0, 2 };
        /// <summary>
        /// Six _idx values for the six arguments of mob_push_account_get_init, in the order the
        /// wrapper packs them.
        /// </summary>
        static ushort[] mob_push_account_get_init_S_ty = { (ushort)680, (ushort)0, (ushort)21, (ushort)211, (ushort)14, (ushort)14, (ushort)228, (ushort)21, (ushort)21, (ushort)21 };
        static ushort[] mob_push_account_get_init_S_idx = { 0, 2, 3, 7, 8, 9 };
        static ushort[] mob_push_account_get_cont_S_ty = { (ushort)696, (ushort)0, (ushort)232, (ushort)13, (ushort)13, (ushort)130, (ushort)4, (ushort)692 };
        static ushort[] mob_push_account_get_cont_S_idx = { 0, 2, 7 };
        static ushort[] mob_push_user_assign_account_S_ty = { (ushort)664, (ushort)1, (ushort)664, (ushort)1, (ushort)21 };
        static ushort[] mob_push_user_assign_account_S_idx = { 0, 2, 4 };
        static ushort[] mob_push_account_delete_S_ty = { (ushort)664, (ushort)1, (ushort)21 };
        static ushort[] mob_push_account_delete_S_idx = { 0, 2 };
        static ushort[] mob_push_user_add_ex1_S_ty = { (ushort)664, (ushort)3, (ushort)664, (ushort)1, (ushort)21, (ushort)680, (ushort)1 };
        static ushort[] mob_push_user_add_ex1_S_idx = { 0, 2, 4, 5 };
        static ushort[] mob_push_account_get_by_user_GUID_s_ty = { (ushort)720, (ushort)2, (ushort)2, (ushort)140, (ushort)680, (ushort)4 };
        static ushort[] mob_push_account_get_by_user_GUID_s_idx = { 0, 4 };
        static ushort[] mob_push_user_write_ex1_S_ty = { (ushort)664, (ushort)3, (ushort)664, (ushort)1, (ushort)680, (ushort)1 };
        static ushort[] mob_push_user_write_ex1_S_idx = { 0, 2, 4 };
        static ushort[] mob_push_account_get_by_name_S_ty = { (ushort)211, (ushort)228, (ushort)228, (ushort)228, (ushort)680, (ushort)4 };
        static ushort[] mob_push_account_get_by_name_S_idx = { 0, 4 };
        static ushort[] mob_push_account_ext_data_update_S_ty = { (ushort)664, (ushort)1, (ushort)21, (ushort)148, (ushort)208, (ushort)2, (ushort)2, (ushort)600 };
        static ushort[] mob_push_account_ext_data_update_S_idx = { 0, 2, 3, 4 };
        static ushort[] mob_push_account_ext_data_get_S_ty = { (ushort)664, (ushort)1, (ushort)21, (ushort)164, (ushort)224, (ushort)2, (ushort)2, (ushort)600 };
        static ushort[] mob_push_account_ext_data_get_S_idx = { 0, 2, 3, 4 };
        static ushort[] mob_push_activate_account_S_ty = { (ushort)208, (ushort)2, (ushort)2, (ushort)140, (ushort)209, (ushort)13, (ushort)13, (ushort)612, (ushort)21, (ushort)209, (ushort)15, (ushort)15, (ushort)612, (ushort)21, (ushort)209, (ushort)17, (ushort)17, (ushort)612, (ushort)21 };
        static ushort[] mob_push_activate_account_S_idx = { 0, 4, 8, 9, 13, 14, 18 };
        static ushort[] mob_push_reset_user_password_counter_by_GUID_S_ty = { (ushort)208, (ushort)2, (ushort)2, (ushort)140 };
        static ushort[] mob_push_reset_user_password_counter_by_GUID_S_idx = { 0 };

        /// <summary>
        /// Position in this array matters. Entries 0 to 4 describe the record types, and entries 5
        /// to 28 describe call argument lists in the same order as functions. The second number in
        /// each functions entry equals the position of that call's _S description here. Static
        /// initializers run in text order, so this field must stay below the arrays it uses; moved
        /// above them, it would receive null references.
        /// </summary>
        static Com.DocuSign.DSA.Rpc.STRDESCR[] structures = {
			new Com.DocuSign.DSA.Rpc.STRDESCR(LARGE_CONTEXT_dsp, LARGE_CONTEXT_ty, LARGE_CONTEXT_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(INTERNAL_TECH_ID_dsp, INTERNAL_TECH_ID_ty, INTERNAL_TECH_ID_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(USER_RECORD_EXTENSION_dsp, USER_RECORD_EXTENSION_ty, USER_RECORD_EXTENSION_idx, 5),
			new Com.DocuSign.DSA.Rpc.STRDESCR(USER_DIRECTORY_RECORD_dsp, USER_DIRECTORY_RECORD_ty, USER_DIRECTORY_RECORD_idx, 16),
			new Com.DocuSign.DSA.Rpc.STRDESCR(ACCOUNT_DIRECTORY_RECORD_dsp, ACCOUNT_DIRECTORY_RECORD_ty, ACCOUNT_DIRECTORY_RECORD_idx, 18),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_write_S_dsp, mob_push_user_write_S_ty, mob_push_user_write_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_delete_S_dsp, mob_push_user_delete_S_ty, mob_push_user_delete_S_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_start_full_sync_S_dsp, mob_push_start_full_sync_S_ty, mob_push_start_full_sync_S_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_delete_zombie_users_init_S_dsp, mob_push_delete_zombie_users_init_S_ty, mob_push_delete_zombie_users_init_S_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_delete_zombie_users_cont_S_dsp, mob_push_delete_zombie_users_cont_S_ty, mob_push_delete_zombie_users_cont_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_update_credential_S_dsp, mob_push_update_credential_S_ty, mob_push_update_credential_S_idx, 7),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_add_S_dsp, mob_push_user_add_S_ty, mob_push_user_add_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_set_logon_state_by_GUID_S_dsp, mob_push_user_set_logon_state_by_GUID_S_ty, mob_push_user_set_logon_state_by_GUID_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_add_S_dsp, mob_push_account_add_S_ty, mob_push_account_add_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_get_by_tech_id_S_dsp, mob_push_account_get_by_tech_id_S_ty, mob_push_account_get_by_tech_id_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_update_S_dsp, mob_push_account_update_S_ty, mob_push_account_update_S_idx, 1),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_set_status_by_tech_id_S_dsp, mob_push_account_set_status_by_tech_id_S_ty, mob_push_account_set_status_by_tech_id_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_get_init_S_dsp, mob_push_account_get_init_S_ty, mob_push_account_get_init_S_idx, 6),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_get_cont_S_dsp, mob_push_account_get_cont_S_ty, mob_push_account_get_cont_S_idx, 3),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_assign_account_S_dsp, mob_push_user_assign_account_S_ty, mob_push_user_assign_account_S_idx, 3),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_delete_S_dsp, mob_push_account_delete_S_ty, mob_push_account_delete_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_add_ex1_S_dsp, mob_push_user_add_ex1_S_ty, mob_push_user_add_ex1_S_idx, 4),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_get_by_user_GUID_s_dsp, mob_push_account_get_by_user_GUID_s_ty, mob_push_account_get_by_user_GUID_s_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_user_write_ex1_S_dsp, mob_push_user_write_ex1_S_ty, mob_push_user_write_ex1_S_idx, 3),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_get_by_name_S_dsp, mob_push_account_get_by_name_S_ty, mob_push_account_get_by_name_S_idx, 2),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_ext_data_update_S_dsp, mob_push_account_ext_data_update_S_ty, mob_push_account_ext_data_update_S_idx, 4),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_account_ext_data_get_S_dsp, mob_push_account_ext_data_get_S_ty, mob_push_account_ext_data_get_S_idx, 4),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_activate_account_S_dsp, mob_push_activate_account_S_ty, mob_push_activate_account_S_idx, 7),
			new Com.DocuSign.DSA.Rpc.STRDESCR(mob_push_reset_user_password_counter_by_GUID_S_dsp, mob_push_reset_user_password_counter_by_GUID_S_ty, mob_push_reset_user_password_counter_by_GUID_S_idx, 1),
		};

        /// <summary>
        /// Position in this array is the call index that wrappers pass to RpcRequest:
        /// mob_push_user_write is entry 0 and uses index 0, and
        /// mob_push_reset_user_password_counter_by_GUID is entry 23 and uses index 23. Inserting or
        /// reordering entries shifts every index after that point, so each wrapper's constant must
        /// change with it.
        /// </summary>
        static Com.DocuSign.DSA.Rpc.FDESCR[] functions = {
			new Com.DocuSign.DSA.Rpc.FDESCR(11636, 5, 0, 166, "mob_push_user_write", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(351, 6, 0, 167, "mob_push_user_delete", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(2130, 7, 0, 168, "mob_push_start_full_sync", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(2146, 8, 0, 169, "mob_push_delete_zombie_users_init", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(4474, 9, 0, 170, "mob_push_delete_zombie_users_cont", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(58590, 10, 0, 171, "mob_push_update_credential", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(11636, 11, 0, 172, "mob_push_user_add", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(1748, 12, 0, 173, "mob_push_user_set_logon_state_by_GUID", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(34828, 13, 0, 174, "mob_push_account_add", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(51770, 14, 0, 175, "mob_push_account_get_by_tech_id", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(49646, 15, 0, 176, "mob_push_account_update", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(2128, 16, 0, 177, "mob_push_account_set_status_by_tech_id", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(6875, 17, 0, 178, "mob_push_account_get_init", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(42486, 18, 0, 179, "mob_push_account_get_cont", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(6344, 19, 0, 180, "mob_push_user_assign_account", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(2128, 20, 0, 181, "mob_push_account_delete", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(47595, 21, 0, 182, "mob_push_user_add_ex1", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(51390, 22, 0, 183, "mob_push_account_get_by_user_GUID", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(24311, 23, 0, 184, "mob_push_user_write_ex1", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(51452, 24, 0, 185, "mob_push_account_get_by_name", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(9623, 25, 0, 189, "mob_push_account_ext_data_update", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(9671, 26, 0, 190, "mob_push_account_ext_data_get", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(39422, 27, 0, 191, "mob_push_activate_account", "mobpush"),
			new Com.DocuSign.DSA.Rpc.FDESCR(351, 28, 0, 192, "mob_push_reset_user_password_counter_by_GUID", "mobpush"),
		};

        /// <summary>
        /// Set only by the constructor and used by every wrapper. It holds the socket and the two
        /// descriptor tables, which all instances share.
        /// </summary>
        private Com.DocuSign.DSA.Rpc.RpcHelper m_Helper;

        /// <summary>
        /// Template for every wrapper below. The args array must list the parameters in the same
        /// order as the call's _S description. The method returns the helper's code unchanged, or
        /// 124 if anything throws.
        /// </summary>
        public int mob_push_user_write(
			USER_DIRECTORY_RECORD user_directory_record,
			INTERNAL_TECH_ID user_tech_id)
        {
            try
            {
                object[] args = { user_directory_record, user_tech_id };
                // Index 0 selects functions[0]. Copying this wrapper for a new call means changing
                // this constant along with the method name in both log messages.
                int rc = m_Helper.RpcRequest(0, args);

                // The return code is logged on every completed call, whatever its value, so
                // failures the server reports are logged the same way as successes.
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_write ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                // The catch takes every exception type, including any from the helper or the
                // socket. e.ToString() puts the full type, message and stack trace into the Dump
                // log.
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_write Exception occured. " + e.ToString());

                // The same 124 is returned for any exception in any wrapper. A server reply of 124
                // therefore reaches the caller looking just like a local exception.
                return 124;
            }
        }

        /// <summary>
        /// Sends only the GUID string, as the single argument in mob_push_user_delete_S.
        /// </summary>
        public int mob_push_user_delete(
			string GUID)
        {
            try
            {
                object[] args = { GUID };
                int rc = m_Helper.RpcRequest(1, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_delete ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_delete Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The context object is the only argument. This class keeps no state between calls, so
        /// anything a later call needs from this one must be carried in the context.
        /// </summary>
        public int mob_push_start_full_sync(
			LARGE_CONTEXT context)
        {
            try
            {
                object[] args = { context };
                int rc = m_Helper.RpcRequest(2, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_start_full_sync ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_start_full_sync Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Same one-argument shape as mob_push_start_full_sync, but it uses call index 3 and its
        /// own _S description, entry 8 of structures.
        /// </summary>
        public int mob_push_delete_zombie_users_init(
			LARGE_CONTEXT context)
        {
            try
            {
                object[] args = { context };
                int rc = m_Helper.RpcRequest(3, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_delete_zombie_users_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_delete_zombie_users_init Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The count comes back through ref. It is written only after RpcRequest returns and the
        /// cast succeeds; if anything throws, the caller's variable keeps its old value.
        /// </summary>
        public int mob_push_delete_zombie_users_cont(
			LARGE_CONTEXT context,
			ref uint number_of_users_to_delete)
        {
            try
            {
                // Putting the uint into the object array boxes a copy, so the helper cannot change
                // the caller's variable directly. It has to put a new value into args[1], which is
                // then copied back below.
                object[] args = { context, number_of_users_to_delete };
                int rc = m_Helper.RpcRequest(4, args);

                // The unboxing cast needs args[1] to still hold a boxed uint. A null or any other
                // type throws, which the catch turns into 124.
                number_of_users_to_delete = (uint)args[1];

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_delete_zombie_users_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_delete_zombie_users_cont Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Each byte array is followed by its own length argument, and the wrapper passes both
        /// along unchanged. Nothing here compares a length with the array's Length.
        /// </summary>
        public int mob_push_update_credential(
			string user_GUID,
			byte[] old_credential,
			uint old_credential_len,
			byte[] new_credential,
			uint new_credential_len,
			byte[] new_ext_credential,
			uint new_ext_credential_len)
        {
            try
            {
                // Argument order here is old, new, then ext credential. mob_push_activate_account
                // uses the same description with ext first, so swapping positions between the two
                // is not caught by their shared _S arrays.
                object[] args = { user_GUID, old_credential, old_credential_len, new_credential, new_credential_len, new_ext_credential, new_ext_credential_len };
                int rc = m_Helper.RpcRequest(5, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_update_credential ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_update_credential Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Parameters and description match mob_push_user_write. Only the call index, 6 instead of
        /// 0, sends this request to a different remote function.
        /// </summary>
        public int mob_push_user_add(
			USER_DIRECTORY_RECORD user_directory_record,
			INTERNAL_TECH_ID user_tech_id)
        {
            try
            {
                object[] args = { user_directory_record, user_tech_id };
                int rc = m_Helper.RpcRequest(6, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_add ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_add Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The status is a plain uint passed by value, and nothing is read back after the call.
        /// </summary>
        public int mob_push_user_set_logon_state_by_GUID(
			string user_GUID,
			uint user_logon_status)
        {
            try
            {
                object[] args = { user_GUID, user_logon_status };
                int rc = m_Helper.RpcRequest(7, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_set_logon_state_by_GUID ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_set_logon_state_by_GUID Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Uses the ACCOUNT_DIRECTORY_RECORD and INTERNAL_TECH_ID pair described in
        /// mob_push_account_add_S. Neither argument is read back out of args afterwards.
        /// </summary>
        public int mob_push_account_add(
			ACCOUNT_DIRECTORY_RECORD account_directory_record,
			INTERNAL_TECH_ID account_tech_id)
        {
            try
            {
                object[] args = { account_directory_record, account_tech_id };
                int rc = m_Helper.RpcRequest(8, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_add ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_add Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The record is passed without ref, and nothing is copied back from args[1]. Any result
        /// reaches the caller only through the object it passed in.
        /// </summary>
        public int mob_push_account_get_by_tech_id(
			INTERNAL_TECH_ID account_tech_ID,
			ACCOUNT_DIRECTORY_RECORD account_directory_record)
        {
            try
            {
                object[] args = { account_tech_ID, account_directory_record };
                int rc = m_Helper.RpcRequest(9, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_tech_id ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_tech_id Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Sends the record as the single argument, with call index 10.
        /// </summary>
        public int mob_push_account_update(
			ACCOUNT_DIRECTORY_RECORD account_directory_record)
        {
            try
            {
                object[] args = { account_directory_record };
                int rc = m_Helper.RpcRequest(10, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_update ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_update Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Takes the same argument shape as mob_push_account_delete but uses call index 11 instead
        /// of 15.
        /// </summary>
        public int mob_push_account_set_status_by_tech_id(
			INTERNAL_TECH_ID account_tech_ID,
			uint account_status)
        {
            try
            {
                object[] args = { account_tech_ID, account_status };
                int rc = m_Helper.RpcRequest(11, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_set_status_by_tech_id ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_set_status_by_tech_id Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The wide-character start value is a ushort array sent together with a separate length.
        /// All six values are passed as given, in the order of mob_push_account_get_init_S.
        /// </summary>
        public int mob_push_account_get_init(
			LARGE_CONTEXT context,
			uint account_order,
			ushort[] start_wchar_value,
			uint start_wchar_value_len,
			uint start_number_value,
			uint order_descending)
        {
            try
            {
                object[] args = { context, account_order, start_wchar_value, start_wchar_value_len, start_number_value, order_descending };
                int rc = m_Helper.RpcRequest(12, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_init Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// The caller supplies the accounts_list array and a count by ref. The count is updated
        /// from args[2] after the call, and the array reference itself is never replaced.
        /// </summary>
        public int mob_push_account_get_cont(
			LARGE_CONTEXT context,
			ACCOUNT_DIRECTORY_RECORD[] accounts_list,
			ref int num_of_accounts)
        {
            try
            {
                // num_of_accounts is boxed as an int here. The helper must leave an int in
                // args[2], or the cast back fails.
                object[] args = { context, accounts_list, num_of_accounts };
                int rc = m_Helper.RpcRequest(13, args);

                // This runs only when RpcRequest returned without throwing. On an exception
                // num_of_accounts keeps the value the caller passed in.
                num_of_accounts = (int)args[2];

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_cont Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Two tech IDs and an operation code, all passed by value in this order, matching the
        /// three _idx values of mob_push_user_assign_account_S.
        /// </summary>
        public int mob_push_user_assign_account(
			INTERNAL_TECH_ID user_tech_ID,
			INTERNAL_TECH_ID account_tech_ID,
			uint operation)
        {
            try
            {
                object[] args = { user_tech_ID, account_tech_ID, operation };
                int rc = m_Helper.RpcRequest(14, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_assign_account ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_assign_account Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Shares its description shape with mob_push_account_set_status_by_tech_id. The uint here
        /// is passed as operation.
        /// </summary>
        public int mob_push_account_delete(
			INTERNAL_TECH_ID account_tech_ID,
			uint operation)
        {
            try
            {
                object[] args = { account_tech_ID, operation };
                int rc = m_Helper.RpcRequest(15, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_delete ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_delete Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Four arguments in a fixed order: record, account tech ID, flags, user tech ID. This
        /// order must match the four values in mob_push_user_add_ex1_S_idx.
        /// </summary>
        public int mob_push_user_add_ex1(
			USER_DIRECTORY_RECORD user_directory_record,
			INTERNAL_TECH_ID account_tech_ID,
			uint user_add_flags,
			INTERNAL_TECH_ID user_tech_id)
        {
            try
            {
                object[] args = { user_directory_record, account_tech_ID, user_add_flags, user_tech_id };
                int rc = m_Helper.RpcRequest(16, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_add_ex1 ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_add_ex1 Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Looks up by GUID string. The record argument is not read back from args afterwards.
        /// </summary>
        public int mob_push_account_get_by_user_GUID(
			string user_GUID,
			ACCOUNT_DIRECTORY_RECORD account_directory_record)
        {
            try
            {
                object[] args = { user_GUID, account_directory_record };
                int rc = m_Helper.RpcRequest(17, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_user_GUID ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_user_GUID Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Like mob_push_user_write, with an account tech ID added between the record and the user
        /// tech ID.
        /// </summary>
        public int mob_push_user_write_ex1(
			USER_DIRECTORY_RECORD user_directory_record,
			INTERNAL_TECH_ID account_tech_ID,
			INTERNAL_TECH_ID user_tech_id)
        {
            try
            {
                object[] args = { user_directory_record, account_tech_ID, user_tech_id };
                int rc = m_Helper.RpcRequest(18, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_write_ex1 ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_user_write_ex1 Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Unlike mob_push_account_get_init, the ushort name array goes without a separate length
        /// argument.
        /// </summary>
        public int mob_push_account_get_by_name(
			ushort[] name,
			ACCOUNT_DIRECTORY_RECORD account_directory_record)
        {
            try
            {
                object[] args = { name, account_directory_record };
                int rc = m_Helper.RpcRequest(19, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_name ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_get_by_name Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Only int_val is ref. str_val is sent but never read back, so a string the helper places
        /// in args[3] does not reach the caller.
        /// </summary>
        public int mob_push_account_ext_data_update(
			INTERNAL_TECH_ID account_tech_id,
			uint value_type,
			ref int int_val,
			string str_val)
        {
            try
            {
                object[] args = { account_tech_id, value_type, int_val, str_val };
                int rc = m_Helper.RpcRequest(20, args);

                // Unboxing requires args[2] to hold an int. A null or other type throws, and the
                // wrapper returns 124 with int_val unchanged.
                int_val = (int)args[2];

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_ext_data_update ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_ext_data_update Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Both int_val and str_val are ref and are read back after the call. Which one is used
        /// depends on value_type, which this wrapper passes through without checking.
        /// </summary>
        public int mob_push_account_ext_data_get(
			INTERNAL_TECH_ID account_tech_id,
			uint value_type,
			ref int int_val,
			ref string str_val)
        {
            try
            {
                object[] args = { account_tech_id, value_type, int_val, str_val };
                int rc = m_Helper.RpcRequest(21, args);

                int_val = (int)args[2];
                // A reference cast to string accepts null, so a null in args[3] sets str_val to
                // null without throwing. A non-string value would throw and give 124. That happens
                // after int_val has already been updated.
                str_val = (string)args[3];

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_ext_data_get ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_account_ext_data_get Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Same argument types and description as mob_push_update_credential, but the ext
        /// credential pair comes first. Callers must pass the pairs in this order.
        /// </summary>
        public int mob_push_activate_account(
			string user_GUID,
			byte[] ext_credential,
			uint ext_credential_len,
			byte[] old_credential,
			uint old_credential_len,
			byte[] new_credential,
			uint new_credential_len)
        {
            try
            {
                object[] args = { user_GUID, ext_credential, ext_credential_len, old_credential, old_credential_len, new_credential, new_credential_len };
                int rc = m_Helper.RpcRequest(22, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_activate_account ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_activate_account Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Sends only the GUID, using the same description shape as mob_push_user_delete but call
        /// index 23.
        /// </summary>
        public int mob_push_reset_user_password_counter_by_GUID(
			string user_GUID)
        {
            try
            {
                object[] args = { user_GUID };
                int rc = m_Helper.RpcRequest(23, args);

                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_reset_user_password_counter_by_GUID ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump,
                    "mob_push_reset_user_password_counter_by_GUID Exception occured. " + e.ToString());

                return 124;
            }
        }

        /// <summary>
        /// Every wrapper uses m_Helper without checking it for null, so this constructor is the
        /// only place that makes the instance ready for calls. The socket is handed to the helper,
        /// and this class keeps no reference to it.
        /// </summary>
        public Rpc(DSASSLSocket s)
        {
            // The shared static tables are passed as they are, not copied. Every Rpc instance
            // describes its calls to its helper with the same arrays.
            m_Helper = new Com.DocuSign.DSA.Rpc.RpcHelper(structures, functions, s);
        }

    }
}
