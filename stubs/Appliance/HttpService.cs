// Part of the stand-in appliance (see Program.cs): its CA's HTTP service on loopback: the CRL
// (GET /crl), an OCSP responder (POST /ocsp) and an RFC 3161 time stamp authority (POST /tsa),
// each answer built from the Directory.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Tsp;

namespace Appliance
{
    internal class HttpService
    {
        private readonly Directory m_Directory;
        private readonly HttpListener m_Listener = new HttpListener();

        internal HttpService(Directory directory, int port)
        {
            m_Directory = directory;
            if (port == 0)
            {
                // A free port, taken for the prefix the listener needs.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://localhost:" + port + "/";
            m_Listener.Prefixes.Add(Url);
        }

        internal string Url { get; private set; }

        internal void Start()
        {
            m_Listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = m_Listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                byte[] body = ReadAll(context.Request.InputStream);
                byte[] answer;
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/crl":
                        context.Response.ContentType = "application/pkix-crl";
                        answer = m_Directory.Crl();
                        break;
                    case "/ocsp":
                        context.Response.ContentType = "application/ocsp-response";
                        answer = m_Directory.Ocsp(new OcspReq(body));
                        break;
                    case "/tsa":
                        context.Response.ContentType = "application/timestamp-reply";
                        answer = m_Directory.TimeStamp(new TimeStampRequest(body));
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        answer = new byte[0];
                        break;
                }
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("http: " + ex);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static byte[] ReadAll(Stream s)
        {
            using (var copy = new MemoryStream())
            {
                s.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
