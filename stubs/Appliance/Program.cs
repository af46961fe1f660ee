// Stand-in for the signing appliance (a network device that holds users, their keys and
// certificates, and signs for them). It is not the appliance: a small program keeping its users,
// RSA keys, certificates from its own test CA, graphical images and extended information in
// memory, answering the client library's RPC protocol over TLS on loopback through an HTTP CONNECT
// proxy port (the client's SSLProxy setting), and its web services over HTTPS on the port the
// client's RestClient uses (8081; the client names the host, e.g. IPAddress=localhost). Its CA
// serves its CRL, an OCSP responder and a time stamp authority over HTTP on loopback, at the
// addresses the certificates it issues carry.
//
// Usage: Appliance --admin NAME --password PASSWORD [--data DIR] [--rpc-port PORT] [--hosts a,b]
//   --data     folder for the test CA (ca.p12, and root.pem for `cert-sync --user`); default ~/.appliance-standin
//   --rpc-port the proxy port for the RPC service; 0 picks a free one
//   --hosts    the server names the proxy serves (default cosign,localhost,127.0.0.1)
//   --http-port the CA's HTTP port (CRL, OCSP, time stamps); 0 picks a free one
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Appliance
{
    public class StandIn
    {
        private readonly RpcService m_Rpc;
        private readonly RestService m_Rest;
        private readonly HttpService m_Http;

        public int RpcPort { get { return m_Rpc.Port; } }
        public int RestPort { get { return m_Rest.Port; } }

        /// <summary>
        /// The address of the time stamp authority.
        /// </summary>
        public string TsaUrl { get { return m_Http.Url + "tsa"; } }

        /// <summary>
        /// One CA for every run of the stand-in, so its root is made trusted once.
        /// </summary>
        public static readonly string DefaultDataDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".appliance-standin");

        /// <summary>
        /// Starts the services, with one administrator.
        /// </summary>
        public StandIn(string dataDir, string admin, string password, int rpcPort = 0, IEnumerable<string> hosts = null, int restPort = 8081, int httpPort = 0)
        {
            var directory = new Directory(dataDir ?? DefaultDataDir);
            m_Http = new HttpService(directory, httpPort);
            m_Http.Start();
            directory.RevocationUrl = m_Http.Url;
            directory.Add(admin, admin, admin + "@appliance.test", Encoding.Unicode.GetBytes(password), 0x1 | 0x2 | 0x4);
            m_Rpc = new RpcService(directory, rpcPort, hosts ?? new[] { "cosign", "localhost", "127.0.0.1" });
            m_Rpc.Start();
            m_Rest = new RestService(directory, restPort);
            m_Rest.Start();
        }

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i]] = args[i + 1];
            if (!options.ContainsKey("--admin") || !options.ContainsKey("--password"))
            {
                Console.Error.WriteLine("usage: Appliance --admin NAME --password PASSWORD [--data DIR] [--rpc-port PORT] [--hosts a,b]");
                return 2;
            }
            string data = options.ContainsKey("--data") ? options["--data"] : DefaultDataDir;
            var standIn = new StandIn(data, options["--admin"], options["--password"],
                options.ContainsKey("--rpc-port") ? int.Parse(options["--rpc-port"]) : 0,
                options.ContainsKey("--hosts") ? options["--hosts"].Split(',') : null, 8081,
                options.ContainsKey("--http-port") ? int.Parse(options["--http-port"]) : 0);
            Console.WriteLine("appliance ready: rpc proxy 127.0.0.1:{0}, rest https://localhost:{1}/sapiws/, time stamps {2}, test root {3}", standIn.RpcPort, standIn.RestPort, standIn.TsaUrl, System.IO.Path.GetFullPath(System.IO.Path.Combine(data, "root.pem")));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
