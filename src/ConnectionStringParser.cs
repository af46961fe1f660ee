using System;
using System.Collections.Generic;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Parses a connection string of the form "Key1=Value1;Key2=Value2". Keys are matched without
    /// regard to case; values are taken as written.
    /// </summary>
    internal class ConnectionStringParser
    {
        private readonly Dictionary<string, string> m_Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ConnectionStringParser(string connectionString)
        {
            foreach (string part in (connectionString ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                    throw new DSAException(String.Format("ConnectionStringParser: bad connection string part-{0}", part), DSAException.ExceptionErrorCode.BadConnectionString);
                m_Params[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
        }

        /// <summary>
        /// Throws when the key is not in the connection string.
        /// </summary>
        public string GetConnectionParam(string key)
        {
            string value;
            if (!m_Params.TryGetValue(key, out value))
                throw new DSAException(String.Format("ConnectionStringParser: key-{0} is not in the connection string", key), DSAException.ExceptionErrorCode.BadConnectionString);
            return value;
        }
    }
}
