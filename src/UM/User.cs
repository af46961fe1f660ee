/*
 * A plain mutable record of one user-management account: login name, common name, email, kind,
 * rights mask, update time, GUID, enrollment, login and certificate states, and three counters.
 * The constructor fills everything except GroupTechID. Every field can be replaced afterwards
 * through its property, with no checks.
 */
using System;


namespace Com.DocuSign.DSA.UM
{
    using static DSAEnum;
        
    public class User
    {
        /// <summary>
        /// The parameters share their names with the properties, so inside this body those names
        /// mean the parameters, not the properties. Note that RightMask is stored in m_RigntMask.
        /// Nulls and any enum values are stored as given.
        /// </summary>
        public User(String UserLoginName,
            String UserCN,
            String UserEmail,
            UserType Kind,
            int RightMask,
            DateTime UpdateTime,
            Guid Guid,
            UserEnrollmentStatus EnrollmentStatus,
            UserEnrollmentReason EnrollmentReason,
            UserLoginStatus LoginStatus,
            int Counter1,
            int Counter2,
            int Counter3,
            UserCertificateStatus UserCertStatus,
            PandingRequestStatus CertReqStatus)
        {
            m_UserLoginName = UserLoginName;
            m_UserCN = UserCN;
            m_UserEmail = UserEmail;
            m_Kind = Kind;
            m_RigntMask = RightMask;
            // A DateTime here, while the native info delegate returns the update time as a uint;
            // this class does no conversion between them.
            m_UpdateTime = UpdateTime;
            m_Guid = Guid;
            m_EnrollmentStatus = EnrollmentStatus;
            m_EnrollmentReason = EnrollmentReason;
            m_LoginStatus = LoginStatus;
            m_Counter1 = Counter1;
            m_Counter2 = Counter2;
            m_Counter3 = Counter3;
            m_UserCertStatus = UserCertStatus;
            m_CertReqStatus = CertReqStatus;
        }

        #region private members

        /// <summary>
        /// Each backing field below is written only by the constructor or by its own setter.
        /// </summary>
        private String m_UserLoginName;
        public String UserLoginName
        { get { return m_UserLoginName; } set { m_UserLoginName = value; } }

        private String m_UserCN;
        public String UserCN
        { get { return m_UserCN; } set { m_UserCN = value; } }

        private String m_UserEmail;
        public String UserEmail
        { get { return m_UserEmail; } set { m_UserEmail = value; } }

        /// <summary>
        /// Not a constructor parameter, so it stays 0 until set; long matches the Int64 group
        /// argument of the native add-user delegate.
        /// </summary>
        private long m_GroupTechID;
        public long GroupTechID
        { get { return m_GroupTechID; } set { m_GroupTechID = value; } }

        private UserType m_Kind;
        public UserType Kind
        { get { return m_Kind; } set { m_Kind = value; } }

        /// <summary>
        /// Stored as a plain int, so combining or testing individual bits is left to callers.
        /// </summary>
        private int m_RigntMask;
        public int RigntMask
        { get { return m_RigntMask; } set { m_RigntMask = value; } }

        private DateTime m_UpdateTime;
        public DateTime UpdateTime
        { get { return m_UpdateTime; } set { m_UpdateTime = value; } }

        private Guid m_Guid;
        public Guid Guid
        { get { return m_Guid; } set { m_Guid = value; } }

        private UserEnrollmentStatus m_EnrollmentStatus;
        public UserEnrollmentStatus EnrollmentStatus
        { get { return m_EnrollmentStatus; } set { m_EnrollmentStatus = value; } }

        private UserEnrollmentReason m_EnrollmentReason;
        public UserEnrollmentReason EnrollmentReason
        { get { return m_EnrollmentReason; } set { m_EnrollmentReason = value; } }

        private UserLoginStatus m_LoginStatus;
        public UserLoginStatus LoginStatus
        { get { return m_LoginStatus; } set { m_LoginStatus = value; } }

        private int m_Counter1;
        public int Counter1
        { get { return m_Counter1; } set { m_Counter1 = value; } }

        private int m_Counter2;
        public int Counter2
        { get { return m_Counter2; } set { m_Counter2 = value; } }

        private int m_Counter3;
        public int Counter3
        { get { return m_Counter3; } set { m_Counter3 = value; } }

        private UserCertificateStatus m_UserCertStatus;
        public UserCertificateStatus UserCertStatus
        { get { return m_UserCertStatus; } set { m_UserCertStatus = value; } }

        private PandingRequestStatus m_CertReqStatus;
        public PandingRequestStatus CertReqStatus
        { get { return m_CertReqStatus; } set { m_CertReqStatus = value; } }

        #endregion
    }
}
