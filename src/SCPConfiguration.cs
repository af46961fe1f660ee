/*
 * Finds servers that Active Directory advertises as service connection points tagged with a fixed
 * keyword, and turns each point's binding string into a ServerConfiguration stored under its
 * address. The constructor runs the lookup at once, and GetSCP can be called again to rebuild the
 * same dictionary that AddressServers hands out. Global catalogs of the current forest are queried
 * in turn until one returns a match. Failures at each level are logged, not thrown, so an
 * unreachable directory leaves the dictionary empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace Com.DocuSign.DSA
{
    #region SCPLocator
    public class SCPConfiguration
    {
        private const string CoSignGUIDStr = "e70fe457-7ac9-47d6-91e3-e620f4d3b5da";
        private const Int32 MaxPageSizeSearch = 1000;
        private const Int32 SSLPort = 443;

        /// <summary>
        /// Keyed by the address field of the binding string; a later entry with the same address
        /// replaces the earlier one.
        /// </summary>
        private Dictionary<String, ServerConfiguration> m_AddressServers = new Dictionary<String, ServerConfiguration>();

        public SCPConfiguration()
        {
            GetSCP();
        }

        internal void GetSCP()
        {
            try
            {
                // Clearing, rather than reallocating, keeps the instance callers got from
                // AddressServers, so they see the rebuilt contents.
                AddressServers.Clear();

                GlobalCatalogCollection gcc = Forest.GetCurrentForest().FindAllGlobalCatalogs();
                foreach (GlobalCatalog gc in gcc)
                {
                    try
                    {
                        using (DirectorySearcher ds = gc.GetDirectorySearcher())
                        {
                            ds.PageSize = MaxPageSizeSearch;
                            ds.SearchScope = SearchScope.Subtree;
                            // Matches only serviceConnectionPoint objects whose keywords include
                            // the constant identifier, searched across the whole subtree of the
                            // catalog.
                            ds.Filter = string.Format("(&(objectClass=serviceConnectionPoint)(|(keywords={0})))", CoSignGUIDStr);
                            ds.PropertiesToLoad.Add("serviceBindingInformation");

                            using (SearchResultCollection results = ds.FindAll())
                            {
                                // The break below is reached once a catalog returns at least one
                                // match, even if every entry then fails to parse. Later catalogs
                                // are tried only after an empty result or a thrown error.
                                if (results != null && results.Count > 0)
                                {
                                    foreach (SearchResult sr in results)
                                    {
                                        try
                                        {
                                            // Read the Service Connection Point attribute (serviceBindingInformation) for 
                                            // locating server in the local site
                                            string binding = sr.Properties["serviceBindingInformation"][0] as String;

                                            if (!String.IsNullOrEmpty(binding))
                                            {
                                                // serviceBindingInformation in SCP: ClusterID-MobilityPrincipalName@Address:Port:Active:ServerAuthMode:ServerAuthMode2:DaysLockout:LockoutIntervalSeconds:WindowsAuthType:AuthTimeoutSeconds
                                                string[] elems = binding.Split(new[] { '-', '@', ':' });
                                                // For a binding such as 3-name@host:443:1:2:0,
                                                // splitting on all three separators gives 3, name,
                                                // host, 443, 1, 2, 0, so the address is elems[2]. A
                                                // binding with fewer than seven parts throws on the
                                                // index, and the catch skips that entry.
                                                string address = elems[2];
                                                ServerConfiguration server = new ServerConfiguration();
                                                // A non-numeric field throws here, before the entry
                                                // is stored, so only this entry is skipped.
                                                server.ClusterID = Int32.Parse(elems[0]);
                                                server.MobilityPrincipalName = elems[1];
                                                Int32 port = Int32.Parse(elems[3]);

                                                // A port other than 443 is only logged; the entry is
                                                // still stored.
                                                if (port != SSLPort)
                                                {
                                                    StdLog.SL.Write(LogEventType.Info, string.Format("SCPConfiguration:: Error: port-{0} is diffrent from SSL port-{1}", port, SSLPort));
                                                }
                                                if (!string.IsNullOrEmpty(elems[4]))
                                                {
                                                    // Any nonzero number gives true and zero gives
                                                    // false; an empty field leaves the
                                                    // ServerConfiguration default.
                                                    server.Active = Convert.ToBoolean(Int32.Parse(elems[4]));
                                                }
                                                if (!string.IsNullOrEmpty(elems[5]))
                                                {
                                                    // The parsed number is cast without a range check,
                                                    // so values outside the enum are kept as they are.
                                                    server.AuthMode = (AuthMode)Int32.Parse(elems[5]);
                                                }
                                                if (!string.IsNullOrEmpty(elems[6]))
                                                {
                                                    server.AuthMode2 = (AuthMode)Int32.Parse(elems[6]);
                                                }

                                                server.DirectoryKind = DirectoryKind.AD;
                                                // Stored only after every field has parsed, so a
                                                // failing entry never leaves a partial record.
                                                m_AddressServers[address] = server;
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            StdLog.SL.Write(LogEventType.Info, string.Format("SCPConfiguration:: fails to read SCP entry with error-{0}, continue to the next entry", ex.Message));
                                        }
                                    }

                                    // we have found server, stop from attempt to get address from other global catalog
                                    break;
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // A failure with one catalog, such as an unreachable server, moves on to
                        // the next catalog.
                        StdLog.SL.Write(LogEventType.Info, string.Format("SCPConfiguration:: fails to get SCP with error-{0}, continue to the next Global Catalog", e.Message));
                    }
                }

                foreach (String key in AddressServers.Keys)
                {
                    StdLog.SL.Write(LogEventType.Detail, string.Format("SCPConfiguration: Address-{0}: AuthMode-{1}, AuthMode2-{2}, DirectoryKind-{3}, SubDirectoryKind-{4}, Active-{5}, ServerID-{6}, ClusterID-{7}",
                        key, AddressServers[key].AuthMode, AddressServers[key].AuthMode2, AddressServers[key].DirectoryKind, AddressServers[key].SubDirectoryKind, AddressServers[key].Active,
                        AddressServers[key].MobilityPrincipalName, AddressServers[key].ClusterID));
                }
            }
            catch (System.Exception e)
            {
                // Reached when the forest or its catalogs can't be found; the dictionary then
                // stays as cleared or partly filled.
                StdLog.SL.Write(LogEventType.Info, string.Format("SCPConfiguration:: fails to get SCP with error-{0}", e.Message));
            }
        }

        public Dictionary<String, ServerConfiguration> AddressServers 
        { 
            get
            {
                return m_AddressServers;
            }  
        }

    }
    #endregion
}
