using System.Linq;

namespace Com.DocuSign.DSA.Rpc
{
    #region RpcErrors (copy code from rpcglob.h)
    
    /// <summary>
    /// The codes run without gaps from 101 to 124. Existing numbers must keep their meaning, so new
    /// codes go after 124.
    /// </summary>
    public enum RpcErrors
	{
		RPC_RQ_OPENERR			    =101,		/* fopen on idlist failed			 */
		RPC_BADTABLE			    =102,		/* internal error - bad RPC node type*/
		RPC_SRV_badext			    =103,		/* EXTern function not in list		 */
		RPC_SRV_nofree			    =104,		/* no space for func name in func tbl*/
		RPC_SRV_nparms			    =105,		/* wrong number of parms in ext func */
		/// <summary>
		/// REQ_ and SRV_ entries with the same description still have distinct codes, 106 and 109
		/// here, so the code alone identifies the entry.
		/// </summary>
		RPC_REQ_inext			    =106,		/* internal error - input > extern   */
		RPC_REQ_nofree			    =107,
		RPC_REQ_rtnovf			    =108,		/* return buffer overflow            */
		RPC_SRV_inext			    =109,		/* internal error - input > extern   */
		RPC_SRV_inbovf			    =110,		/* input buffer overflow             */
		RPC_SRV_outext			    =111,		/* internal error - ouput > extern   */
		RPC_SRV_outovf			    =112,		/* output buffer overflow            */
		RPC_SRV_badop			    =113,		/* internal error - bad RPC call code*/
		RPC_SRV_badcksum			=114,		/* RPC input checksum bad			 */
		RPC_REQ_invalid_fun		    =115,		/* no such function                  */
		RPC_SRV_baddll			    =116,
		RPC_SRV_bad_cpy_parm		=117,
		RPC_SRV_bad_NULL_ind		=118,
		RPC_REQ_bad_ext			    =119,		/* function not in idd file          */
		RPC_SRV_bad_ext			    =120,		/* function not in idd file          */
		RPC_SRV_BAD_PARAM_TYPE	    =121,		/* hit a node which is not a struct  */
		                                        /* structure name expected here      */

		/* old RPC goldsch.h errors */
		RPC_SRV_BAD_OPAQUE		    =122,
		RPC_NULL_not_allowed		=123,
		RPC_Send_Recv_Err			=124,

	};
	#endregion
}
