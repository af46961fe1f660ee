/*
 * Tracks cluster servers and when connections to them failed. MobServerInfo describes one server
 * and can be built as a copy of another. CLastConnFailInfo keeps failure times in one static
 * dictionary, so every instance sees the same data. An address counts as blocked while it has an
 * entry. Entries are removed only by ClearLastConnFail, so blocks expire only when that method
 * runs.
 */
using System;
using Com.DocuSign.DSA.mobbasic;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace Com.DocuSign.DSA
{
    public class MobServerInfo
    {
        public string Address;
        public SERVER_INFO ServerInfo = new SERVER_INFO();
        public ServerKind ServerKind;
        public AuthMode AuthMode;
        public AuthMode AuthMode2;
        public DirectoryKind DirectoryKind;
        public uint SubDirectoryKind;
        public int InstallStatus;
        public string MobilityPrincipalName = string.Empty;
        public bool Active = true;
        public int ClusterID = 1;

        public MobServerInfo()
        {
        }

        public MobServerInfo(MobServerInfo mobSrvInfo)
        {
            this.Address = mobSrvInfo.Address;
            this.ServerInfo = mobSrvInfo.ServerInfo;
            this.ServerKind = mobSrvInfo.ServerKind;
            this.AuthMode = mobSrvInfo.AuthMode;
            this.AuthMode2 = mobSrvInfo.AuthMode2;
            this.DirectoryKind = mobSrvInfo.DirectoryKind;
            this.SubDirectoryKind = mobSrvInfo.SubDirectoryKind;
            this.MobilityPrincipalName = mobSrvInfo.MobilityPrincipalName;
            this.ClusterID = mobSrvInfo.ClusterID;
            this.Active = mobSrvInfo.Active;
        }
    }

    public class CLastConnFailInfo
    {
        private static ConcurrentDictionary<string, DateTime> s_LastConnFail = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// Clear ConnFail information if server is not blocking
        /// </summary>
        public void ClearLastConnFail()
        {
            // An entry is removed once its failure time plus BlockTime seconds is earlier than
            // now. For example, a failure at 10:00:00 with BlockTime 60 is cleared by a call at
            // 10:01:01. The matches are copied into a list before any removal.
            List<KeyValuePair<string, DateTime>> blockList = s_LastConnFail.Where(e => e.Value.AddSeconds(DSAConfiguration.Instance.BlockTime) < DateTime.Now).ToList();
            DateTime dt;

            foreach (KeyValuePair<string, DateTime> entry in blockList)
            {
                StdLog.SL.Write(LogEventType.Detail,
                    string.Format(
                        "ConnFailInfo::ClearLastConnFail: address({0}) Block time elapsed ConnFail({1}) < CurTime({2}), cleared and valid",
                        entry.Key, DSAConfiguration.Instance.BlockTime, DateTime.Now));
                s_LastConnFail.TryRemove(entry.Key, out dt);
            }
        }

        public DateTime GetLastConnFail(string address)
        {
            DateTime lastFail = DateTime.MinValue;
            // For an address with no entry, TryGetValue sets lastFail to default(DateTime), which
            // equals DateTime.MinValue, so that is the result.
            s_LastConnFail.TryGetValue(address, out lastFail);

            StdLog.SL.Write(LogEventType.Detail,
                                    string.Format(
                                        "ConnFailInfo::GetLastConnFail: connection failure for server {0} = {1}",
                                        address, lastFail));

            return lastFail;
        }

        public bool IsBlocked(string address)
        {
            // Only checks that an entry exists, not how old it is.
            return s_LastConnFail.ContainsKey(address);
        }

        public void SetLastTimeFail(string address)
        {
            // The indexer overwrites any earlier time, so each new failure restarts the block
            // window.
            s_LastConnFail[address] = DateTime.Now;
        }
    }
}
