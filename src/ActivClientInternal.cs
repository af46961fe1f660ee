/*
 * Internal enums for certificate-authority lookup status and kind, logging types and levels,
 * recovery mode and a system parameter id.
 */
namespace Com.DocuSign.DSA
{
    enum CAInfoStatus
    {
        Success,
        Pending,
        Failure,
        Finished
    };

    enum CAInfoType
    {
        AIA	= 1,
        CRL,
        CAType	
    };

    enum LogEventType
    {
        None,
        Error,
        Info,
        Detail = 4,
        Dump = 8
    };

    enum RecoverMethod
    {
        None,
        Auto
    }

    /// <summary>
    /// Each level adds the next bit, so Level3 is 1+2+4 = 7; All sets sixteen bits.
    /// </summary>
    enum LogLevel
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 1 + 2,
        Level3 = 1 + 2 + 4,
        Level4 = 1 + 2 + 4 + 8,
        All = 65535
    }

    enum SysParam
    {
        UserNameCaseSensitive = 173
    }
}
