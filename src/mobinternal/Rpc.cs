/*
 * Client-side proxy for a fixed set of remote calls made over one DSASSLSocket. Each public method
 * boxes its parameters into an object array in the field order of that call's descriptor, and
 * passes the array to RpcHelper.RpcRequest together with the call's position in the functions
 * table. It then copies any ref values back out of the same array slots, writes a Dump log line
 * and returns the helper's code. The static dsp, ty and idx arrays give field offsets and
 * encodings; they are bundled into STRDESCR records in structures, and functions ties each request
 * number to a descriptor and a call name. The tables are static and shared by every instance, each
 * instance holds only its own helper, and several calls form init/cont pairs that take the same
 * context object.
 */
using System;
using Com.DocuSign.DSA.Rpc;

namespace Com.DocuSign.DSA.mobinternal
{
    /// <summary>
    /// Each public method wraps one remote call and returns its code. Any exception is logged and
    /// turned into 124, so callers never see an exception, only a nonzero code.
    /// </summary>
    public  class Rpc
    {
        /// <summary>
        /// Looks up one row: row_id is input only, and high, low and AD_machine_name are refreshed
        /// from the reply through their ref parameters.
        /// </summary>
        public int mob_usn_get_by_row_id(int row_id, ref int high, ref int low, ref string AD_machine_name)
        {
            // The try covers both the request and the copy-back casts, so a reply slot holding an
            // unexpected type is caught here just like a transport failure.
            try
            {
                // Slot order must match the order of fields in the matching call descriptor
                // (mob_usn_get_by_row_id_S). The ref inputs go in too, because the descriptor has
                // a field for each of them.
                object[] arguments =
                {
                    row_id,
                    high,
                    low,
                    AD_machine_name
                };
        
                // The first argument is the position of this call's entry in the functions table
                // (here entry 0). Reordering that table, or inserting into it, changes which
                // remote call every method makes.
                int rc = m_Helper.RpcRequest(0, arguments);

                // The helper writes out-values back into the arguments array, so the ref
                // parameters are read from the same slots they were placed in (1, 2 and 3). If
                // RpcRequest throws, the catch returns 124 and the ref values keep what the caller
                // passed in.
                high = (int)arguments[1];
                // If slot 2 holds something other than a boxed int, the cast throws after high has
                // already been updated, so the caller can get back a partly refreshed set of ref
                // values along with 124.
                low = (int)arguments[2];
                // A null in slot 3 gives a null AD_machine_name without error, while a value of
                // any other non-string type throws InvalidCastException and ends in the catch.
                AD_machine_name = (string)arguments[3];
                    // This line runs only after all three copies succeed, so an "ends" entry in
                    // the log means every ref value was written back.
                    StdLog.SL.Write(LogEventType.Dump, "mob_usn_get_by_row_id ends. rc=" + rc);

                // rc is passed through unchanged, and this wrapper gives no meaning of its own to
                // any value, including a 124 that might come from the helper itself.
                return rc;
            }
            catch (Exception e)
            {
                // e.ToString() records the exception type, message and stack trace; the log is the
                // only place the cause survives, because the caller receives just the code.
                StdLog.SL.Write(LogEventType.Dump, "mob_usn_get_by_row_id Exception occured. " + e.ToString());
                // A helper that itself returns 124 looks the same to the caller as a caught
                // exception; only the log, "ends" versus "Exception occured", shows which path
                // produced it.
                return 124;
            }
        }
    
        /// <summary>
        /// Sends four values for one row and reads nothing back. All parameters are by value, so
        /// the caller's variables are unchanged whatever the reply contains.
        /// </summary>
        public int mob_usn_update_by_row_id(int row_id, int high, int low, string AD_machine_name)
        {
            try
            {
                // Same four-slot order as mob_usn_get_by_row_id, matching the four 4-byte offsets
                // in mob_usn_update_by_row_id_S_dsp.
                object[] arguments =
                {
                    row_id,
                    high,
                    low,
                    AD_machine_name
                };
        
                // Uses entry 1 of the functions table. It shares the argument layout of
                // mob_usn_insert (entry 2) but is a different call.
                int rc = m_Helper.RpcRequest(1, arguments);

                    // Reached only when RpcRequest returns normally, whatever rc it returns.
                    StdLog.SL.Write(LogEventType.Dump, "mob_usn_update_by_row_id ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_usn_update_by_row_id Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Builds exactly the same array as mob_usn_update_by_row_id. Its descriptor arrays are
        /// identical to that call's, so only the request number decides which remote call runs.
        /// </summary>
        public int mob_usn_insert(int row_id, int high, int low, string AD_machine_name)
        {
            try
            {
                object[] arguments =
                {
                    row_id,
                    high,
                    low,
                    AD_machine_name
                };
        
                // Entry 2 of functions. The arguments array is not read afterwards, so anything
                // the helper writes into it is dropped.
                int rc = m_Helper.RpcRequest(2, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_usn_insert ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_usn_insert Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends a user record, a create flag and a tech id, and reads nothing back into the
        /// caller's variables.
        /// </summary>
        public int mob_user_write(
            USER_DIRECTORY_RECORD user_directory_record,
            uint do_create_new_user,
            INTERNAL_TECH_ID user_tech_id)
        {
            try
            {
                // The three slots follow mob_user_write_S, whose idx has three entries.
                // do_create_new_user is a uint here and must not be changed to bool, or the field
                // would no longer match that descriptor.
                object[] arguments =
                {
                    user_directory_record,
                    do_create_new_user,
                    user_tech_id
                };
        
                // Request 3 uses mob_user_write_S, whose dsp gives three 4-byte slots;
                // USER_DIRECTORY_RECORD has its own 1932-byte layout in structures, and this class
                // does not check the two against each other.
                int rc = m_Helper.RpcRequest(3, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_user_write ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_write Exception occured. " + e.ToString());
                return 124;
            }
        }

        /// <summary>
        /// Deletes by a GUID string. A null GUID is boxed as a null slot and reaches the helper
        /// without any check here.
        /// </summary>
        public int mob_user_delete(
            string GUID)
        {
            try
            {
                object[] arguments =
                {
                    GUID
                };
        
                // Request 4. Its single-field descriptor has idx {0} and dsp {0, 4}.
                int rc = m_Helper.RpcRequest(4, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_user_delete ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_delete Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Opens the sequence that mob_certificates_refresh_cont continues. Nothing is read back
        /// from the arguments array, so the context object is the only thing the two calls share in
        /// this class.
        /// </summary>
        public int mob_certificates_refresh_init(
            CONTEXT context)
        {
            try
            {
                object[] arguments =
                {
                    context
                };
        
                // Request 5. Its descriptor arrays hold the same values as those of
                // mob_get_CertIDs_from_objects_init_S, yet the two are separate table entries and
                // separate remote calls.
                int rc = m_Helper.RpcRequest(5, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_init Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Continues a refresh over the given context and reports a count back through
        /// number_of_certs.
        /// </summary>
        public int mob_certificates_refresh_cont(
            CONTEXT context,
            ref int number_of_certs)
        {
            try
            {
                // number_of_certs is sent as well as read back. The caller's value travels with
                // the request, and the reply overwrites it at slot 1.
                object[] arguments =
                {
                    context,
                    number_of_certs
                };
        
                // Call it with the same context that was passed to mob_certificates_refresh_init
                // or mob_certificates_refresh_init_ex. The names pair them as an init/cont
                // sequence over one context.
                int rc = m_Helper.RpcRequest(6, arguments);

                // If slot 1 does not hold a boxed int, this cast throws, number_of_certs keeps the
                // caller's value and the method returns 124.
                number_of_certs = (int)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_cont Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends a mask and receives a status word through licence_check_status. Both are unsigned
        /// and occupy slots 0 and 1.
        /// </summary>
        public int mob_licence_check(
            uint licence_check_mask,
            ref uint licence_check_status)
        {
            try
            {
                object[] arguments =
                {
                    licence_check_mask,
                    licence_check_status
                };
        
                // Request 7. The caller's current licence_check_status also goes out in slot 1, so
                // it is sent before it is overwritten.
                int rc = m_Helper.RpcRequest(7, arguments);

                // The cast is to uint because the parameter is uint. Unboxing a boxed value to a
                // different integer type throws InvalidCastException, which would end up as 124.
                licence_check_status = (uint)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_licence_check ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_licence_check Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// A one-field call taking a LARGE_CONTEXT, whose own layout in LARGE_CONTEXT_dsp is a
        /// single 1024-byte field. Nothing is copied back.
        /// </summary>
        public int mob_start_full_sync(
            LARGE_CONTEXT context)
        {
            try
            {
                object[] arguments =
                {
                    context
                };
        
                // Request 8. Its descriptor's dsp {0, 4} gives one 4-byte slot for the context
                // argument.
                int rc = m_Helper.RpcRequest(8, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_start_full_sync ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_start_full_sync Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Continues the zombie-user sequence started by mob_delete_zombie_users_init and reports a
        /// count through number_of_users_to_delete.
        /// </summary>
        public int mob_delete_zombie_users_cont(
            LARGE_CONTEXT context,
            ref uint number_of_users_to_delete)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    number_of_users_to_delete
                };
        
                // The context is a LARGE_CONTEXT, unlike the CONTEXT used by the certificate
                // calls. Pass the one that was given to mob_delete_zombie_users_init.
                int rc = m_Helper.RpcRequest(9, arguments);

                // Slot 1 must hold a boxed uint here. A boxed int would throw, leaving the count
                // as passed in and returning 124.
                number_of_users_to_delete = (uint)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_delete_zombie_users_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_delete_zombie_users_cont Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Queries one task by number and returns two values, on and task_time, through ref
        /// parameters in slots 1 and 2.
        /// </summary>
        public int mob_task_status(
            uint task,
            ref uint on,
            ref int task_time)
        {
            try
            {
                object[] arguments =
                {
                    task,
                    on,
                    task_time
                };
        
                // Request 10. mob_int_task_status_2 (request 24) uses the same first three slots
                // and adds a fourth.
                int rc = m_Helper.RpcRequest(10, arguments);

                // on is updated before task_time is cast, so a bad value in slot 2 leaves on
                // changed and task_time unchanged when 124 comes back.
                on = (uint)arguments[1];
                task_time = (int)arguments[2];
                    StdLog.SL.Write(LogEventType.Dump, "mob_task_status ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_task_status Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Writes a task's status and time. The parameter order follows mob_task_status, but all
        /// three values are inputs here and none is read back.
        /// </summary>
        public int mob_int_task_set(
            uint task,
            uint task_status,
            int task_time)
        {
            try
            {
                object[] arguments =
                {
                    task,
                    task_status,
                    task_time
                };
        
                // Request 11. The descriptor has three 4-byte slots, 12 bytes in all.
                int rc = m_Helper.RpcRequest(11, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_int_task_set ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_int_task_set Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Starts the zombie-user sequence. Here the flag comes first and the context second, the
        /// reverse of the cont call, where the context is slot 0.
        /// </summary>
        public int mob_delete_zombie_users_init(
            uint do_delete_user,
            LARGE_CONTEXT context)
        {
            try
            {
                object[] arguments =
                {
                    do_delete_user,
                    context
                };
        
                // Request 12. Pass this same LARGE_CONTEXT to every following
                // mob_delete_zombie_users_cont call.
                int rc = m_Helper.RpcRequest(12, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_delete_zombie_users_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_delete_zombie_users_init Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sets a logon state for the user with the given GUID string. The state is a uint in slot
        /// 1.
        /// </summary>
        public int mob_user_set_logon_state_by_GUID(
            string user_GUID,
            uint user_logon_status)
        {
            try
            {
                object[] arguments =
                {
                    user_GUID,
                    user_logon_status
                };
        
                // Request 13. The string field's ty encoding takes four entries, so the state
                // field's encoding starts at ty position 4, as idx {0, 4} shows.
                int rc = m_Helper.RpcRequest(13, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_user_set_logon_state_by_GUID ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_user_set_logon_state_by_GUID Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends a timeout and reads back CAIsOnline. The method returns only when RpcRequest
        /// returns or throws, so any waiting happens inside that call.
        /// </summary>
        public int mob_wait_for_CA_to_be_online(
            uint Waiting_timeout,
            ref uint CAIsOnline)
        {
            try
            {
                object[] arguments =
                {
                    Waiting_timeout,
                    CAIsOnline
                };
        
                // Request 14. Its descriptor gives two 4-byte slots, 8 bytes in all.
                int rc = m_Helper.RpcRequest(14, arguments);

                // CAIsOnline is taken from the reply. Waiting_timeout is sent only and is not read
                // back.
                CAIsOnline = (uint)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_wait_for_CA_to_be_online ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_wait_for_CA_to_be_online Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Starts a certificate-request listing over context with a status value. status is an int,
        /// unlike the uint flags used by most other calls here.
        /// </summary>
        public int mob_cert_reqs_get_init(
            CONTEXT context,
            int status)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    status
                };
        
                // Request 15. Follow it with mob_cert_reqs_get_cont on the same CONTEXT.
                int rc = m_Helper.RpcRequest(15, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_get_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_get_init Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Continues the listing begun by mob_cert_reqs_get_init. Results are expected in
        /// cert_reqs_list and the count in number_of_certs.
        /// </summary>
        public int mob_cert_reqs_get_cont(
            CONTEXT context,
            CERTREQ_DATA[] cert_reqs_list,
            ref int number_of_certs)
        {
            try
            {
                // cert_reqs_list is not copied back. Whatever the helper fills in has to land in
                // the array the caller passed. The count comes back through slot 2.
                object[] arguments =
                {
                    context,
                    cert_reqs_list,
                    number_of_certs
                };
        
                // Request 16. This method neither allocates nor resizes cert_reqs_list; its size
                // is whatever the caller made it, and a null array goes out as a null slot.
                int rc = m_Helper.RpcRequest(16, arguments);

                // The count is read from slot 2 because the array takes slot 1.
                number_of_certs = (int)arguments[2];
                    StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_get_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_get_cont Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Deletes by an INTERNAL_TECH_ID, whose own layout is one 8-byte field.
        /// </summary>
        public int mob_cert_reqs_delete(
            INTERNAL_TECH_ID tech_id)
        {
            try
            {
                object[] arguments =
                {
                    tech_id
                };
        
                // Request 17. Nothing is read back, so the rc is the only result.
                int rc = m_Helper.RpcRequest(17, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_delete ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_cert_reqs_delete Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends a single CERTREQ_DATA record, whose layout in CERTREQ_DATA_dsp has seven fields
        /// and 2084 bytes.
        /// </summary>
        public int mob_process_pending_req(
            CERTREQ_DATA cert_reqs_list)
        {
            try
            {
                object[] arguments =
                {
                    cert_reqs_list
                };
        
                // Request 18. The descriptor has one 4-byte slot for the record argument.
                int rc = m_Helper.RpcRequest(18, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_process_pending_req ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_process_pending_req Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Unlike the other listing calls, this one takes no context: the array and the count are
        /// its only slots.
        /// </summary>
        public int mob_get_IDs_from_Pending_reqs(
            PENDING_RECS_IDS[] PendingRecsIds,
            ref uint NumOfPendingRecsIds)
        {
            try
            {
                // Only the count is copied back, into slot 1. The PendingRecsIds entries are read
                // from the caller's array itself.
                object[] arguments =
                {
                    PendingRecsIds,
                    NumOfPendingRecsIds
                };
        
                // Request 19. The caller's NumOfPendingRecsIds is sent in slot 1 before the reply
                // replaces it.
                int rc = m_Helper.RpcRequest(19, arguments);

                NumOfPendingRecsIds = (uint)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_get_IDs_from_Pending_reqs ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_IDs_from_Pending_reqs Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Starts the object-ID listing that mob_get_CertIDs_from_objects_cont continues over the
        /// same CONTEXT.
        /// </summary>
        public int mob_get_CertIDs_from_objects_init(
            CONTEXT context)
        {
            try
            {
                object[] arguments =
                {
                    context
                };
        
                // Request 20. Nothing is read back.
                int rc = m_Helper.RpcRequest(20, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_init ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_init Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Continues the object-ID listing, filling the caller's ObjectRecsIds array and returning
        /// a count in NumOfObjectRecsIds.
        /// </summary>
        public int mob_get_CertIDs_from_objects_cont(
            CONTEXT context,
            OBJECT_RECS_IDS[] ObjectRecsIds,
            ref uint NumOfObjectRecsIds)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    ObjectRecsIds,
                    NumOfObjectRecsIds
                };
        
                // Request 21. Use mob_get_CertIDs_from_objects_cont_ex instead when the sequence
                // was started with the _ex init call, since that one takes OBJECT_RECS_IDS_EX
                // entries.
                int rc = m_Helper.RpcRequest(21, arguments);

                // The count is read from slot 2 because slot 1 holds the array.
                NumOfObjectRecsIds = (uint)arguments[2];
                    StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_cont ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_cont Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends certificate bytes with their length, a tech id and a request id. Nothing is read
        /// back.
        /// </summary>
        public int mob_revoke_cert(
            byte[] Certificate,
            int CertificateLen,
            INTERNAL_TECH_ID UserTechID,
            int RequestID)
        {
            try
            {
                // CertificateLen is sent as a separate value. Nothing here checks it against
                // Certificate.Length, so the caller must keep the two consistent.
                object[] arguments =
                {
                    Certificate,
                    CertificateLen,
                    UserTechID,
                    RequestID
                };
        
                // Request 22. Its descriptor has four 4-byte slots, 16 bytes in all.
                int rc = m_Helper.RpcRequest(22, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_revoke_cert ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_revoke_cert Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Looks up the GUID string for a tech id. The caller's UserGUID also goes out in slot 1
        /// before the reply replaces it.
        /// </summary>
        public int mob_get_GUID_by_tech_id(
            INTERNAL_TECH_ID UserTechID,
            ref string UserGUID)
        {
            try
            {
                object[] arguments =
                {
                    UserTechID,
                    UserGUID
                };
        
                // Request 23. If this throws, UserGUID keeps the value the caller passed in.
                int rc = m_Helper.RpcRequest(23, arguments);

                // UserGUID may come back null if the helper puts null in slot 1. A cast of null to
                // string gives no error.
                UserGUID = (string)arguments[1];
                    StdLog.SL.Write(LogEventType.Dump, "mob_get_GUID_by_tech_id ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_GUID_by_tech_id Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Like mob_task_status but with a third output, task_int_val, in slot 3.
        /// </summary>
        public int mob_int_task_status_2(
            uint task,
            ref uint on,
            ref int task_time,
            ref int task_int_val)
        {
            try
            {
                object[] arguments =
                {
                    task,
                    on,
                    task_time,
                    task_int_val
                };
        
                // Request 24. Its ty array repeats mob_task_status_S_ty and appends one more entry
                // for the added slot.
                int rc = m_Helper.RpcRequest(24, arguments);

                // There are three out-values here, in slots 1 to 3. Each is cast to the exact
                // declared type of its parameter.
                on = (uint)arguments[1];
                // As in mob_task_status, a failed cast part-way leaves the earlier outputs updated
                // and the later ones as passed in.
                task_time = (int)arguments[2];
                task_int_val = (int)arguments[3];
                    StdLog.SL.Write(LogEventType.Dump, "mob_int_task_status_2 ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_int_task_status_2 Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Same as mob_certificates_refresh_init, with a flags value added in slot 1. Follow it
        /// with mob_certificates_refresh_cont on the same context.
        /// </summary>
        public int mob_certificates_refresh_init_ex(
            CONTEXT context,
            uint flags)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    flags
                };
        
                // Request 25. Its ty array starts with the same two entries as
                // mob_certificates_refresh_init_S_ty, so the context field is encoded the same
                // way.
                int rc = m_Helper.RpcRequest(25, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_init_ex ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_certificates_refresh_init_ex Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Sends a level, an event id and a string of 16-bit units with its length. Nothing is read
        /// back.
        /// </summary>
        public int mob_event_log_insert(
            int log_level,
            int log_event_id,
            UInt16[] event_log_str,
            int event_log_str_len)
        {
            try
            {
                // event_log_str is an array of 16-bit units and goes out with its own length.
                // Nothing here checks that length against the array size.
                object[] arguments =
                {
                    log_level,
                    log_event_id,
                    event_log_str,
                    event_log_str_len
                };
        
                // Request 26. In its descriptor the string field spans four ty entries, positions
                // 2 to 5, per idx {0, 1, 2, 6}.
                int rc = m_Helper.RpcRequest(26, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_event_log_insert ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_event_log_insert Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Starts an object-ID listing with two extra flags in slots 1 and 2. Continue it with
        /// mob_get_CertIDs_from_objects_cont_ex.
        /// </summary>
        public int mob_get_CertIDs_from_objects_init_ex(
            CONTEXT context,
            uint orderByFlag,
            uint retriveContentFlag)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    orderByFlag,
                    retriveContentFlag
                };
        
                // Request 27. Its descriptor has three 4-byte slots.
                int rc = m_Helper.RpcRequest(27, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_init_ex ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_init_ex Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// The _ex continuation: it fills OBJECT_RECS_IDS_EX entries, whose layout is 52 bytes each
        /// against 28 for OBJECT_RECS_IDS.
        /// </summary>
        public int mob_get_CertIDs_from_objects_cont_ex(
            CONTEXT context,
            OBJECT_RECS_IDS_EX[] ObjectRecsIdsEx,
            ref uint NumOfObjectRecsIds)
        {
            try
            {
                object[] arguments =
                {
                    context,
                    ObjectRecsIdsEx,
                    NumOfObjectRecsIds
                };
        
                // Request 28. Its ty array differs from mob_get_CertIDs_from_objects_cont_S_ty
                // only at position 6, the entry that belongs to the array field.
                int rc = m_Helper.RpcRequest(28, arguments);

                // The count again comes from slot 2, after the array in slot 1.
                NumOfObjectRecsIds = (uint)arguments[2];
                    StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_cont_ex ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_get_CertIDs_from_objects_cont_ex Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// Extends mob_revoke_cert with a serial-number string and an issuer DN of 16-bit units
        /// plus its length.
        /// </summary>
        public int mob_revoke_cert_ex(
            byte[] Certificate,
            int CertificateLen,
            INTERNAL_TECH_ID UserTechID,
            int RequestID,
            string CertSerialNumber,
            UInt16[] IssuerSubjectDN,
            uint IssuerSubjectDNLen)
        {
            try
            {
                // Seven slots match the seven idx entries of mob_revoke_cert_ex_S. Both length
                // parameters, CertificateLen and IssuerSubjectDNLen, are the caller's
                // responsibility to keep consistent with their arrays.
                object[] arguments =
                {
                    Certificate,
                    CertificateLen,
                    UserTechID,
                    RequestID,
                    CertSerialNumber,
                    IssuerSubjectDN,
                    IssuerSubjectDNLen
                };
        
                // Request 29, the last entry of functions. Nothing is read back.
                int rc = m_Helper.RpcRequest(29, arguments);

                    StdLog.SL.Write(LogEventType.Dump, "mob_revoke_cert_ex ends. rc=" + rc);

                return rc;
            }
            catch (Exception e)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_revoke_cert_ex Exception occured. " + e.ToString());
                return 124;
            }
        }
    
        /// <summary>
        /// This is the shared helper for all calls on the socket given to the constructor. One Rpc
        /// instance owns it.
        /// </summary>
        private RpcHelper m_Helper;

        /// <summary>
        /// The helper gets the static structures and functions tables. Those are built once per
        /// type, before this constructor can run.
        /// </summary>
        public Rpc(DSASSLSocket s)
        {
            // A new helper is built for each instance, so instances on different sockets have
            // separate helpers but read the same static tables.
            m_Helper = new RpcHelper(structures, functions, s);
        }

        /// <summary>
        /// Each _dsp array holds field offsets followed by one extra final entry, which is the
        /// total size. For example, {0, 1024} is one field at offset 0 in a 1024-byte record, and
        /// {0, 4, 8, 12, 16} is four 4-byte fields in 16 bytes. So a dsp array is always one longer
        /// than its idx array.
        /// </summary>
        private static UInt16[] LARGE_CONTEXT_dsp = {0, 1024 };
        /// <summary>
        /// One 8-byte field.
        /// </summary>
        private static UInt16[] INTERNAL_TECH_ID_dsp = {0, 8 };
        /// <summary>
        /// Five fields sized 512, 4, 64, 4 and 4 bytes, taken as differences of neighbouring
        /// offsets: 512 - 0, 516 - 512, 580 - 516, 584 - 580 and 588 - 584, for 588 in all.
        /// </summary>
        private static UInt16[] USER_RECORD_EXTENSION_dsp = {0, 512, 516, 580, 584, 588 };
        /// <summary>
        /// There are sixteen fields, ending at 1932 bytes. That matches the count of 16 given in
        /// the structures table.
        /// </summary>
        private static UInt16[] USER_DIRECTORY_RECORD_dsp = {0, 40, 44, 556, 560, 1072, 1076, 1140, 1144, 1400, 1404, 1660, 1664, 1920, 1924, 1928, 1932 };
        /// <summary>
        /// One 250-byte field, against 1024 for LARGE_CONTEXT, so the two context types have
        /// different layouts and are not interchangeable.
        /// </summary>
        private static UInt16[] CONTEXT_dsp = {0, 250 };
        /// <summary>
        /// Four 4-byte fields; all three usn descriptors share this layout.
        /// </summary>
        private static UInt16[] mob_usn_get_by_row_id_S_dsp = {0, 4, 8, 12, 16 };
        private static UInt16[] mob_usn_update_by_row_id_S_dsp = {0, 4, 8, 12, 16 };
        private static UInt16[] mob_usn_insert_S_dsp = {0, 4, 8, 12, 16 };
        /// <summary>
        /// Three 4-byte fields, 12 bytes, one per mob_user_write argument.
        /// </summary>
        private static UInt16[] mob_user_write_S_dsp = {0, 4, 8, 12 };
        /// <summary>
        /// One 4-byte field.
        /// </summary>
        private static UInt16[] mob_user_delete_S_dsp = {0, 4 };
        private static UInt16[] mob_certificates_refresh_init_S_dsp = {0, 4 };
        /// <summary>
        /// Two 4-byte fields: the context and the count.
        /// </summary>
        private static UInt16[] mob_certificates_refresh_cont_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_licence_check_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_start_full_sync_S_dsp = {0, 4 };
        private static UInt16[] mob_delete_zombie_users_cont_S_dsp = {0, 4, 8 };
        /// <summary>
        /// Three 4-byte fields for task, on and task_time.
        /// </summary>
        private static UInt16[] mob_task_status_S_dsp = {0, 4, 8, 12 };
        private static UInt16[] mob_int_task_set_S_dsp = {0, 4, 8, 12 };
        private static UInt16[] mob_delete_zombie_users_init_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_user_set_logon_state_by_GUID_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_wait_for_CA_to_be_online_S_dsp = {0, 4, 8 };
        /// <summary>
        /// These are seven fields, for a total of 2084 bytes. The count is 7 in structures.
        /// </summary>
        private static UInt16[] CERTREQ_DATA_dsp = {0, 8, 16, 24, 28, 32, 2080, 2084 };
        /// <summary>
        /// Five fields sized 8, 8, 8, 4 and 4, totalling 32. These offsets are the same as the
        /// first five of CERTREQ_DATA_dsp.
        /// </summary>
        private static UInt16[] PENDING_RECS_IDS_dsp = {0, 8, 16, 24, 28, 32 };
        /// <summary>
        /// Five fields sized 8, 8, 4, 4 and 4, for 28 bytes.
        /// </summary>
        private static UInt16[] OBJECT_RECS_IDS_dsp = {0, 8, 16, 20, 24, 28 };
        private static UInt16[] mob_cert_reqs_get_init_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_cert_reqs_get_cont_S_dsp = {0, 4, 8, 12 };
        private static UInt16[] mob_cert_reqs_delete_S_dsp = {0, 4 };
        private static UInt16[] mob_process_pending_req_S_dsp = {0, 4 };
        private static UInt16[] mob_get_IDs_from_Pending_reqs_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_get_CertIDs_from_objects_init_S_dsp = {0, 4 };
        private static UInt16[] mob_get_CertIDs_from_objects_cont_S_dsp = {0, 4, 8, 12 };
        private static UInt16[] mob_revoke_cert_S_dsp = {0, 4, 8, 12, 16 };
        private static UInt16[] mob_get_GUID_by_tech_id_S_dsp = {0, 4, 8 };
        /// <summary>
        /// Four 4-byte fields, one more than mob_task_status_S_dsp.
        /// </summary>
        private static UInt16[] mob_int_task_status_2_S_dsp = {0, 4, 8, 12, 16 };
        private static UInt16[] mob_certificates_refresh_init_ex_S_dsp = {0, 4, 8 };
        private static UInt16[] mob_event_log_insert_S_dsp = {0, 4, 8, 12, 16 };
        /// <summary>
        /// Three fields sized 28, 20 and 4 bytes, for 52 in all.
        /// </summary>
        private static UInt16[] OBJECT_RECS_IDS_EX_dsp = {0, 28, 48, 52 };
        private static UInt16[] mob_get_CertIDs_from_objects_init_ex_S_dsp = {0, 4, 8, 12 };
        private static UInt16[] mob_get_CertIDs_from_objects_cont_ex_S_dsp = {0, 4, 8, 12 };
        /// <summary>
        /// Seven 4-byte fields, 28 bytes, one per mob_revoke_cert_ex argument.
        /// </summary>
        private static UInt16[] mob_revoke_cert_ex_S_dsp = {0, 4, 8, 12, 16, 20, 24, 28 };
        /// <summary>
        /// Each _ty array encodes field types and can hold more entries than there are fields. The
        /// matching _idx array gives the start position in _ty for each field, so the two arrays
        /// must be edited together.
        /// </summary>
        private static UInt16[] LARGE_CONTEXT_ty = {321, 3, 3, 1124 };
        /// <summary>
        /// One field starting at ty position 0, so all four LARGE_CONTEXT_ty entries belong to it.
        /// </summary>
        private static UInt16[] LARGE_CONTEXT_idx = { 0 };
        private static UInt16[] INTERNAL_TECH_ID_ty = {65, 108, 108, 108 };
        /// <summary>
        /// One field whose encoding starts at position 0 and uses all four entries of
        /// INTERNAL_TECH_ID_ty.
        /// </summary>
        private static UInt16[] INTERNAL_TECH_ID_idx = { 0 };
        private static UInt16[] USER_RECORD_EXTENSION_ty = {81, 12, 12, 612, 21, 81, 14, 14, 164, 21, 21 };
        /// <summary>
        /// Trace: starts 0, 4, 5, 9 and 10 over eleven ty entries give field 0 entries 0 to 3,
        /// field 1 entry 4, field 2 entries 5 to 8, field 3 entry 9 and field 4 entry 10.
        /// </summary>
        private static UInt16[] USER_RECORD_EXTENSION_idx = {0, 4, 5, 9, 10};
        private static UInt16[] USER_DIRECTORY_RECORD_ty = {83, 12, 12, 140, 22, 83, 14, 14, 612, 22, 83, 16, 16, 612, 22, 83, 18, 18, 164, 22, 83, 20, 20, 356, 22, 83, 22, 22, 356, 22, 83, 24, 24, 356, 22, 22, 152, 2 };
        /// <summary>
        /// There are sixteen start positions into USER_DIRECTORY_RECORD_ty, one per field. The
        /// last, 36, points at the final two entries of _ty.
        /// </summary>
        private static UInt16[] USER_DIRECTORY_RECORD_idx = {0, 4, 5, 9, 10, 14, 15, 19, 20, 24, 25, 29, 30, 34, 35, 36};
        /// <summary>
        /// Same length and layout as LARGE_CONTEXT_ty; only the last entry differs.
        /// </summary>
        private static UInt16[] CONTEXT_ty = {321, 3, 3, 350 };
        private static UInt16[] CONTEXT_idx = { 0 };
        private static UInt16[] mob_usn_get_by_row_id_S_ty = {20, 676, 676, 736, 2, 2, 228 };
        /// <summary>
        /// Four fields over seven ty entries: fields 0 to 2 take one entry each and field 3 takes
        /// entries 3 to 6.
        /// </summary>
        private static UInt16[] mob_usn_get_by_row_id_S_idx = {0, 1, 2, 3};
        /// <summary>
        /// Identical to mob_usn_insert_S_ty; mob_usn_get_by_row_id_S_ty differs from both at
        /// positions 1 to 3.
        /// </summary>
        private static UInt16[] mob_usn_update_by_row_id_S_ty = {20, 20, 20, 720, 2, 2, 228 };
        private static UInt16[] mob_usn_update_by_row_id_S_idx = {0, 1, 2, 3};
        private static UInt16[] mob_usn_insert_S_ty = {20, 20, 20, 720, 2, 2, 228 };
        private static UInt16[] mob_usn_insert_S_idx = {0, 1, 2, 3};
        private static UInt16[] mob_user_write_S_ty = {664, 3, 21, 680, 1 };
        /// <summary>
        /// Field 0 takes ty entries 0 and 1, field 1 entry 2, and field 2 entries 3 and 4.
        /// </summary>
        private static UInt16[] mob_user_write_S_idx = {0, 2, 3};
        private static UInt16[] mob_user_delete_S_ty = {208, 2, 2, 140 };
        private static UInt16[] mob_user_delete_S_idx = { 0 };
        private static UInt16[] mob_certificates_refresh_init_S_ty = {680, 4 };
        private static UInt16[] mob_certificates_refresh_init_S_idx = { 0 };
        private static UInt16[] mob_certificates_refresh_cont_S_ty = {696, 4, 180 };
        /// <summary>
        /// Field 0 takes ty entries 0 and 1, and field 1 entry 2.
        /// </summary>
        private static UInt16[] mob_certificates_refresh_cont_S_idx = {0, 2};
        private static UInt16[] mob_licence_check_S_ty = {21, 677 };
        private static UInt16[] mob_licence_check_S_idx = {0, 1};
        private static UInt16[] mob_start_full_sync_S_ty = {680, 0 };
        private static UInt16[] mob_start_full_sync_S_idx = { 0 };
        private static UInt16[] mob_delete_zombie_users_cont_S_ty = {696, 0, 181 };
        private static UInt16[] mob_delete_zombie_users_cont_S_idx = {0, 2};
        private static UInt16[] mob_task_status_S_ty = {21, 677, 676 };
        private static UInt16[] mob_task_status_S_idx = {0, 1, 2};
        private static UInt16[] mob_int_task_set_S_ty = {21, 21, 20 };
        private static UInt16[] mob_int_task_set_S_idx = {0, 1, 2};
        private static UInt16[] mob_delete_zombie_users_init_S_ty = {21, 696, 0 };
        /// <summary>
        /// Field 0 takes entry 0 and field 1 takes entries 1 and 2.
        /// </summary>
        private static UInt16[] mob_delete_zombie_users_init_S_idx = {0, 1};
        private static UInt16[] mob_user_set_logon_state_by_GUID_S_ty = {720, 2, 2, 140, 21 };
        /// <summary>
        /// Field 0 takes ty entries 0 to 3, and field 1 entry 4.
        /// </summary>
        private static UInt16[] mob_user_set_logon_state_by_GUID_S_idx = {0, 4};
        private static UInt16[] mob_wait_for_CA_to_be_online_S_ty = {21, 165 };
        private static UInt16[] mob_wait_for_CA_to_be_online_S_idx = {0, 1};
        private static UInt16[] CERTREQ_DATA_ty = {8, 1, 8, 1, 8, 1, 4, 4, 65, 17, 17, 2148, 4 };
        /// <summary>
        /// Seven fields over thirteen ty entries, taking 2, 2, 2, 1, 1, 4 and 1 entries; the widths
        /// sum to 13, the length of CERTREQ_DATA_ty.
        /// </summary>
        private static UInt16[] CERTREQ_DATA_idx = {0, 2, 4, 6, 7, 8, 12};
        /// <summary>
        /// Equal to the first eight entries of CERTREQ_DATA_ty, matching the shared first five
        /// fields noted in PENDING_RECS_IDS_dsp.
        /// </summary>
        private static UInt16[] PENDING_RECS_IDS_ty = {8, 1, 8, 1, 8, 1, 4, 4 };
        private static UInt16[] PENDING_RECS_IDS_idx = {0, 2, 4, 6, 7};
        private static UInt16[] OBJECT_RECS_IDS_ty = {8, 1, 8, 1, 5, 5, 4 };
        /// <summary>
        /// Five fields taking 2, 2, 1, 1 and 1 of the seven ty entries.
        /// </summary>
        private static UInt16[] OBJECT_RECS_IDS_idx = {0, 2, 4, 5, 6};
        private static UInt16[] mob_cert_reqs_get_init_S_ty = {680, 4, 20 };
        private static UInt16[] mob_cert_reqs_get_init_S_idx = {0, 2};
        private static UInt16[] mob_cert_reqs_get_cont_S_ty = {696, 4, 232, 13, 13, 13, 20, 692 };
        /// <summary>
        /// Field 0 takes entries 0 and 1, field 1 entries 2 to 6, and field 2 entry 7.
        /// </summary>
        private static UInt16[] mob_cert_reqs_get_cont_S_idx = {0, 2, 7};
        private static UInt16[] mob_cert_reqs_delete_S_ty = {664, 1 };
        private static UInt16[] mob_cert_reqs_delete_S_idx = { 0 };
        private static UInt16[] mob_process_pending_req_S_ty = {664, 20 };
        private static UInt16[] mob_process_pending_req_S_idx = { 0 };
        private static UInt16[] mob_get_IDs_from_Pending_reqs_S_ty = {232, 12, 12, 12, 21, 693 };
        /// <summary>
        /// Field 0 takes ty entries 0 to 4, and field 1 entry 5.
        /// </summary>
        private static UInt16[] mob_get_IDs_from_Pending_reqs_S_idx = {0, 5};
        private static UInt16[] mob_get_CertIDs_from_objects_init_S_ty = {680, 4 };
        private static UInt16[] mob_get_CertIDs_from_objects_init_S_idx = { 0 };
        /// <summary>
        /// Differs from mob_cert_reqs_get_cont_S_ty only at positions 6 and 7.
        /// </summary>
        private static UInt16[] mob_get_CertIDs_from_objects_cont_S_ty = {696, 4, 232, 13, 13, 13, 22, 693 };
        private static UInt16[] mob_get_CertIDs_from_objects_cont_S_idx = {0, 2, 7};
        private static UInt16[] mob_revoke_cert_S_ty = {209, 12, 12, 12, 20, 664, 1, 20 };
        /// <summary>
        /// Four fields taking 4, 1, 2 and 1 of the eight ty entries.
        /// </summary>
        private static UInt16[] mob_revoke_cert_S_idx = {0, 4, 5, 7};
        private static UInt16[] mob_get_GUID_by_tech_id_S_ty = {664, 1, 736, 2, 2, 140 };
        /// <summary>
        /// Field 0 takes ty entries 0 and 1, and field 1 entries 2 to 5.
        /// </summary>
        private static UInt16[] mob_get_GUID_by_tech_id_S_idx = {0, 2};
        private static UInt16[] mob_int_task_status_2_S_ty = {21, 677, 676, 676 };
        private static UInt16[] mob_int_task_status_2_S_idx = {0, 1, 2, 3};
        private static UInt16[] mob_certificates_refresh_init_ex_S_ty = {680, 4, 21 };
        private static UInt16[] mob_certificates_refresh_init_ex_S_idx = {0, 2};
        private static UInt16[] mob_event_log_insert_S_ty = {22, 22, 211, 14, 14, 356, 22 };
        /// <summary>
        /// Four fields taking 1, 1, 4 and 1 of the seven ty entries.
        /// </summary>
        private static UInt16[] mob_event_log_insert_S_idx = {0, 1, 2, 6};
        private static UInt16[] OBJECT_RECS_IDS_EX_ty = {8, 22, 65, 13, 13, 120, 5 };
        /// <summary>
        /// Three fields taking 2, 4 and 1 of the seven ty entries.
        /// </summary>
        private static UInt16[] OBJECT_RECS_IDS_EX_idx = {0, 2, 6};
        private static UInt16[] mob_get_CertIDs_from_objects_init_ex_S_ty = {680, 4, 21, 21 };
        /// <summary>
        /// The context field takes entries 0 and 1, and each flag takes one entry.
        /// </summary>
        private static UInt16[] mob_get_CertIDs_from_objects_init_ex_S_idx = {0, 2, 3};
        private static UInt16[] mob_get_CertIDs_from_objects_cont_ex_S_ty = {696, 4, 232, 13, 13, 13, 35, 693 };
        private static UInt16[] mob_get_CertIDs_from_objects_cont_ex_S_idx = {0, 2, 7};
        /// <summary>
        /// The first eight entries equal mob_revoke_cert_S_ty, so the first four fields are encoded
        /// as in mob_revoke_cert.
        /// </summary>
        private static UInt16[] mob_revoke_cert_ex_S_ty = {209, 12, 12, 12, 20, 664, 1, 20, 208, 2, 2, 141, 211, 17, 17, 356, 21 };
        /// <summary>
        /// Seven fields taking 4, 1, 2, 1, 4, 4 and 1 entries, which sum to 17, the length of
        /// mob_revoke_cert_ex_S_ty.
        /// </summary>
        private static UInt16[] mob_revoke_cert_ex_S_idx = {0, 4, 5, 7, 8, 12, 16};
        /// <summary>
        /// Each entry's last argument is the field count. It equals the length of that entry's idx
        /// array and is one less than the length of its dsp array. Static fields initialize in text
        /// order, so every array used here must be declared above this table, or it would still be
        /// null when read.
        /// </summary>
        private static STRDESCR[] structures = {
            new STRDESCR(LARGE_CONTEXT_dsp, LARGE_CONTEXT_ty, LARGE_CONTEXT_idx, 1),
            new STRDESCR(INTERNAL_TECH_ID_dsp, INTERNAL_TECH_ID_ty, INTERNAL_TECH_ID_idx, 1),
            new STRDESCR(USER_RECORD_EXTENSION_dsp, USER_RECORD_EXTENSION_ty, USER_RECORD_EXTENSION_idx, 5),
            new STRDESCR(USER_DIRECTORY_RECORD_dsp, USER_DIRECTORY_RECORD_ty, USER_DIRECTORY_RECORD_idx, 16),
            new STRDESCR(CONTEXT_dsp, CONTEXT_ty, CONTEXT_idx, 1),
            new STRDESCR(mob_usn_get_by_row_id_S_dsp, mob_usn_get_by_row_id_S_ty, mob_usn_get_by_row_id_S_idx, 4),
            new STRDESCR(mob_usn_update_by_row_id_S_dsp, mob_usn_update_by_row_id_S_ty, mob_usn_update_by_row_id_S_idx, 4),
            new STRDESCR(mob_usn_insert_S_dsp, mob_usn_insert_S_ty, mob_usn_insert_S_idx, 4),
            new STRDESCR(mob_user_write_S_dsp, mob_user_write_S_ty, mob_user_write_S_idx, 3),
            new STRDESCR(mob_user_delete_S_dsp, mob_user_delete_S_ty, mob_user_delete_S_idx, 1),
            new STRDESCR(mob_certificates_refresh_init_S_dsp, mob_certificates_refresh_init_S_ty, mob_certificates_refresh_init_S_idx, 1),
            new STRDESCR(mob_certificates_refresh_cont_S_dsp, mob_certificates_refresh_cont_S_ty, mob_certificates_refresh_cont_S_idx, 2),
            new STRDESCR(mob_licence_check_S_dsp, mob_licence_check_S_ty, mob_licence_check_S_idx, 2),
            new STRDESCR(mob_start_full_sync_S_dsp, mob_start_full_sync_S_ty, mob_start_full_sync_S_idx, 1),
            new STRDESCR(mob_delete_zombie_users_cont_S_dsp, mob_delete_zombie_users_cont_S_ty, mob_delete_zombie_users_cont_S_idx, 2),
            new STRDESCR(mob_task_status_S_dsp, mob_task_status_S_ty, mob_task_status_S_idx, 3),
            new STRDESCR(mob_int_task_set_S_dsp, mob_int_task_set_S_ty, mob_int_task_set_S_idx, 3),
            new STRDESCR(mob_delete_zombie_users_init_S_dsp, mob_delete_zombie_users_init_S_ty, mob_delete_zombie_users_init_S_idx, 2),
            new STRDESCR(mob_user_set_logon_state_by_GUID_S_dsp, mob_user_set_logon_state_by_GUID_S_ty, mob_user_set_logon_state_by_GUID_S_idx, 2),
            new STRDESCR(mob_wait_for_CA_to_be_online_S_dsp, mob_wait_for_CA_to_be_online_S_ty, mob_wait_for_CA_to_be_online_S_idx, 2),
            new STRDESCR(CERTREQ_DATA_dsp, CERTREQ_DATA_ty, CERTREQ_DATA_idx, 7),
            new STRDESCR(PENDING_RECS_IDS_dsp, PENDING_RECS_IDS_ty, PENDING_RECS_IDS_idx, 5),
            new STRDESCR(OBJECT_RECS_IDS_dsp, OBJECT_RECS_IDS_ty, OBJECT_RECS_IDS_idx, 5),
            new STRDESCR(mob_cert_reqs_get_init_S_dsp, mob_cert_reqs_get_init_S_ty, mob_cert_reqs_get_init_S_idx, 2),
            new STRDESCR(mob_cert_reqs_get_cont_S_dsp, mob_cert_reqs_get_cont_S_ty, mob_cert_reqs_get_cont_S_idx, 3),
            new STRDESCR(mob_cert_reqs_delete_S_dsp, mob_cert_reqs_delete_S_ty, mob_cert_reqs_delete_S_idx, 1),
            new STRDESCR(mob_process_pending_req_S_dsp, mob_process_pending_req_S_ty, mob_process_pending_req_S_idx, 1),
            new STRDESCR(mob_get_IDs_from_Pending_reqs_S_dsp, mob_get_IDs_from_Pending_reqs_S_ty, mob_get_IDs_from_Pending_reqs_S_idx, 2),
            new STRDESCR(mob_get_CertIDs_from_objects_init_S_dsp, mob_get_CertIDs_from_objects_init_S_ty, mob_get_CertIDs_from_objects_init_S_idx, 1),
            new STRDESCR(mob_get_CertIDs_from_objects_cont_S_dsp, mob_get_CertIDs_from_objects_cont_S_ty, mob_get_CertIDs_from_objects_cont_S_idx, 3),
            new STRDESCR(mob_revoke_cert_S_dsp, mob_revoke_cert_S_ty, mob_revoke_cert_S_idx, 4),
            new STRDESCR(mob_get_GUID_by_tech_id_S_dsp, mob_get_GUID_by_tech_id_S_ty, mob_get_GUID_by_tech_id_S_idx, 2),
            new STRDESCR(mob_int_task_status_2_S_dsp, mob_int_task_status_2_S_ty, mob_int_task_status_2_S_idx, 4),
            new STRDESCR(mob_certificates_refresh_init_ex_S_dsp, mob_certificates_refresh_init_ex_S_ty, mob_certificates_refresh_init_ex_S_idx, 2),
            new STRDESCR(mob_event_log_insert_S_dsp, mob_event_log_insert_S_ty, mob_event_log_insert_S_idx, 4),
            new STRDESCR(OBJECT_RECS_IDS_EX_dsp, OBJECT_RECS_IDS_EX_ty, OBJECT_RECS_IDS_EX_idx, 3),
            new STRDESCR(mob_get_CertIDs_from_objects_init_ex_S_dsp, mob_get_CertIDs_from_objects_init_ex_S_ty, mob_get_CertIDs_from_objects_init_ex_S_idx, 3),
            new STRDESCR(mob_get_CertIDs_from_objects_cont_ex_S_dsp, mob_get_CertIDs_from_objects_cont_ex_S_ty, mob_get_CertIDs_from_objects_cont_ex_S_idx, 3),
            new STRDESCR(mob_revoke_cert_ex_S_dsp, mob_revoke_cert_ex_S_ty, mob_revoke_cert_ex_S_idx, 7),
        };   
        /// <summary>
        /// Entry order is the request number passed to RpcRequest in each method, from 0 to 29.
        /// Each entry's RpcStructures value names the descriptor for that call, and the string
        /// gives the call and interface name.
        /// </summary>
        private static FDESCR[] functions = {
            new FDESCR(5183, RpcStructures.mob_usn_get_by_row_id_S, 0, RpcFunctions.mob_usn_get_by_row_id, "mob_usn_get_by_row_id", "mobinternal"),
            new FDESCR(1231, RpcStructures.mob_usn_update_by_row_id_S, 0, RpcFunctions.mob_usn_update_by_row_id, "mob_usn_update_by_row_id", "mobinternal"),
            new FDESCR(1231, RpcStructures.mob_usn_insert_S, 0, RpcFunctions.mob_usn_insert, "mob_usn_insert", "mobinternal"),
            new FDESCR(22245, RpcStructures.mob_user_write_S, 0, RpcFunctions.mob_user_write, "mob_user_write", "mobinternal"),
            new FDESCR(351, RpcStructures.mob_user_delete_S, 0, RpcFunctions.mob_user_delete, "mob_user_delete", "mobinternal"),
            new FDESCR(1360, RpcStructures.mob_certificates_refresh_init_S, 0, RpcFunctions.mob_certificates_refresh_init, "mob_certificates_refresh_init", "mobinternal"),
            new FDESCR(2933, RpcStructures.mob_certificates_refresh_cont_S, 0, RpcFunctions.mob_certificates_refresh_cont, "mob_certificates_refresh_cont", "mobinternal"),
            new FDESCR(718, RpcStructures.mob_licence_check_S, 0, RpcFunctions.mob_licence_check, "mob_licence_check", "mobinternal"),
            new FDESCR(2130, RpcStructures.mob_start_full_sync_S, 0, RpcFunctions.mob_start_full_sync, "mob_start_full_sync", "mobinternal"),
            new FDESCR(4474, RpcStructures.mob_delete_zombie_users_cont_S, 0, RpcFunctions.mob_delete_zombie_users_cont, "mob_delete_zombie_users_cont", "mobinternal"),
            new FDESCR(2113, RpcStructures.mob_task_status_S, 0, RpcFunctions.mob_task_status, "mob_task_status", "mobinternal"),
            new FDESCR(145, RpcStructures.mob_int_task_set_S, 0, RpcFunctions.mob_int_task_set, "mob_int_task_set", "mobinternal"),
            new FDESCR(2188, RpcStructures.mob_delete_zombie_users_init_S, 0, RpcFunctions.mob_delete_zombie_users_init, "mob_delete_zombie_users_init", "mobinternal"),
            new FDESCR(1748, RpcStructures.mob_user_set_logon_state_by_GUID_S, 0, RpcFunctions.mob_user_set_logon_state_by_GUID, "mob_user_set_logon_state_by_GUID", "mobinternal"),
            new FDESCR(206, RpcStructures.mob_wait_for_CA_to_be_online_S, 0, RpcFunctions.mob_wait_for_CA_to_be_online, "mob_wait_for_CA_to_be_online", "mobinternal"),
            new FDESCR(2741, RpcStructures.mob_cert_reqs_get_init_S, 0, RpcFunctions.mob_cert_reqs_get_init, "mob_cert_reqs_get_init", "mobinternal"),
            new FDESCR(39490, RpcStructures.mob_cert_reqs_get_cont_S, 0, RpcFunctions.mob_cert_reqs_get_cont, "mob_cert_reqs_get_cont", "mobinternal"),
            new FDESCR(1053, RpcStructures.mob_cert_reqs_delete_S, 0, RpcFunctions.mob_cert_reqs_delete, "mob_cert_reqs_delete", "mobinternal"),
            new FDESCR(49805, RpcStructures.mob_process_pending_req_S, 0, RpcFunctions.mob_process_pending_req, "mob_process_pending_req", "mobinternal"),
            new FDESCR(23582, RpcStructures.mob_get_IDs_from_Pending_reqs_S, 0, RpcFunctions.mob_get_IDs_from_Pending_reqs, "mob_get_IDs_from_Pending_reqs", "mobinternal"),
            new FDESCR(1360, RpcStructures.mob_get_CertIDs_from_objects_init_S, 0, RpcFunctions.mob_get_CertIDs_from_objects_init, "mob_get_CertIDs_from_objects_init", "mobinternal"),
            new FDESCR(25958, RpcStructures.mob_get_CertIDs_from_objects_cont_S, 0, RpcFunctions.mob_get_CertIDs_from_objects_cont, "mob_get_CertIDs_from_objects_cont", "mobinternal"),
            new FDESCR(4167, RpcStructures.mob_revoke_cert_S, 0, RpcFunctions.mob_revoke_cert, "mob_revoke_cert", "mobinternal"),
            new FDESCR(2987, RpcStructures.mob_get_GUID_by_tech_id_S, 0, RpcFunctions.mob_get_GUID_by_tech_id, "mob_get_GUID_by_tech_id", "mobinternal"),
            new FDESCR(4903, RpcStructures.mob_int_task_status_2_S, 0, RpcFunctions.mob_int_task_status_2, "mob_int_task_status_2", "mobinternal"),
            new FDESCR(2742, RpcStructures.mob_certificates_refresh_init_ex_S, 0, RpcFunctions.mob_certificates_refresh_init_ex, "mob_certificates_refresh_init_ex", "mobinternal"),
            new FDESCR(1475, RpcStructures.mob_event_log_insert_S, 0, RpcFunctions.mob_event_log_insert, "mob_event_log_insert", "mobinternal"),
            new FDESCR(5506, RpcStructures.mob_get_CertIDs_from_objects_init_ex_S, 0, RpcFunctions.mob_get_CertIDs_from_objects_init_ex, "mob_get_CertIDs_from_objects_init_ex", "mobinternal"),
            new FDESCR(19059, RpcStructures.mob_get_CertIDs_from_objects_cont_ex_S, 0, RpcFunctions.mob_get_CertIDs_from_objects_cont_ex, "mob_get_CertIDs_from_objects_cont_ex", "mobinternal"),
            new FDESCR(35978, RpcStructures.mob_revoke_cert_ex_S, 0, RpcFunctions.mob_revoke_cert_ex, "mob_revoke_cert_ex", "mobinternal"),
        };   
    }
}
