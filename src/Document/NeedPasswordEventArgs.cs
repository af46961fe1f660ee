/*
 * Event data carrying an owner password and a user password as settable strings, so handlers can
 * read or supply either one.
 */
namespace Com.DocuSign.DSA.Document
{
    using System;

    public class NeedPasswordEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null until a handler sets it.
        /// </summary>
        private string m_OwnerPassword;
        private string m_UserPassword;

        public string OwnerPassword
        {
            get
            {
                return this.m_OwnerPassword;
            }
            set
            {
                this.m_OwnerPassword = value;
            }
        }

        public string UserPassword
        {
            get
            {
                return this.m_UserPassword;
            }
            set
            {
                this.m_UserPassword = value;
            }
        }
    }
}
