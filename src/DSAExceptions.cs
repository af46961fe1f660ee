/*
 * Subclasses of DSAException that each fix the exception family, so the logged text and the Family
 * property name the area that failed. The SAPIL, Rest and Rpc forms also keep the native return
 * code in InnerRc.
 */
namespace Com.DocuSign.DSA
{
    public class DocumentDSAException : DSAException
    {
        public DocumentDSAException(string msg, ExceptionErrorCode errorCode) : base(msg, errorCode, ExceptionFamily.Document) { }

        public DocumentDSAException(string msg) : base(msg, ExceptionErrorCode.NoError, ExceptionFamily.Document) { }
    };

    public class SAPILDSAException : DSAException
    {
        public SAPILDSAException(string msg, ExceptionErrorCode errorCode, int innerRc)
            : base(msg, errorCode, ExceptionFamily.SAPIL)
        {
            m_InnerRc = innerRc;
        }

        public SAPILDSAException(string msg)
            : base(msg, ExceptionErrorCode.NoError, ExceptionFamily.SAPIL)
        { }
    };

    public class RestDSAException : DSAException
    {
        public RestDSAException(string msg, ExceptionErrorCode errorCode, int innerRc)
            : base(msg, errorCode, ExceptionFamily.Rest)
        {
            m_InnerRc = innerRc;
        }

        public RestDSAException(string msg)
            : base(msg, ExceptionErrorCode.NoError, ExceptionFamily.Rest)
        { }
    };

    public class RpcDSAException : DSAException
    {
        /// <summary>
        /// innerRc defaults to 0, so Rpc callers may leave it out.
        /// </summary>
        public RpcDSAException(string msg, ExceptionErrorCode errorCode, int innerRc=0)
            : base(msg, errorCode, ExceptionFamily.Rpc)
        {
            m_InnerRc = innerRc;
        }

        public RpcDSAException(string msg)
            : base(msg, ExceptionErrorCode.NoError, ExceptionFamily.Rpc)
        { }
    };

    public class DocumentEncryptedException : DocumentDSAException
    {
        /// <summary>
        /// Uses a fixed message with NoError under the Document family. Catching
        /// DocumentDSAException also catches this type, since it derives from it.
        /// </summary>
        public DocumentEncryptedException() : base("Document is encrypted. Please supply password") { }
    };
}
// end of namespace
