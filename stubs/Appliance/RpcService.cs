// Part of the stand-in appliance (see Program.cs): the appliance's RPC service over TLS, reached
// through an HTTP CONNECT proxy as the client's SSLProxy setting does. It answers the frames and
// the RPC calls the client library makes, computing each answer from the Directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using Com.DocuSign.DSA;
using Com.DocuSign.DSA.Rpc;

namespace Appliance
{
    internal class RpcService : TcpService
    {
        private const int HeaderSize = 40;
        private const byte SSPI = 1, RPC = 2, USRPWD = 3, SSPI_WITH_ADMIN = 6, USRPWD_WITH_ADMIN = 7, SAML = 10, CLEAR_SESSION = 12;

        private readonly Directory m_Directory;
        private readonly SspiLogin m_Sspi;
        private readonly HashSet<string> m_Hosts;
        private readonly Dictionary<string, RpcInterface> m_Interfaces;

        /// <summary>
        /// Serves the proxy port; CONNECT requests for hosts other than those named are refused,
        /// as a proxy refuses hosts it cannot reach.
        /// </summary>
        internal RpcService(Directory directory, int port, IEnumerable<string> hosts)
            : base("rpc", port)
        {
            m_Directory = directory;
            m_Sspi = new SspiLogin(directory);
            m_Hosts = new HashSet<string>(hosts, StringComparer.OrdinalIgnoreCase);
            m_Interfaces = new[] { "mobbasic", "mobadmin", "mobpush", "mobinstall", "mobinternal" }.ToDictionary(n => n, n => new RpcInterface(n));
        }

        protected override void Serve(NetworkStream net)
        {
            string host = ReadConnect(net);
            if (!m_Hosts.Contains(host))
            {
                Send(net, "HTTP/1.0 502 Bad Gateway\r\n\r\n");
                return;
            }
            Send(net, "HTTP/1.0 200 Connection established\r\n\r\n");
            using (var tls = new SslStream(net, false))
            {
                tls.AuthenticateAsServer(m_Directory.TlsCertificate, false, SslProtocols.Tls12, false);
                var session = new Session();
                byte[] frame;
                while ((frame = ReadFrame(tls)) != null)
                {
                    byte[] reply = Answer(session, frame);
                    tls.Write(reply, 0, reply.Length);
                    tls.Flush();
                }
            }
        }

        /// <summary>
        /// Reads "CONNECT host:port HTTP/1.0" and its headers; returns the host.
        /// </summary>
        private static string ReadConnect(Stream s)
        {
            string target = ReadHead(s).Split(' ')[1];
            // Only the host is kept from the CONNECT target and the port after the last colon is
            // dropped, so every accepted tunnel reaches this same service; a real HTTP CONNECT
            // proxy would open its tunnel to the port the client named.
            return target.Substring(0, target.LastIndexOf(':'));
        }

        private static void Send(Stream s, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            s.Write(bytes, 0, bytes.Length);
            s.Flush();
        }

        private static byte[] ReadFrame(Stream s)
        {
            byte[] head = ReadExactly(s, 8);
            if (head == null)
                return null;
            int len = (head[4] << 24) | (head[5] << 16) | (head[6] << 8) | head[7];
            byte[] rest = ReadExactly(s, len - 8);
            return head.Concat(rest).ToArray();
        }

        private static byte[] ReadExactly(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                    return got == 0 ? null : throw new IOException("frame cut short");
                got += r;
            }
            return buf;
        }

        private static byte[] Frame(byte type, byte[] body)
        {
            byte[] frame = new byte[HeaderSize + body.Length];
            frame[0] = type;
            int len = frame.Length;
            frame[4] = (byte)(len >> 24); frame[5] = (byte)(len >> 16); frame[6] = (byte)(len >> 8); frame[7] = (byte)len;
            body.CopyTo(frame, HeaderSize);
            return frame;
        }

        private byte[] Answer(Session session, byte[] frame)
        {
            switch (frame[0])
            {
                case RPC:
                    return Frame(RPC, Call(session, frame));
                case USRPWD:
                case USRPWD_WITH_ADMIN:
                    int status = PasswordLogin(session, frame, frame[0] == USRPWD_WITH_ADMIN);
                    return Frame(frame[0], new[] { (byte)(status >> 8), (byte)status });
                case SSPI:
                case SSPI_WITH_ADMIN:
                    return Frame(frame[0], m_Sspi.Answer(session, frame.Skip(HeaderSize).ToArray(), frame[0] == SSPI_WITH_ADMIN));
                case CLEAR_SESSION:
                    session.User = null;
                    session.Authenticated = false;
                    return Frame(CLEAR_SESSION, new byte[4]);
                default:
                    int unsupported = MobLocal.MOB_LOGIN_UNSUPPORTED_AUTH_MODE;
                    return Frame(frame[0], new[] { (byte)(unsupported >> 8), (byte)unsupported });
            }
        }

        /// <summary>
        /// A user/password frame: domain, user (big-endian byte count, UTF-16LE with a NUL),
        /// password (count, bytes), dialog type, flags. Returns the status to send.
        /// </summary>
        private int PasswordLogin(Session session, byte[] frame, bool adminLogin)
        {
            int p = HeaderSize;
            Func<byte[]> field = () =>
            {
                int n = (frame[p] << 8) | frame[p + 1];
                byte[] v = frame.Skip(p + 2).Take(n).ToArray();
                p += 2 + n;
                return v;
            };
            field();    // domain
            string user = Encoding.Unicode.GetString(field()).TrimEnd('\0');
            byte[] password = field();
            User found = m_Directory.Find(user);
            if (!m_Directory.CheckPassword(found, password))
                return MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR;
            if (adminLogin && !found.IsAdmin)
                return MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV;
            session.User = found;
            session.Authenticated = true;
            return MobLocal.MOB_OK;
        }

        /// <summary>
        /// An RPC frame: op, function id, interface name, checksum, then the parameters. The reply
        /// body is the status, the DB status (0: outputs follow, 1: none) and the outputs.
        /// </summary>
        private byte[] Call(Session session, byte[] frame)
        {
            var r = new BinaryReader(new MemoryStream(frame, HeaderSize, frame.Length - HeaderSize));
            r.ReadUInt16();     // op
            ushort funId = r.ReadUInt16();
            string dll = Encoding.ASCII.GetString(r.ReadBytes(12)).TrimEnd('\0');
            r.ReadUInt16();     // checksum

            RpcInterface rpc = m_Interfaces[dll];
            FDESCR function = rpc.Functions.First(f => f.fun_id == funId);
            STRDESCR str = rpc.Structures[function.strindx];
            object[] args = rpc.Codec.Decode(str, function.direc, r);
            object[] outs = (object[])args.Clone();

            int status;
            Func<Session, object[], object[], int> handler;
            if (!Handlers.TryGetValue(function.fun_name, out handler))
                status = MobLocal.MOB_UNSUPPORTED_FUNCTION;
            else
                status = handler(session, args, outs);
            if (status != MobLocal.MOB_OK)
                session.LastError = status;

            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write((ushort)status);
            w.Write((ushort)(status == MobLocal.MOB_OK ? 0 : 1));
            if (status == MobLocal.MOB_OK)
                rpc.Codec.Encode(str, function.direc, outs, args, w);
            return body.ToArray();
        }

        private Dictionary<string, Func<Session, object[], object[], int>> m_Handlers;

        private Dictionary<string, Func<Session, object[], object[], int>> Handlers
        {
            get { return m_Handlers ?? (m_Handlers = new RpcHandlers(m_Directory).All()); }
        }
    }
}
