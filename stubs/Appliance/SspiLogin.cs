// Part of the stand-in appliance (see Program.cs): stands in for the appliance's side of Windows
// integrated login (SSPI, the SSPI and SSPI_WITH_ADMIN frames), speaking the plain token scheme of
// the client's secur32 stand-in (stubs/sspi/secur32.c), not Kerberos or NTLM:
//   "SSI1", kind (0 logon session, 1 explicit credentials), u16 BE length + user (UTF-8), 16-byte nonce
//     -> "SSC1", 16-byte challenge
//   "SSA1", SHA-256(secret | client nonce | challenge | user) -> the user is logged in
// The secret is empty for a logon session and the user's password for explicit credentials.
// Each reply body is a u16 BE status, then the token; the client reports a status n as 5705 + n.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA;

namespace Appliance
{
    internal class SspiLogin
    {
        private const int NonceSize = 16;
        private static readonly int AcceptError = Status(MobLocal.MOB_LOGIN_SRV_ACCEPT_ERR);
        private static readonly int UnknownUser = Status(MobLocal.MOB_LOGIN_SRV_ACCEPT_GUID_ERR);

        private class Pending
        {
            internal User User;
            internal byte[] Secret, Proven;
        }

        private readonly Directory m_Directory;
        private readonly ConditionalWeakTable<Session, Pending> m_Pending = new ConditionalWeakTable<Session, Pending>();

        internal SspiLogin(Directory directory)
        {
            m_Directory = directory;
        }

        /// <summary>
        /// The status that the client reports as the given code.
        /// </summary>
        private static int Status(int code)
        {
            return code - MobLocal.MOB_LOGIN_SRV_FIRST_ERROR + 1;
        }

        /// <summary>
        /// Answers one SSPI frame's token with the reply body.
        /// </summary>
        internal byte[] Answer(Session session, byte[] token, bool adminLogin)
        {
            string magic = token.Length >= 4 ? Encoding.ASCII.GetString(token, 0, 4) : "";
            Pending pending;
            if (magic == "SSI1" && token.Length >= 7)
            {
                m_Pending.Remove(session);
                int n = (token[5] << 8) | token[6];
                if (token.Length != 7 + n + NonceSize)
                    return Reply(AcceptError);
                User user = m_Directory.Find(Encoding.UTF8.GetString(token, 7, n));
                if (user == null)
                    return Reply(UnknownUser);
                if (adminLogin && !user.IsAdmin)
                    return Reply(AcceptError);
                byte[] challenge = new byte[NonceSize];
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(challenge);
                // What the client's proof must hash, but for the secret in front.
                byte[] proven = token.Skip(7 + n).Concat(challenge).Concat(token.Skip(7).Take(n)).ToArray();
                m_Pending.Add(session, new Pending { User = user, Secret = token[4] == 1 ? user.Password : new byte[0], Proven = proven });
                return Reply(0, Encoding.ASCII.GetBytes("SSC1").Concat(challenge).ToArray());
            }
            if (magic == "SSA1" && m_Pending.TryGetValue(session, out pending))
            {
                m_Pending.Remove(session);
                byte[] expected;
                using (var sha = SHA256.Create())
                    expected = sha.ComputeHash(pending.Secret.Concat(pending.Proven).ToArray());
                if (!token.Skip(4).SequenceEqual(expected))
                    return Reply(AcceptError);
                session.User = pending.User;
                session.Authenticated = true;
                return Reply(0);
            }
            return Reply(AcceptError);
        }

        private static byte[] Reply(int status, byte[] token = null)
        {
            return new[] { (byte)(status >> 8), (byte)status }.Concat(token ?? new byte[0]).ToArray();
        }
    }
}
