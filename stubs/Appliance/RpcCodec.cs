// Part of the stand-in appliance (see Program.cs): reads RPC requests and writes replies in the
// wire format of the client's RpcHelper, driven by the same descriptor tables the client's
// generated interface classes hold (read by reflection from the Security assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.DocuSign.DSA.Rpc;

namespace Appliance
{
    /// <summary>
    /// The descriptor tables of one RPC interface (mobbasic, mobadmin, ...).
    /// </summary>
    internal class RpcInterface
    {
        internal readonly string Name;
        internal readonly STRDESCR[] Structures;
        internal readonly FDESCR[] Functions;
        internal readonly RpcCodec Codec;

        internal RpcInterface(string name)
        {
            Name = name;
            Type rpc = typeof(STRDESCR).Assembly.GetType("Com.DocuSign.DSA." + name + ".Rpc");
            const BindingFlags all = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            Structures = (STRDESCR[])rpc.GetField("structures", all).GetValue(null);
            Functions = (FDESCR[])rpc.GetField("functions", all).GetValue(null);
            Codec = new RpcCodec(Structures);
        }
    }

    /// <summary>
    /// Decodes request parameters into plain values and encodes reply outputs. Values: byte[] for
    /// byte arrays, string for char arrays, ushort[] for ushort arrays, int/uint/long/ulong/ushort
    /// for scalars, object[] for a structure (one value a field) and object[][] for an array of
    /// structures. A null stands for a pointer the client sent as NULL.
    /// </summary>
    internal class RpcCodec
    {
        private const int TYPE_MASK = 0xF, ARRAY = 0x40, OPTIONAL = 0x80, DIR_IN = 1, DIR_OUT = 2;
        private const int T_CHAR = 0, T_BYTE = 1, T_SHORT = 2, T_USHORT = 3, T_INT = 4, T_UINT = 5, T_INT32 = 6, T_UINT32 = 7, T_STRUCT = 8, T_INT64 = 9, T_UINT64 = 10;
        private const int ARRAY_UP = 3;

        private readonly STRDESCR[] m_Structures;

        internal RpcCodec(STRDESCR[] structures)
        {
            m_Structures = structures;
        }

        private struct Field
        {
            internal int Cmd, Type, Dir;
            internal ushort[] Ext;
            internal STRDESCR Struct;
            internal bool IsArray { get { return (Cmd & ARRAY) != 0; } }
        }

        private Field Describe(STRDESCR str, int entry, int direc)
        {
            ushort[] d = str.typedsc;
            int p = str.idx[entry];
            Field f = new Field { Cmd = d[p], Ext = new ushort[] { 1, 1, 1 } };
            int next = p + 1;
            if (f.IsArray)
            {
                f.Ext = new[] { d[p + 1], d[p + 2], d[p + 3] };
                next = p + 4;
            }
            f.Type = f.Cmd & TYPE_MASK;
            if (f.Type == T_STRUCT)
                f.Struct = m_Structures[d[next]];
            f.Dir = (f.Cmd >> 4) & 3;
            if (f.Dir == 0)
                f.Dir = direc;
            return f;
        }

        internal object[] Decode(STRDESCR str, int direc, BinaryReader r)
        {
            object[] values = new object[str.nentries];
            for (int i = 0; i < str.nentries; i++)
            {
                Field f = Describe(str, i, direc);
                if ((f.Cmd & OPTIONAL) != 0 && r.ReadUInt16() != 0x55AA)
                    continue;   // NULL pointer
                int count = 1;
                if (f.IsArray)
                {
                    if (f.Ext[2] < 100)
                        ReadCount(r);   // capacity of the client's buffer
                    if ((f.Dir & DIR_IN) != 0)
                        count = f.Ext[0] > 100 ? f.Ext[0] - 100 : ReadCount(r);
                }
                if (f.Dir == DIR_OUT)
                {
                    values[i] = Empty(f);
                    continue;
                }
                values[i] = DecodeValue(f, count, r);
            }
            return values;
        }

        private object Empty(Field f)
        {
            if (f.Type == T_STRUCT)
                return f.IsArray ? (object)new object[0][] : new object[f.Struct.nentries];
            return f.IsArray ? null : (object)0;
        }

        private static int ReadCount(BinaryReader r)
        {
            int n = r.ReadUInt16();
            return n == 0xFFFF ? r.ReadInt32() : n;
        }

        private object DecodeValue(Field f, int count, BinaryReader r)
        {
            switch (f.Type)
            {
                case T_BYTE:
                    return f.IsArray ? (object)r.ReadBytes(count) : r.ReadByte();
                case T_CHAR:
                    byte[] chars = r.ReadBytes(f.IsArray ? count : 1);
                    return new string(chars.TakeWhile(c => c != 0).Select(c => (char)c).ToArray());
                case T_SHORT:
                case T_USHORT:
                    if (!f.IsArray)
                        return r.ReadUInt16();
                    ushort[] units = new ushort[count];
                    for (int j = 0; j < count; j++)
                        units[j] = r.ReadUInt16();
                    return units;
                case T_INT:
                case T_INT32:
                    return r.ReadInt32();
                case T_UINT:
                case T_UINT32:
                    return r.ReadUInt32();
                case T_INT64:
                    return r.ReadInt64();
                case T_UINT64:
                    return r.ReadUInt64();
                case T_STRUCT:
                    if (!f.IsArray)
                        return Decode(f.Struct, f.Dir, r);
                    object[][] items = new object[count][];
                    for (int j = 0; j < count; j++)
                        items[j] = Decode(f.Struct, f.Dir, r);
                    return items;
                default:
                    throw new InvalidDataException("unknown RPC type " + f.Type);
            }
        }

        /// <summary>
        /// Writes every output (out or in-out entry) of values. Structure parameters the client
        /// sent as NULL (null in request; nested structures pass no request) get nothing, as the
        /// client reads nothing into them.
        /// </summary>
        internal void Encode(STRDESCR str, int direc, object[] values, object[] request, BinaryWriter w)
        {
            for (int i = 0; i < str.nentries; i++)
            {
                Field f = Describe(str, i, direc);
                if (f.Dir == DIR_IN)
                    continue;
                if (f.Type == T_STRUCT && request != null && request[i] == null)
                    continue;
                EncodeValue(f, values[i], w);
            }
        }

        private void EncodeValue(Field f, object value, BinaryWriter w)
        {
            if (!f.IsArray)
            {
                switch (f.Type)
                {
                    case T_BYTE: w.Write(Convert.ToByte(value)); return;
                    case T_CHAR: w.Write((byte)0); return;
                    case T_SHORT:
                    case T_USHORT: w.Write(Convert.ToUInt16(value)); return;
                    case T_INT:
                    case T_INT32: w.Write(unchecked((int)Convert.ToInt64(value))); return;
                    case T_UINT:
                    case T_UINT32: w.Write(unchecked((uint)Convert.ToInt64(value))); return;
                    case T_INT64: w.Write(Convert.ToInt64(value)); return;
                    case T_UINT64: w.Write(Convert.ToUInt64(value)); return;
                    case T_STRUCT: Encode(f.Struct, f.Dir, (object[])value, null, w); return;
                }
            }
            switch (f.Type)
            {
                case T_BYTE:
                    byte[] bytes = (byte[])value ?? new byte[0];
                    WriteCount(w, bytes.Length);
                    w.Write(bytes);
                    return;
                case T_CHAR:
                    string text = (string)value ?? "";
                    WriteCount(w, text.Length + 1);
                    w.Write(text.Select(c => (byte)c).ToArray());
                    w.Write((byte)0);
                    return;
                case T_SHORT:
                case T_USHORT:
                    ushort[] units = value as ushort[] ?? Units((string)value ?? "");
                    WriteCount(w, units.Length);
                    foreach (ushort u in units)
                        w.Write(u);
                    return;
                case T_STRUCT:
                    object[][] items = (object[][])value ?? new object[0][];
                    WriteCount(w, items.Length);
                    foreach (object[] item in items)
                        Encode(f.Struct, f.Dir, item, null, w);
                    return;
                default:
                    throw new InvalidDataException("unsupported RPC array type " + f.Type);
            }
        }

        private static void WriteCount(BinaryWriter w, int n)
        {
            if (n > 32767)
            {
                w.Write((ushort)0xFFFF);
                w.Write(n);
            }
            else
                w.Write((ushort)n);
        }

        /// <summary>
        /// A string as UTF-16 units with a terminating 0.
        /// </summary>
        internal static ushort[] Units(string s)
        {
            return s.Select(c => (ushort)c).Concat(new ushort[] { 0 }).ToArray();
        }

        internal static string Text(ushort[] units)
        {
            return units == null ? null : new string(units.TakeWhile(u => u != 0).Select(u => (char)u).ToArray());
        }
    }
}
