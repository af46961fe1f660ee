/*
 * Wraps a MobSession supplied by the caller to read device-level facts from the server.
 * GetServerInfo collects the host, firmware and hardware versions, serial number, time, install
 * status, kinds, auth modes and cluster ID into a DSADevice, and GetServerTime reads the server
 * clock. Both methods call the session, compare its return code with MobLocal.MOB_OK, and throw
 * RpcDSAException carrying that code when it differs. The constructor puts one RPCServerCA, which
 * uses the same session, under the key "CA" in a public map. Dispose empties and drops that map
 * but leaves the session alone.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.mobbasic;

namespace Com.DocuSign.DSA.RPC
{
    class RPCServer : IDisposable
    {
        /// <summary>
        /// Supplied by the caller and passed on to the RPCServerCA; nothing in this class closes or
        /// disposes it.
        /// </summary>
        MobSession m_MobSession;

        #region MOB logical objects

        /// <summary>
        /// The constructor adds only the "CA" entry, and the map is null after Dispose.
        /// </summary>
        public Dictionary<string, RPCServerCA> m_RPCServerCAMap;

        #endregion MOB logical objects

        #region Public Methods

        public RPCServer(MobSession mobSession)
        {
            this.m_MobSession = mobSession;

            this.m_RPCServerCAMap = new Dictionary<string, RPCServerCA>();
            m_RPCServerCAMap["CA"] = new RPCServerCA(this.m_MobSession);
        }

        public Com.DocuSign.DSA.Crypt.DSADevice GetServerInfo()
        {
            //get server info and construct DSAServer object

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerInfo:");

            String hostname = null;
            uint firmware_ver_major = 0;
            uint firmware_ver_minor = 0;
            uint hardware_ver_major = 0;
            uint hardware_ver_minor = 0;
            String serial_num = null;
            DateTime time = DateTime.UtcNow;
            int install_Status = 0;
            ServerKind sk = new ServerKind();
            DirectoryKind dk = new DirectoryKind();
            uint subDirectoryKind = 0;
            AuthMode auth_mode = 0;
            AuthMode auth_mode2 = 0;
            int cluster_id = 0;

            // Each ref variable above gets a starting value because C# requires definite
            // assignment before passing by ref. If the call fails, those values are still copied
            // into the device below before the throw discards it.
            int rc = m_MobSession.GetServerInfo(ref hostname,
                                                ref firmware_ver_major,
                                                ref firmware_ver_minor,
                                                ref hardware_ver_major,
                                                ref hardware_ver_minor,
                                                ref serial_num,
                                                ref time,
                                                ref install_Status,
                                                ref sk,
                                                ref dk,
                                                ref subDirectoryKind,
                                                ref auth_mode,
                                                ref auth_mode2,
                                                ref cluster_id,
                                                true);

            DSADevice device = new DSADevice();
            device.SerialNumber = serial_num;
            // The uint parts are cast to int. A part above int.MaxValue would turn negative, and
            // the Version constructor would then throw ArgumentOutOfRangeException.
            device.FirmwareVersion = new Version((int)firmware_ver_major, (int)firmware_ver_minor);
            device.HardwareVersion = new Version((int)hardware_ver_major, (int)hardware_ver_minor);
            device.IPAddress = hostname;
            device.ServerTime = time;
            device.InstallStatus = install_Status;
            device.ServerKind = (int)sk;
            device.DirectoryKind = (int)dk;
            device.SubDirectoryKind = (int)subDirectoryKind;
            device.AuthMode = (int)auth_mode;
            device.AuthMode2 = (int)auth_mode2;
            device.ClusterID = cluster_id;

            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCServer::GetServerInfo: Failed to get server info with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetServerInfoFailed, rc);

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerInfo: End");

            return device;
        }

        public DateTime GetServerTime()
        {
            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerTime:");

            // This starting value exists only to satisfy the ref call; the result is whatever the
            // session writes.
            DateTime serverTime = DateTime.UtcNow;
            int rc = this.m_MobSession.GetServerTime(ref serverTime);

            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCServer::GetServerTime: Failed to get server time with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetServerTimeFailed, rc);

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerTime: End");

            return serverTime; ;
        }

        #endregion Public Methods

        public void Dispose()
        {
            // Because of the null check, a second Dispose does nothing.
            if (this.m_RPCServerCAMap != null)
            {
                this.m_RPCServerCAMap.Clear();
                this.m_RPCServerCAMap = null;
            }
        }
    }
}
