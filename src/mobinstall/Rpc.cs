/*
 * Client stubs for a remote install and restore interface, each of which packs its arguments into
 * an object array and passes it with a fixed call number to one RpcHelper. The helper is built
 * from two static tables, one describing argument layouts and one describing the calls. For ref
 * parameters, results come back out of the same array slots after the call. Every method logs its
 * result code at Dump level and turns any exception into the code 124 instead of rethrowing. The
 * only per-instance state is the helper bound to the constructor's socket.
 */
using System;
using Com.DocuSign.DSA;
using Com.DocuSign.DSA.Rpc;

namespace Com.DocuSign.DSA.mobinstall
{
    public class Rpc
    {
        /// <summary>
        /// Each *_dsp table starts at 0, rises, and has one more entry than the count given for it
        /// in structures below; for example, CONTEXT_dsp has 2 entries for a count of 1 and
        /// OLD_INSTALL_STRUCT_dsp has 16 for 15.
        /// </summary>
        private static ushort[] CONTEXT_dsp = {0, 1024};
        private static ushort[] GENERIC_BUFFER_STRUCT_dsp = {0, 4, 8, 8204};
        private static ushort[] OLD_CA_STRUCT_dsp = {0, 129, 133, 198, 231, 234, 299, 428, 557, 686, 690};
        private static ushort[] OLD_INSTALL_STRUCT_dsp = {0, 17, 146, 211, 252, 381, 510, 639, 704, 961, 1218, 1475, 1479, 1483, 1487, 1491};
        private static ushort[] mob_install_start_S_dsp = {0, 4};
        private static ushort[] mob_inst_restore_start_S_dsp = {0, 4, 8};
        private static ushort[] mob_inst_restore_cont_S_dsp = {0, 4, 8, 12};
        private static ushort[] mob_inst_restore_end_S_dsp = {0, 4, 8};
        private static ushort[] mob_inst_get_last_error_S_dsp = {0, 4, 8};
        private static ushort[] COSIGN_ADMIN_STRUCT_dsp = {0, 129, 170, 682, 686, 750, 754};
        private static ushort[] CA_STRUCT_dsp = {0, 129, 133, 198, 231, 234, 299, 428, 557, 686, 690, 694, 823, 952};
        private static ushort[] INSTALL_STRUCT_dsp = {0, 17, 146, 211, 252, 381, 510, 639, 704, 961, 1218, 1475, 1479, 1483, 1487, 1491, 1495, 1499};
        private static ushort[] mob_install_start_2_S_dsp = {0, 4};
        private static ushort[] mob_inst_restore_end_2_S_dsp = {0, 4, 8};
        private static ushort[] mob_install_start_3_S_dsp = {0, 4, 8};
        private static ushort[] mob_inst_restore_end_3_S_dsp = {0, 4, 8, 12};
        private static ushort[] mob_install_start_4_S_dsp = {0, 4, 8, 12, 16};
        private static ushort[] mob_inst_restore_end_4_S_dsp = {0, 4, 8, 12, 16, 20};
        private static ushort[] mob_inst_restore_start_2_S_dsp = {0, 4, 8, 12, 16, 20, 24, 28};
        private static ushort[] mob_inst_restore_dec_S_dsp = {0, 4, 8, 12};

        /// <summary>
        /// Each *_ty and *_idx pair goes into the same STRDESCR as the matching *_dsp. Every *_idx
        /// starts at 0, rises, has as many entries as that descriptor's count, and stays below the
        /// length of its *_ty; for example, OLD_CA_STRUCT_idx ends at 33 and OLD_CA_STRUCT_ty holds
        /// 34 entries.
        /// </summary>
        private static ushort[] CONTEXT_ty = {321, 3, 3, 1124};
        private static ushort[] CONTEXT_idx = {0 };

        private static ushort[] GENERIC_BUFFER_STRUCT_ty = {5, 5, 65, 12, 12, 8296};
        private static ushort[] GENERIC_BUFFER_STRUCT_idx = {0, 1, 2 };

        private static ushort[] OLD_CA_STRUCT_ty = {64, 2, 2, 229, 4, 64, 2, 2, 165, 64, 2, 2, 133, 64, 2, 2, 103, 64, 2, 2, 165, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 229, 5};
        private static ushort[] OLD_CA_STRUCT_idx = {0, 4, 5, 9, 13, 17, 21, 25, 29, 33 };

        private static ushort[] OLD_INSTALL_STRUCT_ty = {64, 2, 2, 117, 64, 2, 2, 229, 64, 2, 2, 165, 64, 2, 2, 141, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 165, 64, 2, 2, 357, 64, 2, 2, 357, 64, 2, 2, 357, 136, 2, 5, 5, 136, 1};
        private static ushort[] OLD_INSTALL_STRUCT_idx = {0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 46, 47, 48 };

        private static ushort[] mob_install_start_S_ty = {152, 3};
        private static ushort[] mob_install_start_S_idx = {0 };

        private static ushort[] mob_inst_restore_start_S_ty = {680, 0, 20};
        private static ushort[] mob_inst_restore_start_S_idx = {0, 2 };

        private static ushort[] mob_inst_restore_cont_S_ty = {696, 0, 721, 13, 13, 13, 20};
        private static ushort[] mob_inst_restore_cont_S_idx = {0, 2, 6 };

        private static ushort[] mob_inst_restore_end_S_ty = {664, 0, 152, 3};
        private static ushort[] mob_inst_restore_end_S_idx = {0, 2 };

        private static ushort[] mob_inst_get_last_error_S_ty = {676, 224, 2, 2, 1124};
        private static ushort[] mob_inst_get_last_error_S_idx = {0, 1 };

        private static ushort[] COSIGN_ADMIN_STRUCT_ty = {64, 2, 2, 229, 64, 2, 2, 141, 65, 14, 14, 612, 5, 65, 16, 16, 164, 5};
        private static ushort[] COSIGN_ADMIN_STRUCT_idx = {0, 4, 8, 12, 13, 17 };

        /// <summary>
        /// CA_STRUCT_dsp repeats all 11 values of OLD_CA_STRUCT_dsp and appends three more, which
        /// raises the count from 10 to 13.
        /// </summary>
        private static ushort[] CA_STRUCT_ty = {64, 2, 2, 229, 4, 64, 2, 2, 165, 64, 2, 2, 133, 64, 2, 2, 103, 64, 2, 2, 165, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 229, 5, 5, 64, 2, 2, 229, 64, 2, 2, 229};
        private static ushort[] CA_STRUCT_idx = {0, 4, 5, 9, 13, 17, 21, 25, 29, 33, 34, 35, 39 };

        /// <summary>
        /// INSTALL_STRUCT_dsp likewise repeats the 16 OLD_INSTALL_STRUCT_dsp values and adds two,
        /// so the count rises from 15 to 17.
        /// </summary>
        private static ushort[] INSTALL_STRUCT_ty = {64, 2, 2, 117, 64, 2, 2, 229, 64, 2, 2, 165, 64, 2, 2, 141, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 229, 64, 2, 2, 165, 64, 2, 2, 357, 64, 2, 2, 357, 64, 2, 2, 357, 136, 10, 5, 5, 5, 136, 9, 136, 1};
        private static ushort[] INSTALL_STRUCT_idx = {0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 46, 47, 48, 49, 51 };

        private static ushort[] mob_install_start_2_S_ty = {152, 11};
        private static ushort[] mob_install_start_2_S_idx = {0 };

        private static ushort[] mob_inst_restore_end_2_S_ty = {664, 0, 152, 11};
        private static ushort[] mob_inst_restore_end_2_S_idx = {0, 2 };

        private static ushort[] mob_install_start_3_S_ty = {21, 152, 11};
        private static ushort[] mob_install_start_3_S_idx = {0, 1 };

        private static ushort[] mob_inst_restore_end_3_S_ty = {664, 0, 21, 152, 11};
        private static ushort[] mob_inst_restore_end_3_S_idx = {0, 2, 3 };

        private static ushort[] mob_install_start_4_S_ty = {21, 152, 11, 209, 14, 14, 14, 20};
        private static ushort[] mob_install_start_4_S_idx = {0, 1, 3, 7 };

        private static ushort[] mob_inst_restore_end_4_S_ty = {664, 0, 21, 152, 11, 209, 15, 15, 15, 20};
        private static ushort[] mob_inst_restore_end_4_S_idx = {0, 2, 3, 5, 9 };

        private static ushort[] mob_inst_restore_start_2_S_ty = {680, 0, 21, 21, 21, 721, 16, 16, 16, 20, 224, 2, 2, 228};
        private static ushort[] mob_inst_restore_start_2_S_idx = {0, 2, 3, 4, 5, 9, 10 };

        private static ushort[] mob_inst_restore_dec_S_ty = {696, 0, 21, 676};
        private static ushort[] mob_inst_restore_dec_S_idx = {0, 2, 3 };

        /// <summary>
        /// Position here matters, because the second argument of each FDESCR below equals the index
        /// of the descriptor with the matching _S name: 4 for mob_install_start and 19 for
        /// mob_inst_restore_dec. For the _S entries, the last argument also equals the number of
        /// elements the matching method puts in its object array, for example 7 for
        /// mob_inst_restore_start_2.
        /// </summary>
        private static STRDESCR[] structures = {
            new STRDESCR( CONTEXT_dsp, CONTEXT_ty, CONTEXT_idx, 1),
            new STRDESCR( GENERIC_BUFFER_STRUCT_dsp, GENERIC_BUFFER_STRUCT_ty, GENERIC_BUFFER_STRUCT_idx, 3),
            new STRDESCR( OLD_CA_STRUCT_dsp, OLD_CA_STRUCT_ty, OLD_CA_STRUCT_idx, 10),
            new STRDESCR( OLD_INSTALL_STRUCT_dsp, OLD_INSTALL_STRUCT_ty, OLD_INSTALL_STRUCT_idx, 15),
            new STRDESCR( mob_install_start_S_dsp, mob_install_start_S_ty, mob_install_start_S_idx, 1),
            new STRDESCR( mob_inst_restore_start_S_dsp, mob_inst_restore_start_S_ty, mob_inst_restore_start_S_idx, 2),
            new STRDESCR( mob_inst_restore_cont_S_dsp, mob_inst_restore_cont_S_ty, mob_inst_restore_cont_S_idx, 3),
            new STRDESCR( mob_inst_restore_end_S_dsp, mob_inst_restore_end_S_ty, mob_inst_restore_end_S_idx, 2),
            new STRDESCR( mob_inst_get_last_error_S_dsp, mob_inst_get_last_error_S_ty, mob_inst_get_last_error_S_idx, 2),
            new STRDESCR( COSIGN_ADMIN_STRUCT_dsp, COSIGN_ADMIN_STRUCT_ty, COSIGN_ADMIN_STRUCT_idx, 6),
            new STRDESCR( CA_STRUCT_dsp, CA_STRUCT_ty, CA_STRUCT_idx, 13),
            new STRDESCR( INSTALL_STRUCT_dsp, INSTALL_STRUCT_ty, INSTALL_STRUCT_idx, 17),
            new STRDESCR( mob_install_start_2_S_dsp, mob_install_start_2_S_ty, mob_install_start_2_S_idx, 1),
            new STRDESCR( mob_inst_restore_end_2_S_dsp, mob_inst_restore_end_2_S_ty, mob_inst_restore_end_2_S_idx, 2),
            new STRDESCR( mob_install_start_3_S_dsp, mob_install_start_3_S_ty, mob_install_start_3_S_idx, 2),
            new STRDESCR( mob_inst_restore_end_3_S_dsp, mob_inst_restore_end_3_S_ty, mob_inst_restore_end_3_S_idx, 3),
            new STRDESCR( mob_install_start_4_S_dsp, mob_install_start_4_S_ty, mob_install_start_4_S_idx, 4),
            new STRDESCR( mob_inst_restore_end_4_S_dsp, mob_inst_restore_end_4_S_ty, mob_inst_restore_end_4_S_idx, 5),
            new STRDESCR( mob_inst_restore_start_2_S_dsp, mob_inst_restore_start_2_S_ty, mob_inst_restore_start_2_S_idx, 7),
            new STRDESCR( mob_inst_restore_dec_S_dsp, mob_inst_restore_dec_S_ty, mob_inst_restore_dec_S_idx, 3)
        };

        /// <summary>
        /// The number each method passes to RpcRequest equals the position here of the entry with
        /// that method's name, from 0 for mob_install_start up to 12 for mob_inst_restore_dec, so
        /// inserting or reordering entries would break that match.
        /// </summary>
        private static FDESCR[] functions = {
            new FDESCR( 29699, 4, 0, 41, "mob_install_start", "mobinstall"),
            new FDESCR( 4281, 5, 0, 48, "mob_inst_restore_start", "mobinstall"),
            new FDESCR( 10127, 6, 0, 49, "mob_inst_restore_cont", "mobinstall"),
            new FDESCR( 33929, 7, 0, 50, "mob_inst_restore_end", "mobinstall"),
            new FDESCR( 2703, 8, 0, 157, "mob_inst_get_last_error", "mobinstall"),
            new FDESCR( 19015, 12, 0, 158, "mob_install_start_2", "mobinstall"),
            new FDESCR( 23245, 13, 0, 159, "mob_inst_restore_end_2", "mobinstall"),
            new FDESCR( 19057, 14, 0, 160, "mob_install_start_3", "mobinstall"),
            new FDESCR( 27517, 15, 0, 161, "mob_inst_restore_end_3", "mobinstall"),
            new FDESCR( 11218, 16, 0, 162, "mob_install_start_4", "mobinstall"),
            new FDESCR( 45064, 17, 0, 163, "mob_inst_restore_end_4", "mobinstall"),
            new FDESCR( 10061, 18, 0, 164, "mob_inst_restore_start_2", "mobinstall"),
            new FDESCR( 9305, 19, 0, 165, "mob_inst_restore_dec", "mobinstall")
        };
        /// <summary>
        /// Assigned only in the constructor and used by every call, so all calls on one instance go
        /// through the same socket-bound helper.
        /// </summary>
        private RpcHelper m_Helper;


        /// <summary>
        /// Takes the older OLD_INSTALL_STRUCT, whereas the _2 to _4 variants take INSTALL_STRUCT.
        /// The return value is exactly the code RpcRequest gives back, logged first.
        /// </summary>
        public int mob_install_start(OLD_INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { install_struct };
                int rc = m_Helper.RpcRequest(0, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start Exception occured. " + ex.ToString());
                // Any exception thrown inside the try becomes the fixed code 124, so callers see
                // failure only through the return value; every method below follows the same
                // pattern.
                return 124;
            }
        }

        /// <summary>
        /// Sends the length as a single int, while mob_inst_restore_start_2 takes it as two UInt32
        /// values together with flags and a buffer.
        /// </summary>
        public int mob_inst_restore_start(CONTEXT context, int file_len)
        {
            try
            {
                object[] debug_message = { context, file_len };
                int rc = m_Helper.RpcRequest(1, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_start ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_start Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// buffer and buffer_len are sent as separate arguments and are not compared here, so the
        /// length sent is whatever the caller passes, whatever buffer.Length is.
        /// </summary>
        public int mob_inst_restore_cont(CONTEXT context, byte[] buffer, int buffer_len)
        {
            try
            {
                object[] debug_message = { context, buffer, buffer_len };
                int rc = m_Helper.RpcRequest(2, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_cont ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_cont Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// Takes the same CONTEXT type as the restore start and continue calls. This class keeps
        /// nothing between calls, so any link between these steps rests on what the caller passes
        /// in context.
        /// </summary>
        public int mob_inst_restore_end(CONTEXT context, OLD_INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { context, install_struct };
                int rc = m_Helper.RpcRequest(3, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end Exception occured. " + ex.ToString());
                return 124;
            }
        }

        public int mob_inst_get_last_error(ref int error_code, ref String error_str)
        {
            try
            {
                object[] debug_message = { error_code, error_str };
                int rc = m_Helper.RpcRequest(4, debug_message);
                // Results are read back from the array after the call: slot 0 is unboxed as int
                // and slot 1 is cast to String. If only the second cast throws, error_code has
                // already been updated when the catch returns 124; if RpcRequest itself throws,
                // both ref arguments keep the caller's values.
                error_code = (int)debug_message[0];
                error_str = (String)debug_message[1];
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_get_last_error ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_get_last_error Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// Same shape as mob_install_start, but sends an INSTALL_STRUCT under call number 5.
        /// </summary>
        public int mob_install_start_2(INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { install_struct };
                int rc = m_Helper.RpcRequest(5, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_2 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_2 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// Pairs a CONTEXT with the newer INSTALL_STRUCT under call number 6, as
        /// mob_inst_restore_end does with the older structure.
        /// </summary>
        public int mob_inst_restore_end_2(CONTEXT context, INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { context, install_struct };
                int rc = m_Helper.RpcRequest(6, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_2 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_2 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// The helper receives only the call number and this array, so the order of the elements is
        /// the only thing that tells the arguments apart; server_kind therefore stays in slot 0,
        /// ahead of install_struct.
        /// </summary>
        public int mob_install_start_3(UInt32 server_kind, INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { server_kind, install_struct };
                int rc = m_Helper.RpcRequest(7, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_3 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_3 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        public int mob_inst_restore_end_3(CONTEXT context, UInt32 server_kind, INSTALL_STRUCT install_struct)
        {
            try
            {
                object[] debug_message = { context, server_kind, install_struct };
                int rc = m_Helper.RpcRequest(8, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_3 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_3 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// install_ex and install_ex_len are forwarded as given, with no check that the length fits
        /// the array, and a null install_ex goes into its slot as null.
        /// </summary>
        public int mob_install_start_4(UInt32 server_kind, INSTALL_STRUCT install_struct, byte[] install_ex, int install_ex_len)
        {
            try
            {
                object[] debug_message = { server_kind, install_struct, install_ex, install_ex_len };
                int rc = m_Helper.RpcRequest(9, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_4 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_install_start_4 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// The widest restore-end form, whose five arguments match the count of 5 in
        /// mob_inst_restore_end_4_S.
        /// </summary>
        public int mob_inst_restore_end_4(CONTEXT context, UInt32 server_kind, INSTALL_STRUCT install_struct, byte[] install_ex, int install_ex_len)
        {
            try
            {
                object[] debug_message = { context, server_kind, install_struct, install_ex, install_ex_len };
                int rc = m_Helper.RpcRequest(10, debug_message);
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_4 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_end_4 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        /// <summary>
        /// The length arrives as two separate UInt32 values and is forwarded unchanged, since
        /// nothing here combines them. Of the seven slots, only slot 6 is read back after the call.
        /// </summary>
        public int mob_inst_restore_start_2(CONTEXT context, UInt32 file_len_high, UInt32 file_len_low, UInt32 flags, byte[] buffer, int buffer_len, ref String server_file_name)
        {
            try
            {
                object[] debug_message = { context, file_len_high, file_len_low, flags, buffer, buffer_len, server_file_name };
                int rc = m_Helper.RpcRequest(11, debug_message);
                // If slot 6 is null after the call, server_file_name becomes null; if it holds a
                // non-string, the cast throws, the method returns 124 and server_file_name keeps
                // its old value.
                server_file_name = (String)debug_message[6];
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_start_2 ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_start_2 Exception occured. " + ex.ToString());
                return 124;
            }
        }

        public int mob_inst_restore_dec(CONTEXT context, UInt32 flags, ref int dec_status)
        {
            try
            {
                object[] debug_message = { context, flags, dec_status };
                int rc = m_Helper.RpcRequest(12, debug_message);
                // dec_status is read back from slot 2 as an int once RpcRequest returns. On any
                // earlier exception it keeps the caller's value.
                dec_status = (int)debug_message[2];
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_dec ends. rc=" + rc);
                return rc;
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Dump, "mob_inst_restore_dec Exception occured. " + ex.ToString());
                return 124;
            }
        }

        public Rpc(DSASSLSocket s)
        {
            // Every instance gets its own helper over the given socket, while the two static
            // tables are shared by all instances and are never modified in this class.
            this.m_Helper = new RpcHelper(Rpc.structures, Rpc.functions, s);
        }
    }
}
