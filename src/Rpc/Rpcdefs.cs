/*
 * Gives second names to descriptor bits of Consts, one per value. Each is a const taken from
 * Consts at compile time, so it always holds the same number as its source.
 */
using System;

namespace Com.DocuSign.DSA.Rpc
{
    /// <summary>
    /// Names RpcHelper uses for the descriptor bits of Consts (tds 9.4).
    /// </summary>
    public static class Rpcdefs
    {
        public const ushort TYPE_MASK = Consts.TMask;
        public const ushort TYPE_CHAR = Consts.Schar;
        public const ushort TYPE_BYTE = Consts.Uchar;
        public const ushort TYPE_SHORT = Consts.Sshort;
        public const ushort TYPE_USHORT = Consts.Ushort;
        public const ushort TYPE_INT = Consts.Slong;
        public const ushort TYPE_UINT = Consts.Ulong;
        public const ushort TYPE_INT32 = Consts.Sint;
        public const ushort TYPE_UINT32 = Consts.Uint;
        public const ushort TYPE_STRUCT = Consts.Struct;
        public const ushort TYPE_INT64 = Consts.Sint64;
        public const ushort TYPE_UINT64 = Consts.Uint64;

        public const int DIR_shift = 4;                          // Consts.DIRMask >> DIR_shift
        /// <summary>
        /// DIR_mask is the direction mask moved down DIR_shift (4) bits. It therefore picks out the
        /// direction bits only after a descriptor has been shifted right by 4, and not in the raw
        /// descriptor.
        /// </summary>
        public const int DIR_mask = Consts.DIRMask >> DIR_shift;
        public const int DIR_in = Consts.In;

        public const ushort ARRAY_flag = Consts.ArrayB;
        public const ushort ARRAY_UP = Consts.Varbuf;
        public const ushort OPTIONAL_flag = Consts.PointerB;
        public const ushort OPTIONAL_NULLERR_flag = Consts.NotNullB;
    }
}
