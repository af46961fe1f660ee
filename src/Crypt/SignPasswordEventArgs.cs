/*
 * Event data carrying one Credentials value, which handlers can read or replace through a settable
 * property.
 */
using System;

namespace Com.DocuSign.DSA.Crypt
{
    public class SignPasswordEventArgs : EventArgs
    {
        private Credentials m_SignCredentials;
        public Credentials SignCredentials
        {
            get { return m_SignCredentials; }
            set { m_SignCredentials = value; }
        }
    }
}
