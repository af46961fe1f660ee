using System;
using System.Linq;

namespace Com.DocuSign.DSA.Rpc
{
    // RPC statements block descriptor
    public class STRDESCR
    {
        public ushort[] dsp;         // table of statement offsets from beginning of block
        public ushort[] typedsc;     // statement classes and data types - zeroth part
        public ushort[] idx;         // table of displacement data offsets to the begining of stm's data - none
        public int nentries;    // dsp and typedsc arrays number - same as statements

        /// <summary>
        /// The arrays are stored as given, not copied, and nentries is taken as passed rather than
        /// derived from the array lengths, so callers must keep it in step with dsp and typedsc.
        /// </summary>
        public STRDESCR(ushort[] dsp, ushort[] typedsc, ushort[] idx, int nentries)
        {
            this.dsp = dsp;
            this.typedsc = typedsc;
            this.idx = idx;
            this.nentries = nentries;
        }

    }

    // RPC abstract function resource accounting descriptor
    public class FDESCR
    {
        public ushort cksum;         // SP block stm's control sum
        public int strindx;     // corresponding execute descriptor index (in stmt)
        public int direc;       // transaction inbound/outbound direction
        public int srvgroup;    // server group to run
        public int srvoutmem;   // server temp output memory
        public int srvauth;     // authorization flag -see further def's
        public int msglvl;      // debug mode -see further def's
        public uint timeout;    // max timeout allowed
        public uint auditmask;  // audit mask pattern

        public ushort fun_id;        // function ID, resource access transaction ID    
        public String fun_name;      // Function name
        public String dll_name;      // Function dll file name

        /// <summary>
        /// Only the checksum, index, direction, function ID and names come from the caller.
        /// </summary>
        public FDESCR(ushort cksum, int strindx, int direc, ushort fun_id, String fun_name, String dll_name)
        {
            this.cksum = cksum;
            this.strindx = strindx;
            this.direc = direc;
            this.fun_id = fun_id;
            this.fun_name = fun_name;
            this.dll_name = dll_name;
            
            strindx = 0;

            // Fields not taken by the constructor start at zero; callers set server group, memory,
            // authorization, debug level, timeout and audit mask after construction.
            srvgroup = 0;
            srvoutmem = 0;
            srvauth = 0;
            msglvl = 0;
            timeout = 0;
            auditmask = 0;
        }
    }

    /// <summary>
    /// Its fields have no initializers, so ext and cstr stay null until a caller assigns them.
    /// </summary>
    public class RUNFLD
    {
        public ushort cmd;       // Command
        public ushort[] ext;     // extension array
        public STRDESCR cstr;    // context block - future
    }
}
