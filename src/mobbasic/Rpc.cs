/*
 * Client-side stubs for the mobbasic remote calls, each sent through an RpcHelper built on the
 * DSASSLSocket handed to the constructor. Static tables at the bottom drive every call. The second
 * value of each FDESCR in functions selects a STRDESCR in structures, and each STRDESCR bundles a
 * _dsp, a _ty and an _idx array with a field count. Every stub builds an object array whose length
 * equals that layout's field count, in the same order, and passes its own position in functions as
 * the call number. The object-find, software-update, CA-info and Kerberos groups pass one CONTEXT
 * or LARGE_CONTEXT object from call to call, so the caller keeps it and passes it again. All
 * instances share the static tables; only the helper and its socket belong to one instance.
 */
using System;
using Com.DocuSign.DSA.Rpc;

namespace Com.DocuSign.DSA.mobbasic
{
    /// <summary>
    /// Client stubs for the mobbasic remote calls. Each method packs its arguments into an object
    /// array in declared order and sends it through RpcHelper by a call number. It copies any ref
    /// results back from that same array, logs the return code and returns it. Any exception is
    /// logged and turned into 124.
    /// </summary>
    public class Rpc
    {
        /// <summary>
        /// Built once in the constructor from the static structures and functions tables and the
        /// socket given there. Every stub calls through it.
        /// </summary>
        private RpcHelper    m_Helper;

        /// <summary>
        /// Call number 0 matches position 0 in functions, which names structures[6], mob_login__S,
        /// with one field.
        /// </summary>
        public int   mob_login_(ref Int32 last_restore_time)
        {
            // The array is built inside the try, so an exception at any step reaches the same
            // catch, even one thrown before RpcRequest runs.
            try
            {
              // last_restore_time is boxed here. The value the caller sees afterwards comes only
              // from param[0] as the helper leaves it, not from this box.
              object[] param = new object[]{       last_restore_time};
              // 0 is this stub's position in functions; that entry's fourth value is 16, so the
              // number passed here is not that value. rc is passed through unchanged, so if the
              // remote side itself returns 124 the caller cannot tell it apart from the local
              // exception path.
              int rc = m_Helper.RpcRequest(0, param);
              // The cast to Int32 throws if the helper puts some other type in param[0]. That
              // lands in the catch, so last_restore_time keeps the caller's value and 124 is
              // returned.
              last_restore_time = (Int32)param[0];
              // The "ends" line is written only after the copy-back succeeds. A failed cast skips
              // it, and only the exception line is logged.
              StdLog.SL.Write(LogEventType.Dump, "mob_login_ ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // Every exception, whether from the helper or from a cast during copy-back, ends
              // here with the same fixed code 124. The exception text goes only to the Dump log.
              StdLog.SL.Write(LogEventType.Dump, "mob_login_ Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 1 matches functions[1] and structures[7], which has two fields: buffer and
        /// buffer_len.
        /// </summary>
        public int   mob_random_get(ref byte[] buffer, Int32 buffer_len)
        {
            try
            {
              // buffer_len travels as a boxed Int32 by value, so whatever the helper leaves at
              // param[1] is dropped and only the array at param[0] comes back. A null buffer is
              // sent as null, and a null copied back gives a null buffer rather than an exception.
              object[] param = new object[]{       buffer,       buffer_len};
              int rc = m_Helper.RpcRequest(1, param);
              // The caller's buffer reference is replaced by whatever array the helper leaves in
              // param[0]. It may be a different array from the one passed in.
              buffer = (byte[])param[0];
              StdLog.SL.Write(LogEventType.Dump, "mob_random_get ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // If the helper throws, buffer keeps the reference the caller passed, because the
              // assignment after RpcRequest never ran.
              StdLog.SL.Write(LogEventType.Dump, "mob_random_get Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 2 matches functions[2] and structures[8], with six fields in the order of
        /// the array below. Nothing is copied back, so only rc reports the result.
        /// </summary>
        public int   mob_RSA_generate(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] exponent, Int32 exponent_len, UInt32 flags)
        {
            try
            {
              // exponent goes out as the caller's own array reference and is not read back. Writes
              // the helper makes into its elements would show in the caller's array, but a
              // replacement array left in param[3] would not. key_size is Int32 here, while
              // mob_RSA_get_public returns key_size as UInt32.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       flags};
              int rc = m_Helper.RpcRequest(2, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_generate ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_generate Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 3 matches structures[9], which has seven fields. private_key is sent as the
        /// last field.
        /// </summary>
        public int   mob_RSA_write(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] exponent, Int32 exponent_len, UInt32 flags, byte[] private_key)
        {
            try
            {
              // Apart from private_key at index 6, these elements line up with mob_RSA_generate's
              // array. Their layouts agree too: the first nine _ty entries are equal and both _idx
              // arrays begin 0, 1, 2, 3, 7, 8.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       flags,       private_key};
              int rc = m_Helper.RpcRequest(3, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_write ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_write Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 4 matches structures[10], which has seven fields. Only positions 2 to 6 are
        /// copied back. The two ids are inputs only.
        /// </summary>
        public int   mob_RSA_get_public(UInt32 key_store_id, UInt32 key_file_id, ref UInt32 key_size, ref byte[] exponent, ref UInt32 exponent_len, ref byte[] modulus, ref UInt32 flags)
        {
            try
            {
              // The order of the array must match the copy-back indexes below. Moving an argument
              // without changing the param[n] reads would assign the wrong values or fail the
              // casts.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       modulus,       flags};
              // The ref values at positions 2 to 6 are placed in the array before the call, so the
              // caller's current key_size, exponent, exponent_len, modulus and flags are sent
              // along with the two ids.
              int rc = m_Helper.RpcRequest(4, param);
              // Unboxing needs exactly UInt32 at positions 2, 4 and 6. A boxed Int32 there throws
              // InvalidCastException, even when the value fits, and the call ends with 124. A null
              // at 2, 4 or 6 throws as well, while a null at 3 or 5 gives a null array.
              key_size = (UInt32)param[2];
              exponent = (byte[])param[3];
              exponent_len = (UInt32)param[4];
              modulus = (byte[])param[5];
              flags = (UInt32)param[6];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_get_public ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // A throw during copy-back leaves the earlier ref targets already updated. For
              // example, a wrong type at param[4] leaves key_size and exponent changed, but
              // exponent_len, modulus and flags stay as the caller passed them.
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_get_public Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 5 matches structures[11], which has five fields. Only clear, at position 4,
        /// is read back.
        /// </summary>
        public int   mob_RSA_decrypt(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] cipher, ref byte[] clear)
        {
            try
            {
              // clear is placed at index 4 with its current value, so the caller's array, or null,
              // goes out in that slot. cipher at index 3 is sent only.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       cipher,       clear};
              int rc = m_Helper.RpcRequest(5, param);
              // A null at param[4] yields a null clear without an exception, so a normal rc can
              // arrive together with a null clear, and nothing here catches that.
              clear = (byte[])param[4];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 6 matches structures[12]. context is passed without ref, so any state the
        /// call sets must live inside that CONTEXT object, which mob_object_find_cont then
        /// receives.
        /// </summary>
        public int   mob_object_find_init(UInt32 store_id, CONTEXT  context)
        {
            try
            {
              object[] param = new object[]{       store_id,       context};
              int rc = m_Helper.RpcRequest(6, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // The helper may have changed the context before it threw; this path neither
              // restores nor clears it.
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 7 matches structures[13], which has three fields. objects_list is not copied
        /// back, so any entries the helper fills must be written into the array the caller passed.
        /// Only num_of_objects is returned by ref.
        /// </summary>
        public int   mob_object_find_cont(CONTEXT  context, OBJECT_DB_STRUCT  []objects_list, ref Int32 num_of_objects)
        {
            try
            {
              // objects_list goes out as the caller's array reference, so its length is whatever
              // the caller allocated. num_of_objects is sent with its current value in the same
              // slot that is read back.
              object[] param = new object[]{       context,       objects_list,       num_of_objects};
              int rc = m_Helper.RpcRequest(7, param);
              // Read from position 2, the third element, which matches num_of_objects in the array
              // above.
              num_of_objects = (Int32)param[2];
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_cont ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // On an exception, num_of_objects keeps the value the caller passed in, which is
              // also the value that was sent.
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_cont Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 8 matches structures[14], which has four fields. Nothing is copied back.
        /// </summary>
        public int   mob_object_write(UInt32 store_id, UInt32 object_id, byte[] data, Int32 data_len)
        {
            try
            {
              // data_len is taken as given and is not compared with data.Length here. Both travel
              // as separate elements, at indexes 3 and 2.
              object[] param = new object[]{       store_id,       object_id,       data,       data_len};
              int rc = m_Helper.RpcRequest(8, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_write ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_write Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 9 matches structures[15], which has two fields.
        /// </summary>
        public int   mob_object_delete(UInt32 store_id, UInt32 object_id)
        {
            try
            {
              // Both ids are boxed UInt32 values and nothing is read back, so the caller learns
              // the outcome only through the returned int.
              object[] param = new object[]{       store_id,       object_id};
              int rc = m_Helper.RpcRequest(9, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_delete ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_delete Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 10 matches structures[16]. Its type table is the same as
        /// mob_object_delete's, but it is a separate entry with its own remote number in functions.
        /// </summary>
        public int   mob_RSA_key_delete(UInt32 key_store_id, UInt32 key_file_id)
        {
            try
            {
              object[] param = new object[]{       key_store_id,       key_file_id};
              // Calls 9 and 10 build arrays of the same shape, and layouts 15 and 16 carry equal
              // _dsp, _ty and _idx arrays. A wrong number here would still form a valid request
              // and would not fail locally.
              int rc = m_Helper.RpcRequest(10, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_key_delete ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_key_delete Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 11 matches structures[17]. server_info is passed without ref, so any result
        /// appears only inside the SERVER_INFO object given.
        /// </summary>
        public int   mob_get_server_info(SERVER_INFO server_info)
        {
            try
            {
              // If server_info is null, null is placed in the array and handed on; this method
              // does not check it.
              object[] param = new object[]{       server_info};
              int rc = m_Helper.RpcRequest(11, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_get_server_info ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_server_info Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 12 matches structures[18], which has three fields. sw_update_rec and context
        /// are passed as objects, with no copy-back.
        /// </summary>
        public int   mob_sw_update_init(UInt32 version, SW_UPDATE_REC  sw_update_rec, CONTEXT  context)
        {
            try
            {
              // version is a single boxed UInt32 here. The two-field VERSION layout at
              // structures[3] is a separate entry; this call uses structures[18], which names
              // version with one _ty entry.
              object[] param = new object[]{       version,       sw_update_rec,       context};
              int rc = m_Helper.RpcRequest(12, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_sw_update_init ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_sw_update_init Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 13 matches structures[19]. The context from mob_sw_update_init is passed in.
        /// buffer and buffer_len are replaced from positions 1 and 2.
        /// </summary>
        public int   mob_sw_update_cont(CONTEXT  context, ref byte[] buffer, ref UInt32 buffer_len)
        {
            try
            {
              object[] param = new object[]{       context,       buffer,       buffer_len};
              int rc = m_Helper.RpcRequest(13, param);
              // Because context takes index 0, buffer and buffer_len are one position later than
              // in mob_random_get. buffer_len is unboxed as UInt32, unlike mob_random_get's Int32
              // length.
              buffer = (byte[])param[1];
              buffer_len = (UInt32)param[2];
              StdLog.SL.Write(LogEventType.Dump, "mob_sw_update_cont ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // After a 124, buffer and buffer_len still hold what the caller passed in, so that
              // previous content must not be mistaken for new data.
              StdLog.SL.Write(LogEventType.Dump, "mob_sw_update_cont Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 14 matches structures[20], which has seven fields. user_tech_id is placed
        /// first, so every later field sits one position after its place in mob_RSA_generate.
        /// </summary>
        public int   mob_RSA_generate_ex(BASIC_TECH_ID  user_tech_id, UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] exponent, Int32 exponent_len, UInt32 flags)
        {
            try
            {
              // user_tech_id is a BASIC_TECH_ID object, so the helper receives the caller's
              // instance. The other six values are boxed copies that the caller never sees again.
              object[] param = new object[]{       user_tech_id,       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       flags};
              int rc = m_Helper.RpcRequest(14, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_generate_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_generate_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 15 matches structures[21], which has eight fields. user_tech_id comes first.
        /// </summary>
        public int   mob_RSA_write_ex(BASIC_TECH_ID  user_tech_id, UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] exponent, Int32 exponent_len, UInt32 flags, byte[] private_key)
        {
            try
            {
              // Compared with mob_RSA_write's array, every element is shifted right by one, so
              // private_key is at index 7 here rather than 6.
              object[] param = new object[]{       user_tech_id,       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       flags,       private_key};
              int rc = m_Helper.RpcRequest(15, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_write_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_write_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 16 matches structures[22], which has eight fields. Because user_tech_id is
        /// first, the copy-back indexes run from 3 to 7, one higher than in mob_RSA_get_public.
        /// </summary>
        public int   mob_RSA_get_public_ex(BASIC_TECH_ID  user_tech_id, UInt32 key_store_id, UInt32 key_file_id, ref UInt32 key_size, ref byte[] exponent, ref UInt32 exponent_len, ref byte[] modulus, ref UInt32 flags)
        {
            try
            {
              object[] param = new object[]{       user_tech_id,       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       modulus,       flags};
              // functions[16] selects structures[22], whose _idx 0, 2, 3, 4, 5, 9, 10, 14 is
              // mob_RSA_get_public's 0, 1, 2, 3, 7, 8, 12 raised by 2, with a leading 0 for the
              // two-entry user_tech_id run.
              int rc = m_Helper.RpcRequest(16, param);
              key_size = (UInt32)param[3];
              exponent = (byte[])param[4];
              exponent_len = (UInt32)param[5];
              modulus = (byte[])param[6];
              flags = (UInt32)param[7];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_get_public_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              // A throw inside RpcRequest leaves all five ref outputs unchanged; a throw during
              // copy-back leaves only those before the failing index updated.
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_get_public_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 17 matches structures[23], which has six fields. clear is read from position
        /// 5.
        /// </summary>
        public int   mob_RSA_decrypt_ex(BASIC_TECH_ID  user_tech_id, UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] cipher, ref byte[] clear)
        {
            try
            {
              object[] param = new object[]{       user_tech_id,       key_store_id,       key_file_id,       key_size,       cipher,       clear};
              // structures[23] _idx 0, 2, 3, 4, 5, 9 is mob_RSA_decrypt's 0, 1, 2, 3, 7 raised by
              // 2, after the leading 0 for user_tech_id.
              int rc = m_Helper.RpcRequest(17, param);
              clear = (byte[])param[5];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 18 points at functions[18]. That entry reuses structure index 12 and the
        /// same first value as mob_object_find_init, but has its own remote number. Unlike the
        /// other _ex calls, it takes no user_tech_id.
        /// </summary>
        public int   mob_object_find_init_ex(UInt32 store_id, CONTEXT context)
        {
            try
            {
              // This array has exactly the shape of mob_object_find_init's, so only the number 18
              // passed on the next line sends it to the other functions entry.
              object[] param = new object[]{       store_id,       context};
              int rc = m_Helper.RpcRequest(18, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 19 matches structures[24], which has five fields. Nothing is copied back.
        /// </summary>
        public int   mob_object_write_ex(BASIC_TECH_ID  user_tech_id, UInt32 store_id, UInt32 object_id, byte[] data, Int32 data_len)
        {
            try
            {
              object[] param = new object[]{       user_tech_id,       store_id,       object_id,       data,       data_len};
              // structures[24] _idx 0, 2, 3, 4, 8 is mob_object_write's 0, 1, 2, 6 raised by 2,
              // after the leading 0 for user_tech_id.
              int rc = m_Helper.RpcRequest(19, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_write_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_write_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 20 matches structures[25], which has three fields.
        /// </summary>
        public int   mob_object_delete_ex(BASIC_TECH_ID  user_tech_id, UInt32 store_id, UInt32 object_id)
        {
            try
            {
              object[] param = new object[]{       user_tech_id,       store_id,       object_id};
              // In structures[25] _idx 0, 2, 3, user_tech_id takes _ty entries 0 and 1, and each
              // id takes one entry after it.
              int rc = m_Helper.RpcRequest(20, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_delete_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_delete_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 21 matches structures[26]. Its type table equals that of
        /// mob_object_delete_ex, but the remote number differs.
        /// </summary>
        public int   mob_RSA_key_delete_ex(BASIC_TECH_ID  user_tech_id, UInt32 key_store_id, UInt32 key_file_id)
        {
            try
            {
              object[] param = new object[]{       user_tech_id,       key_store_id,       key_file_id};
              // As with calls 9 and 10, functions entries 20 and 21 carry the same first value,
              // 0x8b2. The call number and the fourth value, 65 against 66, tell them apart.
              int rc = m_Helper.RpcRequest(21, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_key_delete_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_key_delete_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 22 matches structures[28]. structures[27] is the USER_GROUP_REC layout, not
        /// a call. user_group_list is not copied back. Only num_user_groups at position 0 is read
        /// back.
        /// </summary>
        public int   mob_groups_get(ref int  num_user_groups, USER_GROUP_REC  []user_group_list)
        {
            try
            {
              // num_user_groups goes out first, so the caller's current count is sent in the same
              // slot that is read back.
              object[] param = new object[]{       num_user_groups,       user_group_list};
              int rc = m_Helper.RpcRequest(22, param);
              // The cast is to Int32, the same type as the ref int parameter. A boxed value of any
              // other integer type would throw, so 124 is returned and num_user_groups is left
              // unchanged.
              num_user_groups = (Int32)param[0];
              StdLog.SL.Write(LogEventType.Dump, "mob_groups_get ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_groups_get Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 23 matches structures[29], which has three fields. The GUID string and the
        /// credential bytes are sent. Only rc reports the outcome.
        /// </summary>
        public int   mob_authenticate(String GUID, byte[] credential, UInt32 credential_len)
        {
            try
            {
              // GUID and credential are placed as they are. A null in either is forwarded as null,
              // since no argument is checked before the request.
              object[] param = new object[]{       GUID,       credential,       credential_len};
              int rc = m_Helper.RpcRequest(23, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 24 matches structures[31]. It takes a LARGE_CONTEXT, whose layout is
        /// structures[30], instead of the smaller CONTEXT.
        /// </summary>
        public int   mob_get_CA_info_init(LARGE_CONTEXT  context, UInt32 flags)
        {
            try
            {
              object[] param = new object[]{       context,       flags};
              // structures[31] names context in two _ty entries and flags in one. The
              // LARGE_CONTEXT layout at structures[30] has one field, like CONTEXT's, but its _dsp
              // is 0 and 1024 instead of 0 and 250.
              int rc = m_Helper.RpcRequest(24, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_info_init ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_info_init Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 25 matches structures[32], which has four fields. buffer, buffer_len and
        /// status are read back from positions 1 to 3. status is a separate value from rc.
        /// </summary>
        public int   mob_get_CA_info_cont(LARGE_CONTEXT  context, ref byte[] buffer, ref Int32 buffer_len, ref Int32 status)
        {
            try
            {
              object[] param = new object[]{       context,       buffer,       buffer_len,       status};
              int rc = m_Helper.RpcRequest(25, param);
              // The three ref values come back in order 1, 2, 3. If param[3] holds the wrong boxed
              // type, buffer and buffer_len have already been updated when 124 is returned.
              buffer = (byte[])param[1];
              buffer_len = (Int32)param[2];
              status = (Int32)param[3];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_info_cont ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_info_cont Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 26 matches structures[33]. Both arguments are outputs only and are read back
        /// from positions 0 and 1.
        /// </summary>
        public int   mob_get_last_extended_error(ref Int32 err_source, ref Int32 err_val)
        {
            try
            {
              // Both slots carry the caller's current values out. The helper's values replace them
              // only if the request and both casts complete.
              object[] param = new object[]{       err_source,       err_val};
              int rc = m_Helper.RpcRequest(26, param);
              // err_source is assigned before err_val, so a wrong type at index 1 leaves
              // err_source updated and err_val unchanged.
              err_source = (Int32)param[0];
              err_val = (Int32)param[1];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_last_extended_error ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_last_extended_error Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 27 matches structures[34], which has nine fields. server_info at position 0
        /// is not copied back. The eight scalars and the string come from positions 1 to 8.
        /// </summary>
        public int   mob_get_server_info_ex(SERVER_INFO server_info, ref Int32 install_status, ref Int32 server_kind, ref Int32 directory_kind, ref UInt32 sub_directory_kind, ref Int32 auth_mode, ref Int32 auth_mode2, ref Int32 cluster_id, ref String sspi_peer_name)
        {
            try
            {
              // server_info at index 0 is the caller's object. The eight ref values follow in
              // parameter order at indexes 1 to 8.
              object[] param = new object[]{       server_info,       install_status,       server_kind,       directory_kind,       sub_directory_kind,       auth_mode,       auth_mode2,       cluster_id,       sspi_peer_name};
              int rc = m_Helper.RpcRequest(27, param);
              // The copy-back runs in array order. If one cast throws partway through, the ref
              // values assigned before it keep their new values and the rest keep the caller's
              // values, while 124 is returned.
              install_status = (Int32)param[1];
              server_kind = (Int32)param[2];
              directory_kind = (Int32)param[3];
              // sub_directory_kind is the only UInt32 among these outputs. Its cast fails on a
              // boxed Int32, while its neighbours fail on anything but Int32.
              sub_directory_kind = (UInt32)param[4];
              auth_mode = (Int32)param[5];
              auth_mode2 = (Int32)param[6];
              cluster_id = (Int32)param[7];
              // If the helper leaves null in param[8], the cast to String yields null rather than
              // throwing.
              sspi_peer_name = (String)param[8];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_server_info_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_server_info_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 28 matches structures[35], which has three fields. buffer is a char array
        /// here, not bytes. flags is an input only.
        /// </summary>
        public int   mob_get_CA_publication_info(ref char []buffer, ref Int32 buffer_len, UInt32 flags)
        {
            try
            {
              object[] param = new object[]{       buffer,       buffer_len,       flags};
              int rc = m_Helper.RpcRequest(28, param);
              // buffer is a char array, so param[0] must come back as char[]. A byte[] there fails
              // the cast, unlike in the byte-buffer calls.
              buffer = (char[])param[0];
              // flags at index 2 is sent but not read back, so only buffer and buffer_len change
              // for the caller.
              buffer_len = (Int32)param[1];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_publication_info ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_CA_publication_info Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 29 matches structures[36], which has seven fields. The PIN is sent as UInt16
        /// units with its own length. Only clear, at position 4, is read back.
        /// </summary>
        public int   mob_RSA_SSCD_decrypt(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] cipher, ref byte[] clear, UInt16 []PIN, Int32 PIN_len)
        {
            try
            {
              // PIN goes at index 5 and PIN_len at 6. clear keeps index 4, as in mob_RSA_decrypt,
              // so the first five elements line up with that call, and both layouts share their
              // first eleven _ty entries and _idx 0, 1, 2, 3, 7.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       cipher,       clear,       PIN,       PIN_len};
              int rc = m_Helper.RpcRequest(29, param);
              clear = (byte[])param[4];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_SSCD_decrypt ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_SSCD_decrypt Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 30 matches structures[37], which has ten fields. PIN and PUK each travel
        /// with their own length field.
        /// </summary>
        public int   mob_RSA_SSCD_generate(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] exponent, Int32 exponent_len, UInt32 flags, UInt16 []PIN, Int32 PIN_len, UInt16 []PUK, Int32 PUK_len)
        {
            try
            {
              // The first six elements match mob_RSA_generate's array, and PIN, PIN_len, PUK and
              // PUK_len are appended at indexes 6 to 9. structures[37] likewise starts with the
              // nine _ty entries of mob_RSA_generate_S_ty.
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       exponent,       exponent_len,       flags,       PIN,       PIN_len,       PUK,       PUK_len};
              int rc = m_Helper.RpcRequest(30, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_SSCD_generate ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_SSCD_generate Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 31 matches structures[38], which has four fields. Nothing is read back.
        /// </summary>
        public int   mob_SSCD_enroll(UInt16 []PIN, Int32 PIN_len, UInt16 []PUK, Int32 PUK_len)
        {
            try
            {
              // PIN and PUK go out as references with their lengths given separately. Nothing here
              // compares PIN_len with PIN.Length or PUK_len with PUK.Length.
              object[] param = new object[]{       PIN,       PIN_len,       PUK,       PUK_len};
              int rc = m_Helper.RpcRequest(31, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_enroll ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_enroll Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 32 matches structures[39], which has seven fields. is_puk is sent as an
        /// Int32 flag. Whether old_p and new_p hold a PIN or a PUK depends on it.
        /// </summary>
        public int   mob_SSCD_pin_change(UInt32 key_store_id, UInt32 key_file_id, Int32 is_puk, UInt16 []old_p, Int32 old_p_len, UInt16 []new_p, Int32 new_p_len)
        {
            try
            {
              // is_puk is sent as an Int32 value at index 2 and is not examined here; it sits
              // between the ids and the two credential pairs.
              object[] param = new object[]{       key_store_id,       key_file_id,       is_puk,       old_p,       old_p_len,       new_p,       new_p_len};
              int rc = m_Helper.RpcRequest(32, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_pin_change ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_pin_change Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 33 matches structures[40], which has six fields.
        /// </summary>
        public int   mob_SSCD_pin_unlock(UInt32 key_store_id, UInt32 key_file_id, UInt16 []PUK, Int32 PUK_len, UInt16 []new_PIN, Int32 new_PIN_len)
        {
            try
            {
              // Unlike mob_SSCD_pin_change, there is no flag. PUK is at index 2 and new_PIN at
              // index 4, each followed by its length.
              object[] param = new object[]{       key_store_id,       key_file_id,       PUK,       PUK_len,       new_PIN,       new_PIN_len};
              int rc = m_Helper.RpcRequest(33, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_pin_unlock ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_SSCD_pin_unlock Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 34 matches structures[41], which has four fields. Class and Orign are sent
        /// before the context.
        /// </summary>
        public int   mob_object_find_init_3(UInt32 store_id, UInt32 Class, UInt32 Orign, CONTEXT  context)
        {
            try
            {
              // context moves from index 1 in mob_object_find_init to index 3 here. structures[41]
              // _idx 0, 1, 2, 3 matches this, with context's run at _ty entries 3 and 4.
              object[] param = new object[]{       store_id,       Class,       Orign,       context};
              int rc = m_Helper.RpcRequest(34, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init_3 ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_object_find_init_3 Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 35 matches structures[42]. The parameter is named rc, so the call's own
        /// result is held in rc1. The log line and the return value use rc1, not the out value.
        /// </summary>
        public int   mob_get_thread_rc(ref Int32 rc)
        {
            try
            {
              object[] param = new object[]{       rc};
              int rc1 = m_Helper.RpcRequest(35, param);
              // The out value is unboxed as Int32 into the parameter rc, while the request result
              // stays in rc1. A failed cast returns 124 and leaves rc as the caller passed it.
              rc = (Int32)param[0];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_thread_rc ends. rc=" + rc1);
              return rc1;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_thread_rc Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 36 matches structures[43], which has eight fields. domain and username are
        /// UInt16 arrays, each with an explicit length. Nothing is read back.
        /// </summary>
        public int   mob_authenticate_ex(Int32 dialog_type, String GUID, UInt16 []domain, Int32 domain_len, UInt16 []username, Int32 username_len, byte[] credential, UInt32 credential_len)
        {
            try
            {
              // domain and username travel as UInt16 arrays, with their lengths at indexes 3 and
              // 5. credential and credential_len close the array at 6 and 7.
              object[] param = new object[]{       dialog_type,       GUID,       domain,       domain_len,       username,       username_len,       credential,       credential_len};
              int rc = m_Helper.RpcRequest(36, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 37 matches structures[44], which has seven fields. signature is read from
        /// position 6.
        /// </summary>
        public int   mob_RSA_sign(UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, Int32 hash_alg, byte[] message, Int32 message_len, ref byte[] signature)
        {
            try
            {
              object[] param = new object[]{       key_store_id,       key_file_id,       key_size,       hash_alg,       message,       message_len,       signature};
              int rc = m_Helper.RpcRequest(37, param);
              // signature is the last of seven elements, and hash_alg at index 3 is an Int32 sent
              // as given. A null left at param[6] gives a null signature without an exception.
              signature = (byte[])param[6];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_sign ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_sign Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 38 matches structures[45], which has three fields. user_GUID is input only.
        /// The two statuses come from positions 1 and 2.
        /// </summary>
        public int   mob_get_user_keys_status(String user_GUID, ref Int32 user_cert_status, ref Int32 cert_request_status)
        {
            try
            {
              // user_GUID at index 0 is not read back. Both statuses come back as Int32, so a
              // boxed UInt32 in either slot fails the cast.
              object[] param = new object[]{       user_GUID,       user_cert_status,      cert_request_status};
              int rc = m_Helper.RpcRequest(38, param);
              user_cert_status = (Int32)param[1];
              cert_request_status = (Int32)param[2];
              StdLog.SL.Write(LogEventType.Dump, "mob_get_user_keys_status ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_get_user_keys_status Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 39 matches structures[46], which has ten fields. The first eight mirror
        /// mob_authenticate_ex. reply and reply_len are added at positions 8 and 9.
        /// </summary>
        public int   mob_authenticate_ex2(Int32 dialog_type, String GUID, UInt16[] domain, Int32 domain_len, UInt16[] username, Int32 username_len, byte[] credential, UInt32 credential_len, ref byte[] reply, ref UInt32 reply_len)
        {
            try
            {
              object[] param = new object[]{       dialog_type,       GUID,       domain,       domain_len,       username,       username_len,       credential,       credential_len,       reply,       reply_len};
              int rc = m_Helper.RpcRequest(39, param);
              // reply and reply_len at 8 and 9 are the only outputs. reply_len is unboxed as
              // UInt32, and reply is assigned first, so a wrong type at 9 leaves reply already
              // replaced.
              reply = (byte[])param[8];
              reply_len = (UInt32)param[9];
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex2 ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex2 Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 40 matches structures[47]. Its type table equals that of
        /// mob_get_CA_info_init, but the remote number is different.
        /// </summary>
        public int   mob_check_Kerberos_ticket_init(LARGE_CONTEXT  context, UInt32 Flags)
        {
            try
            {
              object[] param = new object[]{       context,       Flags};
              // functions[40] carries the same first value, 0x10F6, as functions[24] for
              // mob_get_CA_info_init. Its fourth value differs: 85 against 69.
              int rc = m_Helper.RpcRequest(40, param);
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_init ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_init Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 41 matches structures[48], which has six fields. BufferIn is input only.
        /// BufferOut, BufferOutLen and Status come from positions 3 to 5.
        /// </summary>
        public int   mob_check_Kerberos_ticket_cont(LARGE_CONTEXT  context, byte[] BufferIn, Int32 BufferInLen, ref byte[] BufferOut, ref Int32 BufferOutLen, ref UInt32 Status)
        {
            try
            {
              object[] param = new object[]{       context,       BufferIn,       BufferInLen,       BufferOut,       BufferOutLen,       Status};
              int rc = m_Helper.RpcRequest(41, param);
              BufferOut = (byte[])param[3];
              // BufferOutLen is Int32 while Status is UInt32, so each slot must come back boxed as
              // exactly that type. A mismatch at param[5] leaves BufferOut and BufferOutLen
              // already updated.
              BufferOutLen = (Int32)param[4];
              Status = (UInt32)param[5];
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_cont ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_cont Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 42 matches structures[49], which has three fields. It uses the same
        /// LARGE_CONTEXT as the init and cont calls.
        /// </summary>
        public int   mob_check_Kerberos_ticket_end(LARGE_CONTEXT  context, ref byte[] BufferOut, ref Int32 BufferOutLen)
        {
            try
            {
              object[] param = new object[]{       context,       BufferOut,       BufferOutLen};
              // structures[49] matches the first three fields of mob_get_CA_info_cont's layout.
              // Its _ty equals that layout's first seven entries, and its _idx 0, 2, 6 is that
              // _idx without the final 7.
              int rc = m_Helper.RpcRequest(42, param);
              BufferOut = (byte[])param[1];
              BufferOutLen = (Int32)param[2];
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_end ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_check_Kerberos_ticket_end Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 43 matches structures[50], which has nine fields. clear is read from
        /// position 8, after the two strings and the flags.
        /// </summary>
        public int   mob_RSA_decrypt_ex2(BASIC_TECH_ID  user_tech_id, String application_name, String additional_info, UInt32 flags, UInt32 key_store_id, UInt32 key_file_id, Int32 key_size, byte[] cipher, ref byte[] clear)
        {
            try
            {
              // application_name and additional_info are placed as given at indexes 1 and 2, ahead
              // of flags at 3. A null string is forwarded as null.
              object[] param = new object[]{       user_tech_id,       application_name,       additional_info,       flags,       key_store_id,       key_file_id,       key_size,       cipher,       clear};
              int rc = m_Helper.RpcRequest(43, param);
              // In structures[50] _idx 0, 2, 6, 10, 11, 12, 13, 14, 18, user_tech_id takes two _ty
              // entries and each string takes four, so flags starts at entry 10 and clear at 18.
              clear = (byte[])param[8];
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt_ex2 ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_RSA_decrypt_ex2 Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 44 matches structures[51], which has four fields. OCSP and OCSP_len come
        /// from positions 2 and 3.
        /// </summary>
        public int   mob_OCSP_get_by_cert(byte[] cert, Int32 cert_len, ref byte[] OCSP, ref Int32 OCSP_len)
        {
            try
            {
              // cert_len is sent separately from cert and is not compared with its length here.
              object[] param = new object[]{       cert,       cert_len,       OCSP,       OCSP_len};
              int rc = m_Helper.RpcRequest(44, param);
              // OCSP is cast to byte[] and OCSP_len to Int32. A null OCSP from the helper passes
              // the cast, but a null OCSP_len does not.
              OCSP = (byte[])param[2];
              OCSP_len = (Int32)param[3];
              StdLog.SL.Write(LogEventType.Dump, "mob_OCSP_get_by_cert ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_OCSP_get_by_cert Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 45 matches structures[52], which has nine fields. token and token_len come
        /// from positions 7 and 8.
        /// </summary>
        public int   mob_generate_login_token(byte[] ext_credential, UInt32 ext_credential_len, UInt32 expiration_time, UInt32 token_kind, String audience, UInt32 purposes, UInt32 flags, ref byte[] token, ref Int32 token_len)
        {
            try
            {
              // expiration_time, token_kind, purposes and flags go out as boxed UInt32 inputs.
              // audience is a String at index 4, between token_kind and purposes.
              object[] param = new object[]{       ext_credential,       ext_credential_len,       expiration_time,       token_kind,       audience,       purposes,       flags,       token,       token_len};
              int rc = m_Helper.RpcRequest(45, param);
              // token and token_len are the last two slots, 7 and 8. A failed cast on token_len
              // leaves token already replaced.
              token = (byte[])param[7];
              token_len = (Int32)param[8];
              StdLog.SL.Write(LogEventType.Dump, "mob_generate_login_token ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_generate_login_token Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Call number 46 matches structures[53], which has twelve fields. It is
        /// mob_authenticate_ex2 with flags and flags_str placed before reply, so reply moves to
        /// positions 10 and 11.
        /// </summary>
        public int   mob_authenticate_ex3(Int32 dialog_type, String GUID, UInt16[] domain, Int32 domain_len, UInt16[] username, Int32 username_len, byte[] credential, UInt32 credential_len, UInt32 flags, String flags_str, ref byte[] reply, ref UInt32 reply_len)
        {
            try
            {
              // The first eight elements are the same as mob_authenticate_ex2's. flags and
              // flags_str are inserted at indexes 8 and 9, before reply.
              object[] param = new object[]{       dialog_type,       GUID,       domain,       domain_len,       username,       username_len,       credential,       credential_len,       flags,       flags_str,       reply,       reply_len};
              int rc = m_Helper.RpcRequest(46, param);
              // structures[53] _idx begins with the same eight entries as structures[46], from 0
              // to 19. It then puts flags at 20 and flags_str at 21 to 24, so reply starts at 25
              // rather than 20.
              reply = (byte[])param[10];
              reply_len = (UInt32)param[11];
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex3 ends. rc=" + rc);
              return rc;
            }
            catch (Exception exc)
            {
              StdLog.SL.Write(LogEventType.Dump, "mob_authenticate_ex3 Exception occured. " + exc.ToString());
              return 124;
            }
        }

        /// <summary>
        /// Static fields are set before any instance exists, so structures and functions are filled
        /// before RpcHelper receives them here.
        /// </summary>
        public Rpc(DSASSLSocket s)
        {
            // Every instance passes the same static structures and functions arrays; only the
            // socket differs. m_Helper is assigned nowhere else, so the stubs rely on this
            // constructor having run.
            m_Helper = new RpcHelper(structures, functions, s);
        }

        /// <summary>
        /// Each _dsp array holds one more entry than the field count given for its layout in
        /// structures. For example, BASIC_TECH_ID has 1 field and 2 entries.
        /// </summary>
        static private ushort[] BASIC_TECH_ID_dsp = new ushort[] {
            0,
            8
        };
    
        /// <summary>
        /// CONTEXT and LARGE_CONTEXT each have one field. Their _dsp arrays differ only in the
        /// second entry: 250 here against 1024.
        /// </summary>
        static private ushort[] CONTEXT_dsp = new ushort[] {
            0,
            250
        };
    
        /// <summary>
        /// Six fields give seven entries. The steps are 8, 8, 4, 4, 4 and 4, so unlike the per-call
        /// arrays these are not evenly spaced.
        /// </summary>
        static private ushort[] OBJECT_DB_STRUCT_dsp = new ushort[] {
            0,
            8,
            16,
            20,
            24,
            28,
            32
        };
    
        /// <summary>
        /// Two fields, three entries, spaced 4 apart.
        /// </summary>
        static private ushort[] VERSION_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        /// <summary>
        /// Four fields, five entries. The gaps are 8, 8, 16 and 4.
        /// </summary>
        static private ushort[] SERVER_INFO_dsp = new ushort[] {
            0,
            8,
            16,
            32,
            36
        };
    
        /// <summary>
        /// Five fields, six entries. The step from 12 to 140 is 128, while every other step is 4.
        /// </summary>
        static private ushort[] SW_UPDATE_REC_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            140,
            144
        };
    
        /// <summary>
        /// Per-call layouts are named after the call with _S. Their _dsp steps by 4 for each
        /// argument: mob_login_ has one argument and entries 0 and 4.
        /// </summary>
        static private ushort[] mob_login__S_dsp = new ushort[] {
            0,
            4
        };
    
        /// <summary>
        /// Two arguments, so three entries with the last equal to 2 × 4.
        /// </summary>
        static private ushort[] mob_random_get_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        /// <summary>
        /// Six arguments, so seven entries ending at 24, which is 6 × 4.
        /// </summary>
        static private ushort[] mob_RSA_generate_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24
        };
    
        /// <summary>
        /// Seven arguments, ending at 28. This array holds the same values as
        /// mob_RSA_get_public_S_dsp, which also has seven.
        /// </summary>
        static private ushort[] mob_RSA_write_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        static private ushort[] mob_RSA_get_public_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        static private ushort[] mob_RSA_decrypt_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20
        };
    
        /// <summary>
        /// Same values as every other two-argument _S_dsp, for example mob_object_delete's and
        /// mob_RSA_key_delete's.
        /// </summary>
        static private ushort[] mob_object_find_init_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        static private ushort[] mob_object_find_cont_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        static private ushort[] mob_object_write_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16
        };
    
        static private ushort[] mob_object_delete_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        static private ushort[] mob_RSA_key_delete_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        /// <summary>
        /// One argument, so two entries like mob_login__S_dsp, even though its _ty holds two
        /// entries.
        /// </summary>
        static private ushort[] mob_get_server_info_S_dsp = new ushort[] {
            0,
            4
        };
    
        static private ushort[] mob_sw_update_init_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        static private ushort[] mob_sw_update_cont_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        /// <summary>
        /// One more argument than mob_RSA_generate, so eight entries ending at 28 instead of 24.
        /// </summary>
        static private ushort[] mob_RSA_generate_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        static private ushort[] mob_RSA_write_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32
        };
    
        static private ushort[] mob_RSA_get_public_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32
        };
    
        static private ushort[] mob_RSA_decrypt_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24
        };
    
        static private ushort[] mob_object_write_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20
        };
    
        static private ushort[] mob_object_delete_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        static private ushort[] mob_RSA_key_delete_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        /// <summary>
        /// This describes a plain layout rather than a call: four fields, five entries, with gaps
        /// of 8, 40, 128 and 4.
        /// </summary>
        static private ushort[] USER_GROUP_REC_dsp = new ushort[] {
            0,
            8,
            48,
            176,
            180
        };
    
        static private ushort[] mob_groups_get_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        static private ushort[] mob_authenticate_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        /// <summary>
        /// Two entries for its single field. The second entry, 1024, is the largest value in any
        /// _dsp array here.
        /// </summary>
        static private ushort[] LARGE_CONTEXT_dsp = new ushort[] {
            0,
            1024
        };
    
        static private ushort[] mob_get_CA_info_init_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        static private ushort[] mob_get_CA_info_cont_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16
        };
    
        static private ushort[] mob_get_last_extended_error_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        /// <summary>
        /// Nine arguments, ten entries ending at 36.
        /// </summary>
        static private ushort[] mob_get_server_info_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36
        };
    
        static private ushort[] mob_get_CA_publication_info_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        static private ushort[] mob_RSA_SSCD_decrypt_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        /// <summary>
        /// Ten arguments, eleven entries ending at 40; the same values as
        /// mob_authenticate_ex2_S_dsp, which also has ten.
        /// </summary>
        static private ushort[] mob_RSA_SSCD_generate_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36,
            40
        };
    
        static private ushort[] mob_SSCD_enroll_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16
        };
    
        static private ushort[] mob_SSCD_pin_change_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        static private ushort[] mob_SSCD_pin_unlock_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24
        };
    
        static private ushort[] mob_object_find_init_3_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16
        };
    
        /// <summary>
        /// One argument, so the same two entries as mob_login__S_dsp and mob_get_server_info_S_dsp.
        /// </summary>
        static private ushort[] mob_get_thread_rc_S_dsp = new ushort[] {
            0,
            4
        };
    
        static private ushort[] mob_authenticate_ex_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32
        };
    
        static private ushort[] mob_RSA_sign_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28
        };
    
        static private ushort[] mob_get_user_keys_status_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        static private ushort[] mob_authenticate_ex2_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36,
            40
        };
    
        static private ushort[] mob_check_Kerberos_ticket_init_S_dsp = new ushort[] {
            0,
            4,
            8
        };
    
        static private ushort[] mob_check_Kerberos_ticket_cont_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24
        };
    
        static private ushort[] mob_check_Kerberos_ticket_end_S_dsp = new ushort[] {
            0,
            4,
            8,
            12
        };
    
        /// <summary>
        /// Nine arguments, equal entry for entry to mob_get_server_info_ex_S_dsp and
        /// mob_generate_login_token_S_dsp.
        /// </summary>
        static private ushort[] mob_RSA_decrypt_ex2_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36
        };
    
        static private ushort[] mob_OCSP_get_by_cert_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16
        };
    
        static private ushort[] mob_generate_login_token_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36
        };
    
        /// <summary>
        /// Twelve arguments, the most of any call, so thirteen entries ending at 48.
        /// </summary>
        static private ushort[] mob_authenticate_ex3_S_dsp = new ushort[] {
            0,
            4,
            8,
            12,
            16,
            20,
            24,
            28,
            32,
            36,
            40,
            44,
            48
        };
    
        // Structure types
        static private ushort[] BASIC_TECH_ID_ty = new ushort[] {
            0x41, 0x6c, 0x6c, 0x6c
        };
    
        /// <summary>
        /// Each _idx array has one entry per field, pointing to where that field starts in the
        /// matching _ty array. Its length must equal the count given in structures.
        /// </summary>
        static private ushort[] BASIC_TECH_ID_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// Four entries for one field, so CONTEXT_idx is the single entry 0 and the field spans all
        /// four. LARGE_CONTEXT_ty differs from this only in its last entry.
        /// </summary>
        static private ushort[] CONTEXT_ty = new ushort[] {
            0x141, 0x3, 0x3, 0x15e
        };
    
        static private ushort[] CONTEXT_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// Eleven entries for six fields. With _idx 0, 2, 4, 5, 6, 10, the fields span 2, 2, 1, 1,
        /// 4 and 1 entries.
        /// </summary>
        static private ushort[] OBJECT_DB_STRUCT_ty = new ushort[] {
            0x28, 0x0, 0x28, 0x0, 0x25, 0x25, 0xe1, 0x10, 0x10, 0x10, 0x34
        };
    
        static private ushort[] OBJECT_DB_STRUCT_idx = new ushort[] {
            0,
            2,
            4,
            5,
            6,
            10
        };
    
        /// <summary>
        /// One entry per field, so VERSION_idx is simply 0 and 1.
        /// </summary>
        static private ushort[] VERSION_ty = new ushort[] {
            0x5, 0x5
        };
    
        static private ushort[] VERSION_idx = new ushort[] {
            0,
            1
        };
    
        /// <summary>
        /// Nine entries. _idx 0, 2, 4, 8 gives the four fields runs of 2, 2, 4 and 1.
        /// </summary>
        static private ushort[] SERVER_INFO_ty = new ushort[] {
            0x8, 0x3, 0x8, 0x3, 0x40, 0x2, 0x2, 0x74, 0x5
        };
    
        static private ushort[] SERVER_INFO_idx = new ushort[] {
            0,
            2,
            4,
            8
        };
    
        /// <summary>
        /// Eight entries. With _idx 0, 1, 2, 3, 7, the fourth field takes entries 3 to 6 and the
        /// others one each.
        /// </summary>
        static private ushort[] SW_UPDATE_REC_ty = new ushort[] {
            0x5, 0x5, 0x5, 0x40, 0x2, 0x2, 0xe4, 0x5
        };
    
        static private ushort[] SW_UPDATE_REC_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7
        };
    
        /// <summary>
        /// A single entry for the single ref argument.
        /// </summary>
        static private ushort[] mob_login__S_ty = new ushort[] {
            0x2b4
        };
    
        static private ushort[] mob_login__S_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// Five entries: buffer takes 0 to 3 and buffer_len takes entry 4, as the _idx 0, 4
        /// records.
        /// </summary>
        static private ushort[] mob_random_get_S_ty = new ushort[] {
            0x2e1, 0xc, 0xc, 0xc, 0x14
        };
    
        static private ushort[] mob_random_get_S_idx = new ushort[] {
            0,
            4
        };
    
        /// <summary>
        /// Nine entries. exponent, the fourth argument, spans entries 3 to 6, and the other five
        /// arguments take one each.
        /// </summary>
        static private ushort[] mob_RSA_generate_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d1, 0xf, 0xf, 0xf, 0x14, 0x15
        };
    
        static private ushort[] mob_RSA_generate_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            8
        };
    
        /// <summary>
        /// The first nine entries equal mob_RSA_generate_S_ty; entries 9 to 12 add the private_key
        /// run.
        /// </summary>
        static private ushort[] mob_RSA_write_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d1, 0xf, 0xf, 0xf, 0x14, 0x15, 0x2d1, 0xd, 0xd, 0xd
        };
    
        static private ushort[] mob_RSA_write_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            8,
            9
        };
    
        /// <summary>
        /// Thirteen entries. exponent and modulus each span four, at 3 to 6 and 8 to 11, which
        /// matches the _idx steps from 3 to 7 and from 8 to 12.
        /// </summary>
        static private ushort[] mob_RSA_get_public_S_ty = new ushort[] {
            0x15, 0x15, 0x2b5, 0xe1, 0xf, 0xf, 0xf, 0x2b5, 0xe1, 0xd, 0xd, 0xd, 0x2a5
        };
    
        static private ushort[] mob_RSA_get_public_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            8,
            12
        };
    
        /// <summary>
        /// cipher spans 3 to 6 and clear 7 to 10 of these eleven entries.
        /// </summary>
        static private ushort[] mob_RSA_decrypt_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d1, 0xd, 0xd, 0xd, 0x2e1, 0xd, 0xd, 0xd
        };
    
        static private ushort[] mob_RSA_decrypt_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7
        };
    
        /// <summary>
        /// Three entries: store_id at 0, then context across 1 and 2.
        /// </summary>
        static private ushort[] mob_object_find_init_S_ty = new ushort[] {
            0x15, 0x2a8, 0x1
        };
    
        static private ushort[] mob_object_find_init_S_idx = new ushort[] {
            0,
            1
        };
    
        /// <summary>
        /// Eight entries: context at 0 and 1, objects_list at 2 to 6, num_of_objects at 7.
        /// </summary>
        static private ushort[] mob_object_find_cont_S_ty = new ushort[] {
            0x2b8, 0x1, 0xf8, 0xd, 0xd, 0xd, 0x2, 0x2b4
        };
    
        static private ushort[] mob_object_find_cont_S_idx = new ushort[] {
            0,
            2,
            7
        };
    
        /// <summary>
        /// data spans 2 to 5, and data_len takes the last entry, 6.
        /// </summary>
        static private ushort[] mob_object_write_S_ty = new ushort[] {
            0x15, 0x15, 0x2d1, 0xe, 0xe, 0xe, 0x14
        };
    
        static private ushort[] mob_object_write_S_idx = new ushort[] {
            0,
            1,
            2,
            6
        };
    
        /// <summary>
        /// Identical to mob_RSA_key_delete_S_ty below; the two layouts differ only in their place
        /// in structures.
        /// </summary>
        static private ushort[] mob_object_delete_S_ty = new ushort[] {
            0x15, 0x15
        };
    
        static private ushort[] mob_object_delete_S_idx = new ushort[] {
            0,
            1
        };
    
        static private ushort[] mob_RSA_key_delete_S_ty = new ushort[] {
            0x15, 0x15
        };
    
        static private ushort[] mob_RSA_key_delete_S_idx = new ushort[] {
            0,
            1
        };
    
        /// <summary>
        /// Two entries for the one server_info argument, so its _idx is just 0.
        /// </summary>
        static private ushort[] mob_get_server_info_S_ty = new ushort[] {
            0x2a8, 0x4
        };
    
        static private ushort[] mob_get_server_info_S_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// Five entries: version at 0, sw_update_rec at 1 and 2, context at 3 and 4.
        /// </summary>
        static private ushort[] mob_sw_update_init_S_ty = new ushort[] {
            0x15, 0x2a8, 0x5, 0x2a8, 0x1
        };
    
        static private ushort[] mob_sw_update_init_S_idx = new ushort[] {
            0,
            1,
            3
        };
    
        /// <summary>
        /// Seven entries: context at 0 and 1, buffer at 2 to 5, buffer_len at 6.
        /// </summary>
        static private ushort[] mob_sw_update_cont_S_ty = new ushort[] {
            0x2b8, 0x1, 0xe1, 0xd, 0xd, 0xd, 0xb5
        };
    
        static private ushort[] mob_sw_update_cont_S_idx = new ushort[] {
            0,
            2,
            6
        };
    
        /// <summary>
        /// The two-entry user_tech_id run comes first. The rest differs from mob_RSA_generate_S_ty
        /// only in the three repeated entries of the exponent run.
        /// </summary>
        static private ushort[] mob_RSA_generate_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15, 0x14, 0x2d1, 0x10, 0x10, 0x10, 0x14, 0x15
        };
    
        static private ushort[] mob_RSA_generate_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            5,
            9,
            10
        };
    
        /// <summary>
        /// Fifteen entries; private_key's run is 11 to 14.
        /// </summary>
        static private ushort[] mob_RSA_write_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15, 0x14, 0x2d1, 0x10, 0x10, 0x10, 0x14, 0x15, 0x2d1, 0xe, 0xe, 0xe
        };
    
        static private ushort[] mob_RSA_write_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            5,
            9,
            10,
            11
        };
    
        /// <summary>
        /// Fifteen entries, two more than mob_RSA_get_public_S_ty, for the leading user_tech_id
        /// run.
        /// </summary>
        static private ushort[] mob_RSA_get_public_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15, 0x2b5, 0xe1, 0x10, 0x10, 0x10, 0x2b5, 0xe1, 0xe, 0xe, 0xe, 0x2a5
        };
    
        static private ushort[] mob_RSA_get_public_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            5,
            9,
            10,
            14
        };
    
        /// <summary>
        /// Thirteen entries: user_tech_id at 0 and 1, the ids at 2 and 3, key_size at 4, cipher at
        /// 5 to 8, clear at 9 to 12.
        /// </summary>
        static private ushort[] mob_RSA_decrypt_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15, 0x14, 0x2d1, 0xe, 0xe, 0xe, 0x2e1, 0xe, 0xe, 0xe
        };
    
        static private ushort[] mob_RSA_decrypt_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            5,
            9
        };
    
        /// <summary>
        /// Nine entries: user_tech_id at 0 and 1, store_id at 2, object_id at 3, data at 4 to 7,
        /// data_len at 8.
        /// </summary>
        static private ushort[] mob_object_write_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15, 0x2d1, 0xf, 0xf, 0xf, 0x14
        };
    
        static private ushort[] mob_object_write_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            8
        };
    
        /// <summary>
        /// Same values as mob_RSA_key_delete_ex_S_ty below.
        /// </summary>
        static private ushort[] mob_object_delete_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15
        };
    
        static private ushort[] mob_object_delete_ex_S_idx = new ushort[] {
            0,
            2,
            3
        };
    
        static private ushort[] mob_RSA_key_delete_ex_S_ty = new ushort[] {
            0x98, 0x0, 0x15, 0x15
        };
    
        static private ushort[] mob_RSA_key_delete_ex_S_idx = new ushort[] {
            0,
            2,
            3
        };
    
        /// <summary>
        /// Eleven entries for four fields. _idx 0, 2, 6, 10 gives runs of 2, 4, 4 and 1.
        /// </summary>
        static private ushort[] USER_GROUP_REC_ty = new ushort[] {
            0x8, 0x0, 0x40, 0x2, 0x2, 0x8c, 0x40, 0x2, 0x2, 0xe4, 0x5
        };
    
        static private ushort[] USER_GROUP_REC_idx = new ushort[] {
            0,
            2,
            6,
            10
        };
    
        /// <summary>
        /// num_user_groups takes entry 0, and user_group_list takes entries 1 to 5.
        /// </summary>
        static private ushort[] mob_groups_get_S_ty = new ushort[] {
            0x2b4, 0xe8, 0xb, 0xb, 0xb, 0x1b
        };
    
        static private ushort[] mob_groups_get_S_idx = new ushort[] {
            0,
            1
        };
    
        /// <summary>
        /// GUID takes 0 to 3, credential 4 to 7, and credential_len 8.
        /// </summary>
        static private ushort[] mob_authenticate_S_ty = new ushort[] {
            0xd0, 0x2, 0x2, 0x8c, 0xd1, 0xd, 0xd, 0x264, 0x15
        };
    
        static private ushort[] mob_authenticate_S_idx = new ushort[] {
            0,
            4,
            8
        };
    
        /// <summary>
        /// One field over four entries, as for CONTEXT.
        /// </summary>
        static private ushort[] LARGE_CONTEXT_ty = new ushort[] {
            0x141, 0x3, 0x3, 0x464
        };
    
        static private ushort[] LARGE_CONTEXT_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// context takes 0 and 1, flags takes 2. The values are the same as
        /// mob_check_Kerberos_ticket_init_S_ty.
        /// </summary>
        static private ushort[] mob_get_CA_info_init_S_ty = new ushort[] {
            0x2a8, 0x1e, 0x15
        };
    
        static private ushort[] mob_get_CA_info_init_S_idx = new ushort[] {
            0,
            2
        };
    
        /// <summary>
        /// context takes 0 and 1, buffer 2 to 5, buffer_len 6, and status 7.
        /// </summary>
        static private ushort[] mob_get_CA_info_cont_S_ty = new ushort[] {
            0x2b8, 0x1e, 0xe1, 0xd, 0xd, 0xd, 0x2b4, 0x2a4
        };
    
        static private ushort[] mob_get_CA_info_cont_S_idx = new ushort[] {
            0,
            2,
            6,
            7
        };
    
        /// <summary>
        /// One entry per argument, and the two entries are equal, as are the two Int32 output
        /// types.
        /// </summary>
        static private ushort[] mob_get_last_extended_error_S_ty = new ushort[] {
            0x2a4, 0x2a4
        };
    
        static private ushort[] mob_get_last_extended_error_S_idx = new ushort[] {
            0,
            1
        };
    
        /// <summary>
        /// server_info takes 0 and 1, each of the seven numeric outputs one entry from 2 to 8, and
        /// sspi_peer_name takes 9 to 12.
        /// </summary>
        static private ushort[] mob_get_server_info_ex_S_ty = new ushort[] {
            0x2a8, 0x4, 0x2a4, 0x2a4, 0x2a4, 0x2a5, 0x2a4, 0x2a4, 0x2a4, 0x2e0, 0x2, 0x2, 0x84
        };
    
        static private ushort[] mob_get_server_info_ex_S_idx = new ushort[] {
            0,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            9
        };
    
        /// <summary>
        /// buffer takes 0 to 3, buffer_len 4, and flags 5.
        /// </summary>
        static private ushort[] mob_get_CA_publication_info_S_ty = new ushort[] {
            0xe0, 0xc, 0xc, 0xc, 0x2b4, 0x15
        };
    
        static private ushort[] mob_get_CA_publication_info_S_idx = new ushort[] {
            0,
            4,
            5
        };
    
        /// <summary>
        /// Sixteen entries. The first eleven match mob_RSA_decrypt_S_ty; PIN then takes 11 to 14
        /// and PIN_len 15.
        /// </summary>
        static private ushort[] mob_RSA_SSCD_decrypt_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d1, 0xd, 0xd, 0xd, 0x2e1, 0xd, 0xd, 0xd, 0x2d3, 0x11, 0x11, 0xe4, 0x16
        };
    
        static private ushort[] mob_RSA_SSCD_decrypt_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            11,
            15
        };
    
        /// <summary>
        /// Nineteen entries: the nine of mob_RSA_generate_S_ty, then PIN at 9 to 12, PIN_len at 13,
        /// PUK at 14 to 17, and PUK_len at 18.
        /// </summary>
        static private ushort[] mob_RSA_SSCD_generate_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d1, 0xf, 0xf, 0xf, 0x14, 0x15, 0x2d3, 0x12, 0x12, 0xe4, 0x16, 0x2d3, 0x14, 0x14, 0xe4, 0x16
        };
    
        static private ushort[] mob_RSA_SSCD_generate_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            8,
            9,
            13,
            14,
            18
        };
    
        /// <summary>
        /// PIN takes 0 to 3, PIN_len 4, PUK 5 to 8, and PUK_len 9.
        /// </summary>
        static private ushort[] mob_SSCD_enroll_S_ty = new ushort[] {
            0x2d3, 0xc, 0xc, 0xe4, 0x16, 0xd3, 0xe, 0xe, 0xe4, 0x16
        };
    
        static private ushort[] mob_SSCD_enroll_S_idx = new ushort[] {
            0,
            4,
            5,
            9
        };
    
        /// <summary>
        /// Thirteen entries: the ids at 0 and 1, is_puk at 2, old_p at 3 to 6, old_p_len at 7,
        /// new_p at 8 to 11, new_p_len at 12.
        /// </summary>
        static private ushort[] mob_SSCD_pin_change_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x2d3, 0xf, 0xf, 0xe4, 0x16, 0x2d3, 0x11, 0x11, 0xe4, 0x16
        };
    
        static private ushort[] mob_SSCD_pin_change_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            7,
            8,
            12
        };
    
        /// <summary>
        /// Twelve entries: the ids at 0 and 1, PUK at 2 to 5, PUK_len at 6, new_PIN at 7 to 10,
        /// new_PIN_len at 11.
        /// </summary>
        static private ushort[] mob_SSCD_pin_unlock_S_ty = new ushort[] {
            0x15, 0x15, 0x2d3, 0xe, 0xe, 0xe4, 0x16, 0x2d3, 0x10, 0x10, 0xe4, 0x16
        };
    
        static private ushort[] mob_SSCD_pin_unlock_S_idx = new ushort[] {
            0,
            1,
            2,
            6,
            7,
            11
        };
    
        /// <summary>
        /// Three single entries come first, then the same last two entries as
        /// mob_object_find_init_S_ty for the context.
        /// </summary>
        static private ushort[] mob_object_find_init_3_S_ty = new ushort[] {
            0x15, 0x15, 0x15, 0x2a8, 0x1
        };
    
        static private ushort[] mob_object_find_init_3_S_idx = new ushort[] {
            0,
            1,
            2,
            3
        };
    
        /// <summary>
        /// A single entry for the single argument, rc.
        /// </summary>
        static private ushort[] mob_get_thread_rc_S_ty = new ushort[] {
            0x2a6
        };
    
        static private ushort[] mob_get_thread_rc_S_idx = new ushort[] {
            0
        };
    
        /// <summary>
        /// Twenty entries: dialog_type at 0, GUID at 1 to 4, domain at 5 to 8, domain_len at 9,
        /// username at 10 to 13, username_len at 14, credential at 15 to 18, credential_len at 19.
        /// </summary>
        static private ushort[] mob_authenticate_ex_S_ty = new ushort[] {
            0x16, 0x2d0, 0x2, 0x2, 0x8c, 0xd3, 0xe, 0xe, 0xc8, 0x16, 0x2d3, 0x10, 0x10, 0xc8, 0x16, 0x2d1, 0x12, 0x12, 0x264, 0x15
        };
    
        static private ushort[] mob_authenticate_ex_S_idx = new ushort[] {
            0,
            1,
            5,
            9,
            10,
            14,
            15,
            19
        };
    
        /// <summary>
        /// Thirteen entries: key_store_id, key_file_id, key_size and hash_alg at 0 to 3, message at
        /// 4 to 7, message_len at 8, signature at 9 to 12.
        /// </summary>
        static private ushort[] mob_RSA_sign_S_ty = new ushort[] {
            0x15, 0x15, 0x14, 0x14, 0x2d1, 0x10, 0x10, 0x10, 0x14, 0x2e1, 0xd, 0xd, 0xd
        };
    
        static private ushort[] mob_RSA_sign_S_idx = new ushort[] {
            0,
            1,
            2,
            3,
            4,
            8,
            9
        };
    
        /// <summary>
        /// user_GUID takes 0 to 3, the same four values that open mob_authenticate_S_ty, and the
        /// two statuses take 4 and 5.
        /// </summary>
        static private ushort[] mob_get_user_keys_status_S_ty = new ushort[] {
            0xd0, 0x2, 0x2, 0x8c, 0x2a4, 0x2a4
        };
    
        static private ushort[] mob_get_user_keys_status_S_idx = new ushort[] {
            0,
            4,
            5
        };
    
        /// <summary>
        /// The first twenty entries equal mob_authenticate_ex_S_ty except entry 18. reply then
        /// takes 20 to 23 and reply_len 24.
        /// </summary>
        static private ushort[] mob_authenticate_ex2_S_ty = new ushort[] {
            0x16, 0x2d0, 0x2, 0x2, 0x8c, 0xd3, 0xe, 0xe, 0xc8, 0x16, 0x2d3, 0x10, 0x10, 0xc8, 0x16, 0x2d1, 0x12, 0x12, 0x12, 0x15, 0xe1, 0x14, 0x14, 0x14, 0x2b5
        };
    
        static private ushort[] mob_authenticate_ex2_S_idx = new ushort[] {
            0,
            1,
            5,
            9,
            10,
            14,
            15,
            19,
            20,
            24
        };
    
        static private ushort[] mob_check_Kerberos_ticket_init_S_ty = new ushort[] {
            0x2a8, 0x1e, 0x15
        };
    
        static private ushort[] mob_check_Kerberos_ticket_init_S_idx = new ushort[] {
            0,
            2
        };
    
        /// <summary>
        /// Thirteen entries: context at 0 and 1, BufferIn at 2 to 5, BufferInLen at 6, BufferOut at
        /// 7 to 10, BufferOutLen at 11, Status at 12.
        /// </summary>
        static private ushort[] mob_check_Kerberos_ticket_cont_S_ty = new ushort[] {
            0x2b8, 0x1e, 0xd1, 0xd, 0xd, 0x2774, 0x14, 0xe1, 0xf, 0xf, 0xf, 0x2b4, 0xa5
        };
    
        static private ushort[] mob_check_Kerberos_ticket_cont_S_idx = new ushort[] {
            0,
            2,
            6,
            7,
            11,
            12
        };
    
        static private ushort[] mob_check_Kerberos_ticket_end_S_ty = new ushort[] {
            0x2b8, 0x1e, 0xe1, 0xd, 0xd, 0xd, 0x2b4
        };
    
        static private ushort[] mob_check_Kerberos_ticket_end_S_idx = new ushort[] {
            0,
            2,
            6
        };
    
        /// <summary>
        /// Twenty-two entries, closed by clear's run from 18 to 21.
        /// </summary>
        static private ushort[] mob_RSA_decrypt_ex2_S_ty = new ushort[] {
            0x98, 0x0, 0xd0, 0x2, 0x2, 0x164, 0xd0, 0x2, 0x2, 0xa4, 0x15, 0x15, 0x15, 0x14, 0x2d1, 0x11, 0x11, 0x11, 0x2e1, 0x11, 0x11, 0x11
        };
    
        static private ushort[] mob_RSA_decrypt_ex2_S_idx = new ushort[] {
            0,
            2,
            6,
            10,
            11,
            12,
            13,
            14,
            18
        };
    
        /// <summary>
        /// cert takes 0 to 3, cert_len 4, OCSP 5 to 8, and OCSP_len 9.
        /// </summary>
        static private ushort[] mob_OCSP_get_by_cert_S_ty = new ushort[] {
            0xd1, 0xc, 0xc, 0x2774, 0x14, 0xe1, 0xe, 0xe, 0xe, 0x2b4
        };
    
        static private ushort[] mob_OCSP_get_by_cert_S_idx = new ushort[] {
            0,
            4,
            5,
            9
        };
    
        /// <summary>
        /// Eighteen entries: ext_credential at 0 to 3, ext_credential_len at 4, expiration_time at
        /// 5, token_kind at 6, audience at 7 to 10, purposes at 11, flags at 12, token at 13 to 16,
        /// token_len at 17.
        /// </summary>
        static private ushort[] mob_generate_login_token_S_ty = new ushort[] {
            0xd1, 0xc, 0xc, 0x4064, 0x15, 0x15, 0x15, 0xd0, 0x2, 0x2, 0x164, 0x15, 0x15, 0x2e1, 0x13, 0x13, 0x13, 0x2b4
        };
    
        static private ushort[] mob_generate_login_token_S_idx = new ushort[] {
            0,
            4,
            5,
            6,
            7,
            11,
            12,
            13,
            17
        };
    
        /// <summary>
        /// Thirty entries, the longest _ty here.
        /// </summary>
        static private ushort[] mob_authenticate_ex3_S_ty = new ushort[] {
            0x16, 0x2d0, 0x2, 0x2, 0x8c, 0xd3, 0xe, 0xe, 0xc8, 0x16, 0x2d3, 0x10, 0x10, 0xc8, 0x16, 0x2d1, 0x12, 0x12, 0x12, 0x15, 0x15, 0xd0, 0x2, 0x2, 0xe4, 0xe1, 0x16, 0x16, 0x16, 0x2b5
        };
    
        /// <summary>
        /// Twelve entries, matching the count 12 given with this layout and the twelve elements
        /// mob_authenticate_ex3 sends.
        /// </summary>
        static private ushort[] mob_authenticate_ex3_S_idx = new ushort[] {
            0,
            1,
            5,
            9,
            10,
            14,
            15,
            19,
            20,
            21,
            25,
            29
        };
    
        /// <summary>
        /// A method's call number is its position in functions, not in this array. Here the layouts
        /// for plain structures are mixed in among the call layouts. Static initializers run in
        /// textual order, so this array must stay below every _dsp, _ty and _idx array it names.
        /// Placed above them, it would capture nulls.
        /// </summary>
        static private STRDESCR [] structures = new STRDESCR[] {
            new STRDESCR(BASIC_TECH_ID_dsp, BASIC_TECH_ID_ty, BASIC_TECH_ID_idx, 1),
            new STRDESCR(CONTEXT_dsp, CONTEXT_ty, CONTEXT_idx, 1),
            new STRDESCR(OBJECT_DB_STRUCT_dsp, OBJECT_DB_STRUCT_ty, OBJECT_DB_STRUCT_idx, 6),
            new STRDESCR(VERSION_dsp, VERSION_ty, VERSION_idx, 2),
            new STRDESCR(SERVER_INFO_dsp, SERVER_INFO_ty, SERVER_INFO_idx, 4),
            new STRDESCR(SW_UPDATE_REC_dsp, SW_UPDATE_REC_ty, SW_UPDATE_REC_idx, 5),
            new STRDESCR(mob_login__S_dsp, mob_login__S_ty, mob_login__S_idx, 1),
            new STRDESCR(mob_random_get_S_dsp, mob_random_get_S_ty, mob_random_get_S_idx, 2),
            new STRDESCR(mob_RSA_generate_S_dsp, mob_RSA_generate_S_ty, mob_RSA_generate_S_idx, 6),
            new STRDESCR(mob_RSA_write_S_dsp, mob_RSA_write_S_ty, mob_RSA_write_S_idx, 7),
            new STRDESCR(mob_RSA_get_public_S_dsp, mob_RSA_get_public_S_ty, mob_RSA_get_public_S_idx, 7),
            new STRDESCR(mob_RSA_decrypt_S_dsp, mob_RSA_decrypt_S_ty, mob_RSA_decrypt_S_idx, 5),
            new STRDESCR(mob_object_find_init_S_dsp, mob_object_find_init_S_ty, mob_object_find_init_S_idx, 2),
            new STRDESCR(mob_object_find_cont_S_dsp, mob_object_find_cont_S_ty, mob_object_find_cont_S_idx, 3),
            new STRDESCR(mob_object_write_S_dsp, mob_object_write_S_ty, mob_object_write_S_idx, 4),
            new STRDESCR(mob_object_delete_S_dsp, mob_object_delete_S_ty, mob_object_delete_S_idx, 2),
            new STRDESCR(mob_RSA_key_delete_S_dsp, mob_RSA_key_delete_S_ty, mob_RSA_key_delete_S_idx, 2),
            new STRDESCR(mob_get_server_info_S_dsp, mob_get_server_info_S_ty, mob_get_server_info_S_idx, 1),
            new STRDESCR(mob_sw_update_init_S_dsp, mob_sw_update_init_S_ty, mob_sw_update_init_S_idx, 3),
            new STRDESCR(mob_sw_update_cont_S_dsp, mob_sw_update_cont_S_ty, mob_sw_update_cont_S_idx, 3),
            new STRDESCR(mob_RSA_generate_ex_S_dsp, mob_RSA_generate_ex_S_ty, mob_RSA_generate_ex_S_idx, 7),
            new STRDESCR(mob_RSA_write_ex_S_dsp, mob_RSA_write_ex_S_ty, mob_RSA_write_ex_S_idx, 8),
            new STRDESCR(mob_RSA_get_public_ex_S_dsp, mob_RSA_get_public_ex_S_ty, mob_RSA_get_public_ex_S_idx, 8),
            new STRDESCR(mob_RSA_decrypt_ex_S_dsp, mob_RSA_decrypt_ex_S_ty, mob_RSA_decrypt_ex_S_idx, 6),
            new STRDESCR(mob_object_write_ex_S_dsp, mob_object_write_ex_S_ty, mob_object_write_ex_S_idx, 5),
            new STRDESCR(mob_object_delete_ex_S_dsp, mob_object_delete_ex_S_ty, mob_object_delete_ex_S_idx, 3),
            new STRDESCR(mob_RSA_key_delete_ex_S_dsp, mob_RSA_key_delete_ex_S_ty, mob_RSA_key_delete_ex_S_idx, 3),
            new STRDESCR(USER_GROUP_REC_dsp, USER_GROUP_REC_ty, USER_GROUP_REC_idx, 4),
            new STRDESCR(mob_groups_get_S_dsp, mob_groups_get_S_ty, mob_groups_get_S_idx, 2),
            new STRDESCR(mob_authenticate_S_dsp, mob_authenticate_S_ty, mob_authenticate_S_idx, 3),
            new STRDESCR(LARGE_CONTEXT_dsp, LARGE_CONTEXT_ty, LARGE_CONTEXT_idx, 1),
            new STRDESCR(mob_get_CA_info_init_S_dsp, mob_get_CA_info_init_S_ty, mob_get_CA_info_init_S_idx, 2),
            new STRDESCR(mob_get_CA_info_cont_S_dsp, mob_get_CA_info_cont_S_ty, mob_get_CA_info_cont_S_idx, 4),
            new STRDESCR(mob_get_last_extended_error_S_dsp, mob_get_last_extended_error_S_ty, mob_get_last_extended_error_S_idx, 2),
            new STRDESCR(mob_get_server_info_ex_S_dsp, mob_get_server_info_ex_S_ty, mob_get_server_info_ex_S_idx, 9),
            new STRDESCR(mob_get_CA_publication_info_S_dsp, mob_get_CA_publication_info_S_ty, mob_get_CA_publication_info_S_idx, 3),
            new STRDESCR(mob_RSA_SSCD_decrypt_S_dsp, mob_RSA_SSCD_decrypt_S_ty, mob_RSA_SSCD_decrypt_S_idx, 7),
            new STRDESCR(mob_RSA_SSCD_generate_S_dsp, mob_RSA_SSCD_generate_S_ty, mob_RSA_SSCD_generate_S_idx, 10),
            new STRDESCR(mob_SSCD_enroll_S_dsp, mob_SSCD_enroll_S_ty, mob_SSCD_enroll_S_idx, 4),
            new STRDESCR(mob_SSCD_pin_change_S_dsp, mob_SSCD_pin_change_S_ty, mob_SSCD_pin_change_S_idx, 7),
            new STRDESCR(mob_SSCD_pin_unlock_S_dsp, mob_SSCD_pin_unlock_S_ty, mob_SSCD_pin_unlock_S_idx, 6),
            new STRDESCR(mob_object_find_init_3_S_dsp, mob_object_find_init_3_S_ty, mob_object_find_init_3_S_idx, 4),
            new STRDESCR(mob_get_thread_rc_S_dsp, mob_get_thread_rc_S_ty, mob_get_thread_rc_S_idx, 1),
            new STRDESCR(mob_authenticate_ex_S_dsp, mob_authenticate_ex_S_ty, mob_authenticate_ex_S_idx, 8),
            new STRDESCR(mob_RSA_sign_S_dsp, mob_RSA_sign_S_ty, mob_RSA_sign_S_idx, 7),
            new STRDESCR(mob_get_user_keys_status_S_dsp, mob_get_user_keys_status_S_ty, mob_get_user_keys_status_S_idx, 3),
            new STRDESCR(mob_authenticate_ex2_S_dsp, mob_authenticate_ex2_S_ty, mob_authenticate_ex2_S_idx, 10),
            new STRDESCR(mob_check_Kerberos_ticket_init_S_dsp, mob_check_Kerberos_ticket_init_S_ty, mob_check_Kerberos_ticket_init_S_idx, 2),
            new STRDESCR(mob_check_Kerberos_ticket_cont_S_dsp, mob_check_Kerberos_ticket_cont_S_ty, mob_check_Kerberos_ticket_cont_S_idx, 6),
            new STRDESCR(mob_check_Kerberos_ticket_end_S_dsp, mob_check_Kerberos_ticket_end_S_ty, mob_check_Kerberos_ticket_end_S_idx, 3),
            new STRDESCR(mob_RSA_decrypt_ex2_S_dsp, mob_RSA_decrypt_ex2_S_ty, mob_RSA_decrypt_ex2_S_idx, 9),
            new STRDESCR(mob_OCSP_get_by_cert_S_dsp, mob_OCSP_get_by_cert_S_ty, mob_OCSP_get_by_cert_S_idx, 4),
            new STRDESCR(mob_generate_login_token_S_dsp, mob_generate_login_token_S_ty, mob_generate_login_token_S_idx, 9),
            new STRDESCR(mob_authenticate_ex3_S_dsp, mob_authenticate_ex3_S_ty, mob_authenticate_ex3_S_idx, 12)
        };
    
        /// <summary>
        /// The position in this array is the number each stub passes to RpcRequest, and the second
        /// value is an index into structures. Inserting or reordering an entry shifts every later
        /// call number, and the stubs would then hit the wrong remote function.
        /// mob_object_find_init_ex shares layout 12 with mob_object_find_init. The numbering jumps
        /// from 26 to 28 and from 29 to 31, skipping the USER_GROUP_REC and LARGE_CONTEXT layouts.
        /// </summary>
        static private FDESCR [] functions = new FDESCR[] {
            new FDESCR(0x2B3, 6, 0, 16, "mob_login_", "mobbasic"),
            new FDESCR(0x61D, 7, 0, 2, "mob_random_get", "mobbasic"),
            new FDESCR(0x10C4, 8, 0, 3, "mob_RSA_generate", "mobbasic"),
            new FDESCR(0x2481, 9, 0, 4, "mob_RSA_write", "mobbasic"),
            new FDESCR(0x4B28, 10, 0, 5, "mob_RSA_get_public", "mobbasic"),
            new FDESCR(0xb3f, 11, 0, 6, "mob_RSA_decrypt", "mobbasic"),
            new FDESCR(0x577, 12, 0, 7, "mob_object_find_init", "mobbasic"),
            new FDESCR(0xC371, 13, 0, 8, "mob_object_find_cont", "mobbasic"),
            new FDESCR(0x705, 14, 0, 9, "mob_object_write", "mobbasic"),
            new FDESCR(0x3e, 15, 0, 10, "mob_object_delete", "mobbasic"),
            new FDESCR(0x3e, 16, 0, 11, "mob_RSA_key_delete", "mobbasic"),
            new FDESCR(0x558, 17, 0, 15, "mob_get_server_info", "mobbasic"),
            new FDESCR(0x10BD, 18, 0, 44, "mob_sw_update_init", "mobbasic"),
            new FDESCR(0x183C, 19, 0, 45, "mob_sw_update_cont", "mobbasic"),
            new FDESCR(0x9810, 20, 0, 59, "mob_RSA_generate_ex", "mobbasic"),
            new FDESCR(0x331D, 21, 0, 60, "mob_RSA_write_ex", "mobbasic"),
            new FDESCR(0x59C7, 22, 0, 61, "mob_RSA_get_public_ex", "mobbasic"),
            new FDESCR(0x4EE8, 23, 0, 62, "mob_RSA_decrypt_ex", "mobbasic"),
            new FDESCR(0x577, 12, 0, 63, "mob_object_find_init_ex", "mobbasic"),
            new FDESCR(0x28DB, 24, 0, 64, "mob_object_write_ex", "mobbasic"),
            new FDESCR(0x8b2, 25, 0, 65, "mob_object_delete_ex", "mobbasic"),
            new FDESCR(0x8b2, 26, 0, 66, "mob_RSA_key_delete_ex", "mobbasic"),
            new FDESCR(0x1888, 28, 0, 67, "mob_groups_get", "mobbasic"),
            new FDESCR(0xC32, 29, 0, 68, "mob_authenticate", "mobbasic"),
            new FDESCR(0x10F6, 31, 0, 69, "mob_get_CA_info_init", "mobbasic"),
            new FDESCR(0x5033, 32, 0, 70, "mob_get_CA_info_cont", "mobbasic"),
            new FDESCR(0x7EB, 33, 0, 71, "mob_get_last_extended_error", "mobbasic"),
            new FDESCR(0xFB36, 34, 0, 72, "mob_get_server_info_ex", "mobbasic"),
            new FDESCR(0x98C, 35, 0, 73, "mob_get_CA_publication_info", "mobbasic"),
            new FDESCR(0x34C7, 36, 0, 74, "mob_RSA_SSCD_decrypt", "mobbasic"),
            new FDESCR(0x3354, 37, 0, 75, "mob_RSA_SSCD_generate", "mobbasic"),
            new FDESCR(0x228B, 38, 0, 76, "mob_SSCD_enroll", "mobbasic"),
            new FDESCR(0x2fe7, 39, 0, 77, "mob_SSCD_pin_change", "mobbasic"),
            new FDESCR(0x2aa3, 40, 0, 78, "mob_SSCD_pin_unlock", "mobbasic"),
            new FDESCR(0x673, 41, 0, 79, "mob_object_find_init_3", "mobbasic"),
            new FDESCR(0x2A5, 42, 0, 80, "mob_get_thread_rc", "mobbasic"),
            new FDESCR(0x4437, 43, 0, 81, "mob_authenticate_ex", "mobbasic"),
            new FDESCR(0x18f3, 44, 0, 82, "mob_RSA_sign", "mobbasic"),
            new FDESCR(0xD6B, 45, 0, 83, "mob_get_user_keys_status", "mobbasic"),
            new FDESCR(0x33F, 46, 0, 84, "mob_authenticate_ex2", "mobbasic"),
            new FDESCR(0x10F6, 47, 0, 85, "mob_check_Kerberos_ticket_init", "mobbasic"),
            new FDESCR(0xa0f7, 48, 0, 86, "mob_check_Kerberos_ticket_cont", "mobbasic"),
            new FDESCR(0x26c7, 49, 0, 87, "mob_check_Kerberos_ticket_end", "mobbasic"),
            new FDESCR(0xa506, 50, 0, 130, "mob_RSA_decrypt_ex2", "mobbasic"),
            new FDESCR(0x4802, 51, 0, 200, "mob_OCSP_get_by_cert", "mobbasic"),
            new FDESCR(0x8D04, 52, 0, 201, "mob_generate_login_token", "mobbasic"),
            new FDESCR(0x5C2, 53, 0, 202, "mob_authenticate_ex3", "mobbasic")
        };
    }
}
