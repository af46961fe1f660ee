/*
 * Makes a remote call by marshalling arguments into a byte buffer, sending it over a DSASSLSocket
 * and unmarshalling the reply back into the caller's arguments. RpcRequest writes a request header
 * from the function table, then copytosrv walks the function's structure descriptor and encodes
 * each argument at a running offset. The reply's length prefix and status words are then read, and
 * copyfromsrv walks the same descriptor to store out-values through ValueSetter wrappers. Nested
 * structures recurse through reflection, so public fields are matched to descriptor entries by
 * position. Both walks share GetDescription to decode each entry's type word and extension words.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

//
// This file can be compiled as .cs and included into any .NET application to
// make direct RPC calls to a native server.  It does not repackage the
// data into XML
//
namespace Com.DocuSign.DSA.Rpc {

  public class RpcHelper {
    /// <summary>
    /// Sizes the request buffer together with MAX_HEADER_SIZE, giving 1000000 + 768 = 1000768 bytes
    /// allocated per call.
    /// </summary>
    public const int Max_req_data_size = 1000000;
    public const int MAX_HEADER_SIZE = 2 * 4 * 96;
    /// <summary>
    /// Sets the fixed width of the library-name slot in the request header. A longer name is cut to
    /// this length.
    /// </summary>
    public const int MaxDLLNameLength = 12;
    /// <summary>
    /// Indexed both by a function's strindx and by structure references inside type descriptors.
    /// </summary>
    STRDESCR[] structures;
    /// <summary>
    /// Indexed directly by the op number passed to RpcRequest.
    /// </summary>
    FDESCR[] functions;
    DSASSLSocket m_Socket;

    public RpcHelper(STRDESCR[] structures, FDESCR[] functions, DSASSLSocket s) {
      this.structures = structures;
      this.functions = functions;
      this.m_Socket = s;
    }

    /// <summary>
    /// The Conditional attribute removes every call to this method unless REALLYDEBUG is defined at
    /// the call site.
    /// </summary>
    [Conditional("REALLYDEBUG")]
    void debug_print_hex(byte[] buf, int max, int start = 0) {

    }

    /// <summary>
    /// BitConverter lays out the bytes in host order, which matches Encoding.Unicode (UTF-16LE) on
    /// little-endian machines. Only one trailing NUL is stripped, so {0x41, 0} gives "A" and any
    /// embedded NULs are kept.
    /// </summary>
    internal static string ConvertFromUshortArray(ushort[] barray) {
      var ub = barray.SelectMany(x => BitConverter.GetBytes(x)).ToArray();
      var r = Encoding.Unicode.GetString(ub);
      if (r.Length > 0 && r[r.Length - 1] == '\0')
        r = r.Substring(0, r.Length - 1);
      return r;
    }

    /// <summary>
    /// Convert a string into a null terminated ushort []
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    internal static ushort[] ConvertToUshortArray(string s) {
      // The result is one element longer than the UTF-16 code units, and that last element is left
      // 0 as the terminator. Example: "AB" gives 4 bytes and the array {0x41, 0x42, 0}.
      var ub = Encoding.Unicode.GetBytes(s);
      var ret = new ushort[1 + ub.Length / 2];
      for (int i = 0; i < ret.Length - 1; i++) {
        ret[i] = (ushort)(ub[2 * i] + ub[2 * i + 1] * 256);
      }
      return ret;
    }

    /// <summary>
    /// get integer value of something in the list, list object, list member
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="cmd"></param>
    /// <param name="dsp"></param>
    /// <returns></returns>
    int getvalue(List<object> objs, ushort cmd, ushort dsp) {
      // Reads entry dsp of the argument list using the descriptor word cmd. It returns -2 for an
      // optional null and -1 for a type it cannot count. The byte and ushort cases unbox, so the
      // boxed value must be exactly that type or an InvalidCastException is thrown.
      // Convert.ToInt32 throws OverflowException for 64-bit values that do not fit.
      object val = objs[dsp];
      if ((cmd & Rpcdefs.OPTIONAL_flag) != 0 && val == null) {
        return -2;  // OK
      }
      switch (cmd & Rpcdefs.TYPE_MASK) {
        case Rpcdefs.TYPE_BYTE:
        case Rpcdefs.TYPE_CHAR:
          return (byte)val;
        case Rpcdefs.TYPE_USHORT:
        case Rpcdefs.TYPE_SHORT:
          return (ushort)val;
        case Rpcdefs.TYPE_UINT:
        case Rpcdefs.TYPE_INT:
          return Convert.ToInt32(val);
        case Rpcdefs.TYPE_UINT64:
        case Rpcdefs.TYPE_INT64:
          return Convert.ToInt32(val);
        case Rpcdefs.TYPE_INT32:
        case Rpcdefs.TYPE_UINT32:
          return (int)val;
        default:
          return -1;
      }
    }

    /// <summary>
    /// Bit 0x40 of the type word means three extension words follow. Otherwise the extensions
    /// default to {1, 1, 1}. For a struct type, the word after those holds an index into
    /// structures. Example: a struct word at p=5 with 0x40 set takes ext from words 6 to 8 and the
    /// struct index from word 9.
    /// </summary>
    RUNFLD GetDescription(UInt16[] descr, int p) {
      RUNFLD ret = new RUNFLD();
      int cnt = 1;
      ret.cmd = descr[p];
      if ((ret.cmd & 0x40) != 0) {
        ret.ext = new UInt16[3] { descr[p + 1], descr[p + 2], descr[p + 3] };
        cnt += 3;
      } else
        ret.ext = new UInt16[3] { 1, 1, 1 };
      if ((ret.cmd & Rpcdefs.TYPE_MASK) == Rpcdefs.TYPE_STRUCT) {
        ret.cstr = this.structures[(int)((UInt32)descr[p + cnt])];
      } else
        ret.cstr = null;
      return ret;
    }


    /// <summary>
    /// Returns a negative or other error code from marshalling without sending anything. It returns
    /// MOB_RPC_FAILED_TO_EXECUTE_CALL on a short or malformed reply, the server status word on
    /// success or a server exception, and 117 for any other database status.
    /// </summary>
    public int RpcRequest(int op, params object[] args) {
      byte[] xstatic = null;
      if (!m_Socket.Connected)
        throw new Exception("Socket is not connected.");
      int xstatic_p;
      STRDESCR str;
      int status;
      int i;
      int RpcFlags = 0;
      byte[] cport = new byte[MaxDLLNameLength];
      var dll_name = Encoding.ASCII.GetBytes(this.functions[op].dll_name);
      // An over-long name is cut to 12 bytes and its last byte is zeroed, so the slot still ends
      // in a NUL.
      if (dll_name.Length > cport.Length) {
        Array.Resize(ref dll_name, cport.Length);
        dll_name[dll_name.Length - 1] = 0;
      }
      dll_name.CopyTo(cport, 0);

      // The buffer is allocated fresh on each call, so every byte not written below stays 0.
      xstatic = new byte[Max_req_data_size + MAX_HEADER_SIZE];
      // The first 40 bytes are left unwritten here, but len counts them when the buffer goes to
      // WriteHeader and Write. The layout from here is op at 40, fun_id at 42, name at 44 to 55,
      // cksum at 56, and arguments from 58.
      xstatic_p = 40;
      i = xstatic_p;
      str = this.structures[this.functions[op].strindx];
      xstatic.LEHLAF(i, (ushort)op);
      i += 2;
      xstatic.LEHLAF(i, this.functions[op].fun_id);
      i += 2;
      xstatic.memcpy(i, dll_name, 0, dll_name.Length);
      // The offset always advances by the full 12-byte slot. A shorter name leaves its remaining
      // slot bytes as the buffer's zeros.
      i += cport.Length;
      xstatic.LEHLAF(i, this.functions[op].cksum);
      i += 2;
      // The descriptor entries of the function's structure map position by position to the
      // arguments in this list.
      var args2 = new List<object>(args);
      int st = copytosrv(args2, xstatic, ref i, str, this.functions[op].direc);
      if (st != 0)
        return st;
      int len = i;
      this.m_Socket.WriteHeader(xstatic, len, RpcFlags, ARClientServerMessageType.RPC);
      this.m_Socket.Write(xstatic, len);
      byte[] buf = new byte[8];
      // Bytes 4 to 7 of the prefix hold the total reply length big-endian, with the prefix itself
      // included. Example: 00 00 01 00 gives 256, so a 248-byte body follows.
      var total = this.m_Socket.Read(buf, 8, 0);
      if (total < 8) {
        return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
      }
      var len2 = buf[7] + buf[6] * 256 + buf[5] * 256 * 256 + buf[4] * 256 * 256 * 256;
      if (len2 < 8) {
        return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
      }
      byte[] yur = new byte[len2 - 8];
      // total counts the 8 prefix bytes plus the body bytes read, so a short body read fails the
      // comparison with len2.
      total += this.m_Socket.Read(yur, len2 - 8, 0);
      if (total < len2) {
        return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
      }
      byte[] stat = yur;
      // The status words begin 32 bytes into the body, so the body needs at least 36 bytes.
      // Out-values are decoded from offset 36 onward.
      int stat_p = 32;
      if (stat.Length < stat_p + 4) {
        return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
      }
      status = stat.FLEHALF(stat_p); // slotted Status
      stat_p += 2;
      int dbstatus = stat.FLEHALF(stat_p); // DB status
      stat_p += 2;
      var prms = new List<ValueSetter>();
      // Each argument is paired with a setter built from args and its index. copyfromsrv fills
      // existing arrays in place through Object and stores new values through Setter.
      for (int lk = 0; lk < args.Length; lk++) {
        prms.Add(new ValueSetter(args[lk], ValueSetter.CreateSetter(args, lk)));
      }
      // Database status 0 means the call ran, so out-values are copied back. Status 1 means the
      // server raised an exception, and the arguments are left untouched.
      if (dbstatus == 0) {
        int st2 = copyfromsrv(prms, stat, ref stat_p, str, this.functions[op].direc);
        if (st2 != 0)
          return st2;
        return status;
      } else if (dbstatus == 1) {
        /* 
         *  Exception ... we don't copy back the vars and return an 
         *  error to the caller.
         */

        /* Send back the number only, to the caller's transport layer can intepret it */
        return status;
      }
      return 117;
    }

    /// <summary>
    /// Mirrors copytosrv for the reply. Entries whose direction is in only are skipped without
    /// consuming bytes, and an entry with no direction of its own inherits direc. prms must have at
    /// least nentries elements because entry indexes it directly.
    /// </summary>
    int copyfromsrv(List<ValueSetter> prms, byte[] stat, ref int stat_p, STRDESCR str, int direc) {
      int i, j;
      for (int entry = 0; entry < str.nentries; entry++) {
        RUNFLD curr = GetDescription(str.typedsc, str.idx[entry]);
        var type = (ushort)(curr.cmd & Rpcdefs.TYPE_MASK);
        int dirx = (curr.cmd >> Rpcdefs.DIR_shift) & Rpcdefs.DIR_mask;
        dirx = dirx != 0 ? dirx : direc;
        if (dirx == Rpcdefs.DIR_in)
          continue;

        var memb_ptr = prms[entry];
        var memb = memb_ptr.Object;
        int num_cnt = 1;
        // For ARRAY_UP the 2-byte count is not consumed: 2 is added so the count bytes are read
        // back as the first two elements. Example: leading bytes 05 00 give 7 bytes read.
        // Otherwise the count is skipped, and 0xffff escapes to a 4-byte count that follows.
        if ((curr.cmd & Rpcdefs.ARRAY_flag) != 0) {
          /* get the number of elements if it is an array */
          if (stat.Length - stat_p < 2)
            return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
          num_cnt = stat.FLEHALF(stat_p);
          if (curr.ext[1] == Rpcdefs.ARRAY_UP) {
            num_cnt += 2; /* because we start at count 0*/

          } else {
            stat_p += 2;
            if (num_cnt == 0xffff) {
              if (stat.Length - stat_p < 4)
                return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
              num_cnt = stat.FLEINT(stat_p);
              stat_p += 4;
            }
          }
        }
        if (num_cnt < 0)
          return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;
        // Bounds check before decoding. A char entry always reads at least its terminator byte,
        // hence the minimum of 1. Struct and unknown types have size 0 and skip the check, leaving
        // their nested entries to check themselves.
        int elem_size = ElementSize(type);
        long needed = (long)(type == Rpcdefs.TYPE_CHAR ? Math.Max(num_cnt, 1) : num_cnt) * elem_size;
        if (elem_size > 0 && needed > stat.Length - stat_p)
          return MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL;

        switch (type) {
          # region XDR_BYTE
          case Rpcdefs.TYPE_BYTE: {
              // A caller-supplied byte[] is filled in place and must hold at least num_cnt bytes.
              // Otherwise a new array is built and stored through the setter.
              byte[] val = memb as byte[];
              if (val == null) {
                byte[] to_val = new byte[num_cnt];
                for (j = 0; j < num_cnt; j++) {
                  to_val[j] = (byte)((uint)stat[stat_p++]);
                }
                memb_ptr.Setter(to_val);
              } else {
                for (j = 0; j < num_cnt; j++) {
                  val[j] = (byte)((uint)stat[stat_p++]);
                }
              }
            }
            break;
          # endregion
          #region XDR_CHAR
          case Rpcdefs.TYPE_CHAR: {
              // Reads num_cnt - 1 bytes as chars, then one final byte that is appended only if it
              // is not 0. Example: 'a' 'b' 0 with a count of 3 gives "ab". Each byte becomes the
              // char of the same code.
              var sb = new StringBuilder();
              for (; num_cnt > 1; num_cnt--)
                sb.Append((char)stat[stat_p++]);
              var ch = (char)stat[stat_p++]; //get the 0
              if (ch != 0)
                sb.Append(ch);
              memb_ptr.Setter(sb.ToString());
            }
            break;
          #endregion
          #region XDR_USHORT
          case Rpcdefs.TYPE_USHORT: {
              // A string argument receives the decoded UTF-16 text with its terminator stripped. A
              // ushort[] is filled in place, and any other argument gets a new array.
              if (memb is string) {
                ushort[] lfs = new ushort[num_cnt];
                for (i = 0; i < num_cnt; i++) {
                  lfs[i] = (ushort)stat.FLEHALF(stat_p);
                  stat_p += 2;
                }
                memb_ptr.Setter(ConvertFromUshortArray(lfs));
              } else {
                var val = memb as ushort[];
                if (val == null) {
                  ushort[] to_val = new ushort[num_cnt];
                  for (i = 0; i < num_cnt; i++) {
                    to_val[i] = (ushort)stat.FLEHALF(stat_p);
                    stat_p += 2;
                  }
                  memb_ptr.Setter(to_val);
                } else {
                  for (i = 0; i < num_cnt; i++) {
                    val[i] = (ushort)stat.FLEHALF(stat_p);
                    stat_p += 2;
                  }
                }
              }
            }
            break;
          #endregion
          #region XDR_SHORT
          case Rpcdefs.TYPE_SHORT: {
              Trace.Assert(num_cnt == 1);
              for (i = 0; i < num_cnt; i++)
              {
                memb_ptr.Setter((short)stat.FLEHALF(stat_p));
                stat_p += 2;
              }
            }

            break;
          #endregion
          #region XDR_UINT
          case Rpcdefs.TYPE_UINT: {
              Trace.Assert(num_cnt == 1);
              for (i = 0; i < num_cnt; i++) {
                // The signed 4-byte read is cast, so the full 32-bit pattern is kept as an
                // unsigned value.
                memb_ptr.Setter((uint)stat.FLEINT(stat_p));
                stat_p += 4;
              }
            }
            break;
          #endregion
          #region XDR_INT
          case Rpcdefs.TYPE_INT: {
              Trace.Assert(num_cnt == 1);
              for (i = 0; i < num_cnt; i++) {
                memb_ptr.Setter(stat.FLEINT(stat_p));
                stat_p += 4;
              }
            }
            break;
          #endregion
          #region XDR_INT32
          case Rpcdefs.TYPE_INT32:
            Trace.Assert(num_cnt == 1);
            for (i = 0; i < num_cnt; i++) {
              memb_ptr.Setter(stat.FLEINT(stat_p));
              stat_p += 4;
            }
            break;
          #endregion
          #region XDR_UINT32
          case Rpcdefs.TYPE_UINT32:
            Trace.Assert(num_cnt == 1);
            for (i = 0; i < num_cnt; i++) {
              memb_ptr.Setter((uint)stat.FLEINT(stat_p));
              stat_p += 4;
            }
            break;
          #endregion
          #region XDR_UINT64
          case Rpcdefs.TYPE_UINT64:
            Trace.Assert(num_cnt == 1);
            for (i = 0; i < num_cnt; i++) {
              memb_ptr.Setter((UInt64)stat.FLEINT64(stat_p));
              stat_p += 8;
            }
            break;
          #endregion
          #region XDR_INT64
          case Rpcdefs.TYPE_INT64:
            Trace.Assert(num_cnt == 1);
            for (i = 0; i < num_cnt; i++) {
              memb_ptr.Setter(stat.FLEINT64(stat_p));
              stat_p += 8;
            }
            break;
          #endregion
          case Rpcdefs.TYPE_STRUCT:

            // A single struct exposes its public fields as ValueSetters and is decoded recursively
            // with that struct's descriptor. The current direction becomes the default for its
            // fields. A null struct is skipped.
            if (num_cnt == 1 && !(memb is Array)) {
              if (memb != null) {
                var val = new List<ValueSetter>();
                var getters = memb.GetType().GetFields();
                for (j = 0; j < getters.Length; j++) {
                  val.Add(new ValueSetter(getters[j].GetValue(memb), ValueSetter.CreateSetter(memb, getters[j])));
                }
                int ss = copyfromsrv(val, stat, ref stat_p, curr.cstr, dirx);
                if (ss != 0)
                  return ss;
              }
            } else {
              /* first dimension is an array, this must be an array as well*/
              if (memb != null) {
                Trace.Assert(memb is Array, "object must be an array type");
                // Fields are reflected once from the element type, then each element must already
                // exist, because values are written into the element objects rather than creating
                // them.
                var getters = ((Array)memb).GetType().GetElementType().GetFields();
                for (i = 0; i < num_cnt; i++) {
                  var val = new List<ValueSetter>();
                  var array = ((Array)memb).GetValue(i);
                  if (array == null)
                    throw new Exception("Must initialize array members before calling this function");
                  /* Create getter/setter on array */
                  for (j = 0; j < getters.Length; j++) {
                    val.Add(new ValueSetter(getters[j].GetValue(array), ValueSetter.CreateSetter(array, getters[j])));
                  }
                  int ss = copyfromsrv(val, stat, ref stat_p, curr.cstr, dirx);
                  if (ss != 0)
                    return ss;
                }
              }
            }
            break;
          default:
            break;
        }
      }
      return 0;

    }


    /// <summary>
    /// Gives the wire width of one scalar element in bytes. It is 0 for structs and unknown types,
    /// which copyfromsrv reads as "no flat size to check".
    /// </summary>
    static int ElementSize(ushort type) {
      switch (type) {
        case Rpcdefs.TYPE_BYTE:
        case Rpcdefs.TYPE_CHAR:
          return 1;
        case Rpcdefs.TYPE_USHORT:
        case Rpcdefs.TYPE_SHORT:
          return 2;
        case Rpcdefs.TYPE_UINT:
        case Rpcdefs.TYPE_INT:
        case Rpcdefs.TYPE_INT32:
        case Rpcdefs.TYPE_UINT32:
          return 4;
        case Rpcdefs.TYPE_UINT64:
        case Rpcdefs.TYPE_INT64:
          return 8;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Encodes entries in descriptor order at stat_p, advancing it. It returns 0 on success, 123
    /// for a null optional marked as an error, 106 when a sent count exceeds the defined count, or
    /// a nested error code.
    /// </summary>
    int copytosrv(List<Object> from, byte[] stat, ref int stat_p, STRDESCR str, int direc) {
      int i, j;
      for (i = 0; i < str.nentries; i++) {
        RUNFLD curr = GetDescription(str.typedsc, str.idx[i]);
        var type = (ushort)(curr.cmd & Rpcdefs.TYPE_MASK);
        int dirx = (curr.cmd >> Rpcdefs.DIR_shift) & Rpcdefs.DIR_mask;
        dirx = (int)(dirx != 0 ? dirx : direc);

        /* check for NULLs */
        var memb = from[i];
        // Optional entries get a 2-byte marker first, 0xaaad for null or 0x55aa for present. A
        // null entry contributes nothing more.
        if ((curr.cmd & Rpcdefs.OPTIONAL_flag) != 0 /* optional */) {
          if (memb == null) {
            if ((curr.cmd & Rpcdefs.OPTIONAL_NULLERR_flag) != 0 /* exception */)
              return 123;
            else  /* signal a NULL is here */
            {
              stat.LEHLAF(stat_p, 0xaaad);
              stat_p += 2;
              continue;
            }
          } else { /* OPTIONAL & not NULL, set not NULL */
            stat.LEHLAF(stat_p, 0x55aa);
            stat_p += 2;
          }
        }
        int num_cnt = 1, def_cnt = 1;
        bool XDR_NRMCNT = false;
        int XDR_MINCNT = 0;
        if ((curr.cmd & Rpcdefs.ARRAY_flag) != 0) {
          XDR_NRMCNT = true; /* do encode, */
          // ext[2] of 100 or more is a literal defined count plus 100, so 105 gives 5. A value
          // below 100 names entry value - 11 whose value is the count, so 12 reads entry 1. That
          // looked-up count is also written: 2 bytes, or 0xffff followed by 4 bytes when above
          // 32767.
          def_cnt = curr.ext[2];
          if (def_cnt < 100) {
            def_cnt = getvalue(from, str.typedsc[(int)(str.idx[def_cnt - 11])], (ushort)(def_cnt - 11));
            if( def_cnt == -2 )
              def_cnt = 0;
            if (def_cnt > 32767) {
              stat.LEHLAF(stat_p, 65535);
              stat_p += 2;
              stat.LEINT(stat_p, def_cnt);
              stat_p += 4;
            } else {
              stat.LEHLAF(stat_p, (ushort)def_cnt);
              stat_p += 2;
            }

          } else
            def_cnt -= 100;
          if ((dirx & Rpcdefs.DIR_in) != 0) /* coming in to server */
          {
            // The input count in ext[0] works the same way: above 100 it is a literal, and above
            // 10 it is a reference to another entry. Literal counts are not written to the buffer,
            // but all derived ones are.
            num_cnt = curr.ext[0];
            if (num_cnt > 100) {
              num_cnt -= 100;
            } else {
              /* get the number of elements if it is an array */
              /* negative means the size of the array is actually
               * a field fromthe structure being copied
               */
              if (num_cnt > 10) {
                num_cnt = getvalue(from, str.typedsc[(int)(str.idx[num_cnt - 11])], (ushort)(num_cnt - 11));
                if (num_cnt == -2)
                  num_cnt = 0;
              } else if (num_cnt == Rpcdefs.ARRAY_UP) {
                // For ARRAY_UP the first two bytes of the byte[] hold its length, little-endian.
                // XDR_MINCNT makes the copy start after them, so those two bytes are not counted
                // again.
                byte[] ba = memb as byte[];
                num_cnt = ba[0] + 256 * ba[1];
                XDR_MINCNT = 2; /* send the size, but don't count the first fields in send and recv
                                               * because they're sent in advance because they represent
                                               * the number of bytes in following array*/
              } else
              {
                // Text counts include the terminator. Example: "abc" gives 4, so 04 00 is written
                // and then the four characters with their 0.
                if ((type & 0x03) != 0 /* TXT type */)
                {
                  string data = null;
                  if (memb is string)
                  {
                    data = (string)memb;
                  } else
                  {
                    data = ConvertFromUshortArray((ushort[])memb);
                  }
                  num_cnt = 1 + data.Length; /* count = strlen + 1 */

                }
                else
                {
                  if (memb == null)
                    num_cnt = 1;
                  else
                    num_cnt = 1 + ((string)memb).Length;
                }
              }
              /* count = strlen + 1 */
              num_cnt = Math.Max(0, num_cnt);
              if (num_cnt > 32767) {
                stat.LEHLAF(stat_p, 65535);
                stat_p += 2;
                stat.LEINT(stat_p, num_cnt);
                stat_p += 4;
              }
              else 
              {
                stat.LEHLAF(stat_p, (ushort)num_cnt);
                stat_p += 2;
              }
            }
          }
        }

        // Direction 2 entries only carry data back from the server, so only their counts, if any,
        // are written here.
        if (dirx != 2) /* not only going out of the server */
        {
          // if defined member is less than sent member, we can't handle that.
          if (num_cnt > def_cnt) {
            return 106;
          }
          switch (type) {
            # region XDR_BYTE
            case Rpcdefs.TYPE_BYTE:
              if (XDR_NRMCNT) {
                /* memb better be ASCII text!!! (it will be)*/
                var val = memb as byte[];
                Trace.Assert(val != null);
                for (j = 0; j < num_cnt; j++) {
                  stat[stat_p++] = val[j + XDR_MINCNT];
                }
              } else {
                Trace.Assert(num_cnt == 1);
                stat[stat_p++] = (byte)memb;
              }
              break;
            # endregion
            #region XDR_CHAR
            case Rpcdefs.TYPE_CHAR: {
                // Each char is cut to its low byte, and a 0 byte always closes the string in place
                // of the last counted element.
                var data = memb as string;
                for (j = 0; j < num_cnt - 1; j++) {
                  stat[stat_p++] = (byte)data[j];
                }
                stat[stat_p++] = 0;
                break;
              }
            #endregion
            #region XDR_USHORT
            case Rpcdefs.TYPE_SHORT:
            case Rpcdefs.TYPE_USHORT: {
                var data = memb as string;
                ushort[] ss = null;
                if (data != null) {
                  // The converted array already ends in 0, and its length equals num_cnt as
                  // computed for text, so the loop writes the terminator too.
                  ss = ConvertToUshortArray(data);
                  for (j = 0; j < num_cnt; j++) {
                    stat.LEHLAF(stat_p, ss[j]);
                    stat_p += 2;
                  }
                } else {
                  var temp = memb as ushort[];
                  if (temp == null) {
                    for (j = 0; j < num_cnt; j++) {
                      // A short is reinterpreted bit for bit, so -1 is sent as 0xFFFF.
                      stat.LEHLAF(stat_p, memb is short ? unchecked((ushort)(short)memb) : (ushort)memb);
                      stat_p += 2;
                    }
                  } else {
                    for (j = 0; j < num_cnt; j++) {
                      stat.LEHLAF(stat_p, temp[j]);
                      stat_p += 2;
                    }
                  }
                }
              }
              break;
            #endregion
            #region XDR_UINT
            case Rpcdefs.TYPE_UINT:
            case Rpcdefs.TYPE_UINT32:
              for (j = 0; j < num_cnt; j++) {
                // Convert.ToUInt32 accepts any convertible number. The cast to int only keeps the
                // bit pattern, so values above int.MaxValue are sent unchanged.
                stat.LEINT(stat_p, (int)Convert.ToUInt32(memb));
                stat_p += 4;
              }
              break;
            #endregion
            #region XDR_UINT64
            case Rpcdefs.TYPE_UINT64:
              for (j = 0; j < num_cnt; j++) {
                stat.LEINT64(stat_p, (Int64)Convert.ToUInt64(memb));
                stat_p += 8;
              }
              break;
            #endregion
            #region XDR_INT
            case Rpcdefs.TYPE_INT:
            case Rpcdefs.TYPE_INT32:
              for (j = 0; j < num_cnt; j++) {
                // Unboxing requires the argument to be a boxed int exactly.
                stat.LEINT(stat_p, (int)memb);
                stat_p += 4;
              }
              break;
            #endregion
            #region XDR_INT64
            case Rpcdefs.TYPE_INT64:
              for (j = 0; j < num_cnt; j++) {
                stat.LEINT64(stat_p, (Int64)memb);
                stat_p += 8;
              }
              break;
            #endregion
            case Rpcdefs.TYPE_STRUCT:
              if (num_cnt == 1 && !(memb is Array)) {
                   // The public field values in reflection order become the entry list for the
                   // nested descriptor, and the current direction is passed down as the default.
                   var getters = memb.GetType().GetFields();
                   var val = new List<Object>();
                  foreach(var getter in getters)
                  {
                    val.Add(getter.GetValue(memb));
                  }
                  int st = copytosrv(val, stat, ref stat_p, curr.cstr, dirx);
                  if (st != 0) return st;
              } else {
                if (num_cnt > 0) {
                  /* first argument must be array type object */
                  var getters = ((Array)memb).GetType().GetElementType().GetFields();
                  for (int u = 0; u < num_cnt; u++) {
                    var array = ((Array)memb).GetValue(u);
                    var val2 = new List<Object>();
                    foreach( var getter in getters)
                      val2.Add( array == null ? null : getter.GetValue(array));//create array getter
                    int ss = copytosrv(val2, stat, ref stat_p, curr.cstr, dirx);
                    if (ss != 0)
                      return ss;
                  }
                }
              }
              break;
            default:
              break;
          }
        }
      }
      return 0;
    }
  }


}
