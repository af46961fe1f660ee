using System;
using System.Linq;

namespace Com.DocuSign.DSA.Rpc
{
	/// <summary>
	/// Consts used in Dynamic RPC parsing
	/// tds 9.4
	/// </summary>
	public class Consts
	{
        #region RPC Type Bitmap
        /* Type Bitmap */
        public const ushort TMask      = 0xf;    /* Type Mask  (4bits)                  */
        /// <summary>
        /// Type codes fill the low four bits, so a code is value &amp; TMask. For example, 0x15
        /// &amp; 0xf = 5, which is Ulong.
        /// </summary>
        public const ushort Schar      = 0;      /* 8bit   signed data                  */
        public const ushort Uchar      = 1;      /* 8bit   unsigned data                */
        public const ushort Sshort     = 2;      /* 16bit  signed short                 */
        public const ushort Ushort     = 3;      /* 16bit  unsigned short               */
        public const ushort Slong      = 4;      /* 32bit  signed long word             */
        public const ushort Ulong      = 5;      /* 32bit  unsigned long word           */
        public const ushort Sint       = 6;      /* 32bit  signed integer               */
        public const ushort Uint       = 7;      /* 32bit  unsigned integer             */
        public const ushort Struct     = 8;      /* structured data type                */
        public const ushort Sint64     = 9;      /* 64bit  signed integer               */
        public const ushort Uint64     = 10;     /* 64bit  unsigned integer             */

        /// <summary>
        /// Direction uses bits 4 and 5. Shifting (value &amp; DIRMask) right by 4 gives the In, Out
        /// or InOut code: 0x30 &gt;&gt; 4 = 3.
        /// </summary>
        public const ushort DIRMask    = 0x30;    /* dir mask   (2bits)                  */
        public const ushort InB        = 0x10;    /* flag that the node is a in para_typ */
        public const ushort In         = 0x1;     /* code of the flag that the node is   */
        public const ushort OutB       = 0x20;    /* flag that the node is a out para_typ*/
        public const ushort Out        = 0x2;     /* code of the flag that the node is   */
        public const ushort InOutB     = 0x30;    /* flag that the node is a in out para_typ */
        public const ushort InOut      = 0x3;     /* code of the flag that the node is   */

		/// <summary>
		/// These flags sit above the type and direction fields, so all of them can be set together
		/// in one ushort.
		/// </summary>
		public const ushort ArrayB	   = 0x40;    /* flag that the node is an array      */
		public const ushort PointerB   = 0x80;	  /* flag that this is a pointer         */
		public const ushort OpaqueB	   = 0x100;   /* flag that this is a structure or    */
												  /* array of bytes, no conversion is    */
												  /* required                            */
		public const ushort NotNullB   = 0x200;   /* flag that this is a pointer and     */
												  /* should not be set NULL              */

		public const ushort Varbuf	   = 3;		  /* buffer length taken from 2nd parm   */
		/// <summary>
		/// These values reuse the numbers 1 to 3 of Uchar to Ushort and of In to InOut, so only the
		/// field that holds them tells them apart.
		/// </summary>
		public const ushort Asciiz	   = 2;		  /* zero terminated string              */
		public const ushort Varname	   = 1;		  /* length of string taken from 2nd parm*/
        #endregion
        #region RPC Node Type
        /* Node Types */
        public const ushort Function   = 1;
        public const ushort Structure  = 2;
        public const ushort Parmlist   = 3;
		#endregion

		#region RPC NULL
		 // alternate use of <spc> as flags, by read_spc and write_spc
         public const ushort NULL_INDICATION       = 0xAA55;
         public const ushort NOT_NULL_INDICATION   = 0x55AA;
		 /// <summary>
		 /// The value is negative, so it can never be mistaken for a real length.
		 /// </summary>
		 public const int NULL_VALUE_LEN     	   = -2;
		#endregion
	}
}
