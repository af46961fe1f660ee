/*
 * Packs and unpacks little-endian integers in byte arrays at explicit offsets, with C-style
 * helpers for the length of a NUL-terminated run and for byte copying. The RPC marshalling code
 * builds request buffers and parses reply buffers through these calls. The methods check no bounds
 * beyond normal array indexing, so an offset too close to the end throws IndexOutOfRangeException.
 */
using System.Linq;

namespace Com.DocuSign.DSA.Rpc {
  /// <summary>
  /// byte array Extension functions
  /// </summary>
  public static class Extensions {
    public static void LEINT64(this byte[] ms, int p, long val) {
      ms[p] = (byte)val;
      ms[p + 1] = (byte)(val >> 8);
      ms[p + 2] = (byte)(val >> 16);
      ms[p + 3] = (byte)(val >> 24);
      ms[p + 4] = (byte)(val >> 32);
      ms[p + 5] = (byte)(val >> 40);
      ms[p + 6] = (byte)(val >> 48);
      ms[p + 7] = (byte)(val >> 56);
    }

    public static void LEINT(this byte[] ms, int p, int val) {
      ms[p] = (byte)val;
      ms[p + 1] = (byte)(val >> 8);
      ms[p + 2] = (byte)(val >> 16);
      ms[p + 3] = (byte)(val >> 24);
    }

    public static void LEHLAF(this byte[] ms, int p, ushort val) {
      ms[p] = (byte)val;
      ms[p + 1] = (byte)(val >> 8);
    }

    public static int FLEINT(this byte[] ms, int p) {
      return ms[p] + ms[p + 1] * 256 + ms[p + 2] * 256 * 256 + ms[p + 3] * 256 * 256 * 256;
    }

    public static long FLEINT64(this byte[] ms, int p) {
      // The low half uses 256L so a top byte of 128 or more stays positive. Example: bytes 01 00
      // 00 00 02 00 00 00 give ans 1 and ta 2, so the result is (2 << 32) + 1 = 8589934593.
      long ans = ms[p] + ms[p + 1] * 256 + ms[p + 2] * 256 * 256 + ms[p + 3] * 256L * 256 * 256;
      long ta = ms[p + 4] + ms[p + 5] * 256 + ms[p + 6] * 256 * 256 + ms[p + 7] * 256 * 256 * 256;
      return (ta << 32) + ans;
    }

    public static int FLEHALF(this byte[] ms, int p) {
      return ms[p] + ms[p + 1] * 256;
    }

    public static int FLEBYTE(this byte[] ms, int p) {
      return ms[p];
    }

    public static int strlen(this byte[] ms, int p) {
      // Counts bytes from p up to the first 0. With no terminator it returns the bytes that
      // remain, ms.Length - p.
      for (int i = 0; p + i < ms.Length; i++) {
        if (ms[p + i] == 0)
          return i;
      }
      return ms.Length - p;
    }

    public static void memcpy(this byte[] to, int to_p, byte[] from, int from_p, int len) {
      for (int i = 0; i < len; i++) {
        to[to_p + i] = from[from_p + i];
      }
    }

  }
}
