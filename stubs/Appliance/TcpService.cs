// Part of the stand-in appliance (see Program.cs): what its TCP services share: a loopback
// listener serving each connection on a thread of its own, and reading an HTTP head.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Appliance
{
    internal abstract class TcpService
    {
        private readonly string m_Name;
        private readonly TcpListener m_Listener;

        protected TcpService(string name, int port)
        {
            m_Name = name;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
        }

        internal int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

        internal void Start()
        {
            m_Listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = m_Listener.AcceptTcpClient();
                    new Thread(() => Run(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Run(TcpClient client)
        {
            try
            {
                using (client)
                    Serve(client.GetStream());
            }
            catch (Exception ex)
            {
                // A client going away is the usual end of a connection.
                if (!(ex is IOException))
                    Console.Error.WriteLine(m_Name + ": " + ex);
            }
        }

        protected abstract void Serve(NetworkStream stream);

        /// <summary>
        /// Reads a request line and its headers, up to and including the empty line ending them.
        /// </summary>
        protected static string ReadHead(Stream s)
        {
            var head = new StringBuilder();
            while (head.Length < 4 || head[head.Length - 4] != '\r' || head[head.Length - 3] != '\n' || head[head.Length - 2] != '\r' || head[head.Length - 1] != '\n')
            {
                int b = s.ReadByte();
                if (b < 0)
                    throw new IOException("connection closed in an HTTP head");
                head.Append((char)b);
            }
            return head.ToString();
        }
    }
}
