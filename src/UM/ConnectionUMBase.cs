/*
 * Declares the contract that a user-management connection implements. It can be opened with
 * credentials (optionally validating them), checked and closed. It can add, update, delete and
 * fetch users and set their passwords, all by login name, and add, delete or read a user's
 * extended information keyed by its type.
 */
namespace Com.DocuSign.DSA.UM
{
    abstract class ConnectionUMBase
    {
        public abstract void Open(Credentials credentials, bool validateCreds = true);
        public abstract bool IsOpen();
        public abstract void Close();

        public abstract void AddUser(string userLoginName, string userCN, string userEmail, byte[] password,DSAEnum.UserRight userRights, long groupTechID);
        public abstract void UpdateUser(string userLoginName, string userCN, string userEmail, DSAEnum.UserRight userRights, bool addAndUpdate);
        public abstract void DeleteUser(string userLoginName);
        public abstract void SetCredentials(string userLoginName, byte[] password);
        public abstract User GetUser(string userLoginName);

        public abstract void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData);
        public abstract void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType);
        public abstract string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType);
    }
}
