// Part of the stand-in appliance (see Program.cs): the RPC calls it answers, each computed from the
// Directory and the caller's session. Arguments and outputs are in RpcCodec's value form, one
// slot a parameter, in the order of the call's descriptor.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.DocuSign.DSA;

namespace Appliance
{
    /// <summary>
    /// What one connection knows: the user it logged in, and the CA data being read.
    /// </summary>
    internal class Session
    {
        internal User User;
        internal bool Authenticated;
        internal int LastError;
        internal byte[] CaData;
    }

    internal class RpcHandlers
    {
        private const int ServerKindStandalone = 1, DirectoryKindPush = 3, AuthModeDbUser = 4, InstalledSuccessfully = 400;
        private const int CaInfoAia = 1, CaInfoPending = 1, CaInfoFinished = 3;
        private static readonly int OK = MobLocal.MOB_OK;

        private readonly Directory m_Directory;

        internal RpcHandlers(Directory directory)
        {
            m_Directory = directory;
        }

        internal Dictionary<string, Func<Session, object[], object[], int>> All()
        {
            return new Dictionary<string, Func<Session, object[], object[], int>>
            {
                // mobbasic
                { "mob_get_server_info", (s, a, o) => { o[0] = ServerInfo(); return OK; } },
                { "mob_get_server_info_ex", ServerInfoEx },
                { "mob_authenticate_ex3", Authenticate },
                { "mob_login_", (s, a, o) => { o[0] = 0; return s.Authenticated ? OK : MobLocal.MOB_USER_IS_NOT_AUTHENTICATED; } },
                { "mob_get_last_extended_error", (s, a, o) => { o[0] = 0; o[1] = s.LastError; return OK; } },
                { "mob_RSA_decrypt", Sign },
                { "mob_object_find_init_3", (s, a, o) => LoggedIn(s, () => { o[3] = new object[] { Context((uint)a[1], 0) }; return OK; }) },
                { "mob_object_find_cont", FindObjects },
                { "mob_object_write", (s, a, o) => LoggedIn(s, () => { s.User.Objects[(uint)a[1]] = new StoredObject { Store = (uint)a[0], Data = (byte[])a[2] }; return OK; }) },
                { "mob_object_delete", (s, a, o) => LoggedIn(s, () => s.User.Objects.Remove((uint)a[1]) ? OK : MobLocal.MOB_OBJECT_NOT_FOUND) },
                { "mob_get_CA_info_init", CaInfoInit },
                { "mob_get_CA_info_cont", CaInfoCont },
                { "mob_OCSP_get_by_cert", (s, a, o) => LoggedIn(s, () => { byte[] r = m_Directory.Ocsp((byte[])a[0]); o[2] = r; o[3] = r.Length; return OK; }) },
                // mobadmin
                { "mob_get_install_status", (s, a, o) => { o[0] = InstalledSuccessfully; return OK; } },
                { "mob_get_user_by_GUID_3", UserByGuid },
                { "mob_user_ext_info_get", ExtInfoGet },
                { "mob_user_ext_info_add", ExtInfoAdd },
                { "mob_user_ext_info_delete", ExtInfoDelete },
                // mobpush
                { "mob_push_user_add_ex1", UserAdd },
                { "mob_push_user_write", UserWrite },
                { "mob_push_user_delete", UserDelete },
                { "mob_push_update_credential", UpdateCredential },
                { "mob_push_account_get_by_user_GUID", AccountByUserGuid },
                // mobinstall
                { "mob_inst_get_last_error", (s, a, o) => { o[0] = s.LastError; o[1] = ErrorName(s.LastError); return OK; } },
                // mobinternal
                { "mob_get_GUID_by_tech_id", GuidByTechId },
            };
        }

        private static int LoggedIn(Session s, Func<int> call)
        {
            return s.Authenticated ? call() : MobLocal.MOB_USER_IS_NOT_AUTHENTICATED;
        }

        private static int Admin(Session s, Func<int> call)
        {
            return LoggedIn(s, () => s.User.IsAdmin ? call() : MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV);
        }

        private static uint Now
        {
            get { return (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
        }

        /// <summary>
        /// SERVER_INFO: firmware, hardware, serial number, time.
        /// </summary>
        private object[] ServerInfo()
        {
            return new object[] { new object[] { 8u, 5u }, new object[] { 1u, 0u }, m_Directory.SerialNumber, Now };
        }

        private int ServerInfoEx(Session s, object[] a, object[] o)
        {
            o[0] = ServerInfo();
            o[1] = InstalledSuccessfully;
            o[2] = ServerKindStandalone;
            o[3] = DirectoryKindPush;
            o[4] = 0u;
            o[5] = AuthModeDbUser;
            o[6] = 0;
            o[7] = 1;
            o[8] = "cosign";
            return OK;
        }

        /// <summary>
        /// dialog, GUID, domain, its length, user, its length, password, its length, flags,
        /// flags string, challenge (out), challenge length (in-out).
        /// </summary>
        private int Authenticate(Session s, object[] a, object[] o)
        {
            User user = m_Directory.FindByGuid((string)a[1]);
            if (!m_Directory.CheckPassword(user, (byte[])a[6]))
                return MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR;
            s.User = user;
            s.Authenticated = true;
            o[10] = new byte[0];
            o[11] = 0u;
            return OK;
        }

        /// <summary>
        /// store, key file, key size, the padded block (in), the signature (out).
        /// </summary>
        private int Sign(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User owner = m_Directory.FindByKeyFile((uint)a[1]);
                if (owner != s.User)
                    return MobLocal.MOB_OBJECT_NOT_FOUND;
                int keySize = (int)a[2];
                o[4] = m_Directory.RawSign(owner, ((byte[])a[3]).Take(keySize).ToArray());
                return OK;
            });
        }

        /// <summary>
        /// An enumeration context: the object class asked for and the position reached.
        /// </summary>
        private static byte[] Context(uint objectClass, int position)
        {
            return BitConverter.GetBytes(objectClass).Concat(BitConverter.GetBytes(position)).ToArray();
        }

        /// <summary>
        /// The PKCS#11 class in a record's first byte for each object class the client asks for
        /// (1 private, 2 public, 3 certificate, 1000 data); class 0 asks for all.
        /// </summary>
        private static bool IsOfClass(byte[] record, uint objectClass)
        {
            switch (objectClass)
            {
                case 0: return true;
                case 1: return record[0] == 3;
                case 2: return record[0] == 2;
                case 3: return record[0] == 1;
                case 1000: return record[0] == 0;
                default: return false;
            }
        }

        /// <summary>
        /// context (in-out), the objects (in-out array, as many as asked), how many (in-out).
        /// </summary>
        private int FindObjects(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                byte[] ctx = (byte[])((object[])a[0])[0];
                uint objectClass = BitConverter.ToUInt32(ctx, 0);
                int position = BitConverter.ToInt32(ctx, 4);
                var found = s.User.Objects.Where(e => IsOfClass(e.Value.Data, objectClass)).Skip(position).Take((int)a[2]).ToList();
                o[0] = new object[] { Context(objectClass, position + found.Count) };
                o[1] = found.Select(e => new object[]
                {
                    new object[] { BitConverter.GetBytes((ulong)e.Key) }, new object[] { s.User.TechId },
                    e.Value.Store, e.Key, e.Value.Data, e.Value.Data.Length
                }).ToArray();
                o[2] = found.Count;
                return OK;
            });
        }

        /// <summary>
        /// context (out), what to read (1 the CA certificate, 2 its CRL).
        /// </summary>
        private int CaInfoInit(Session s, object[] a, object[] o)
        {
            s.CaData = (uint)a[1] == CaInfoAia ? m_Directory.CaCertificate.GetEncoded() : m_Directory.Crl();
            o[0] = new object[] { BitConverter.GetBytes(0) };
            return OK;
        }

        /// <summary>
        /// context (in-out), a chunk (out), its length (in-out: room, then used), status (out).
        /// </summary>
        private int CaInfoCont(Session s, object[] a, object[] o)
        {
            int offset = BitConverter.ToInt32((byte[])((object[])a[0])[0], 0);
            byte[] chunk = s.CaData.Skip(offset).Take((int)a[2]).ToArray();
            offset += chunk.Length;
            o[0] = new object[] { BitConverter.GetBytes(offset) };
            o[1] = chunk;
            o[2] = chunk.Length;
            o[3] = offset >= s.CaData.Length ? CaInfoFinished : CaInfoPending;
            return OK;
        }

        /// <summary>
        /// GUID (null: the logged-in user), USER_STRUCT_2 (out), USER_STRUCT_3 (out, optional).
        /// </summary>
        private int UserByGuid(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = a[0] == null ? s.User : m_Directory.FindByGuid((string)a[0]);
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                if (user != s.User && !s.User.IsAdmin)
                    return MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV;
                ushort[] name = RpcCodec.Units(user.Login), cn = RpcCodec.Units(user.CN), mail = RpcCodec.Units(user.Email ?? "");
                o[1] = new object[] { new object[] { user.TechId }, user.Guid, name, name.Length, cn, cn.Length, mail, mail.Length, 1u, (int)user.Rights, user.UpdateTime };
                o[2] = new object[] { new object[] { user.TechId }, 0, 0, 1, 0, 0, 0 };
                return OK;
            });
        }

        /// <summary>
        /// The user an extended-info call names by its technical ID: the caller, or anyone for an
        /// administrator.
        /// </summary>
        private User ExtInfoUser(Session s, object techId)
        {
            User user = m_Directory.FindByTechId((byte[])((object[])techId)[0]);
            return user != null && (user == s.User || s.User.IsAdmin) ? user : null;
        }

        /// <summary>
        /// tech ID, type, data (out), length (in-out), data type (out), flags.
        /// </summary>
        private int ExtInfoGet(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = ExtInfoUser(s, a[0]);
                byte[] data;
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                if (!user.ExtInfo.TryGetValue((int)(uint)a[1], out data))
                    return MobLocal.MOB_USER_EXT_INFO_DOESNT_EXIST;
                o[2] = data;
                o[3] = data.Length;
                o[4] = 0u;
                return OK;
            });
        }

        /// <summary>
        /// tech ID, type, data, length, update an existing one (0/1), flags.
        /// </summary>
        private int ExtInfoAdd(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = ExtInfoUser(s, a[0]);
                int type = (int)(uint)a[1];
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                if (user.ExtInfo.ContainsKey(type) && (uint)a[4] == 0)
                    return MobLocal.MOB_USER_EXT_INFO_ALREADY_EXIST;
                user.ExtInfo[type] = ((byte[])a[2]).Take((int)a[3]).ToArray();
                return OK;
            });
        }

        private int ExtInfoDelete(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = ExtInfoUser(s, a[0]);
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                return user.ExtInfo.Remove((int)(uint)a[1]) ? OK : MobLocal.MOB_USER_EXT_INFO_DOESNT_EXIST;
            });
        }

        /// <summary>
        /// USER_DIRECTORY_RECORD: (units, length) for GUID, DN, UPN, phone, mail, display name,
        /// CN; user type; the extension: credential, its length, extra credential, its length,
        /// flags (the user's rights).
        /// </summary>
        private static string Login(object[] record) { return RpcCodec.Text((ushort[])record[4]); }
        private static string Mail(object[] record) { return RpcCodec.Text((ushort[])record[8]); }
        private static string CommonName(object[] record) { return RpcCodec.Text((ushort[])record[12]); }
        private static object[] Extension(object[] record) { return (object[])record[15]; }

        private int UserAdd(Session s, object[] a, object[] o)
        {
            return Admin(s, () =>
            {
                var record = (object[])a[0];
                object[] ext = Extension(record);
                User user = m_Directory.Add(Login(record), CommonName(record), Mail(record), (byte[])ext[0], (uint)ext[4]);
                if (user == null)
                    return MobLocal.MOB_USER_ALREADY_EXIST;
                o[3] = new object[] { user.TechId };
                return OK;
            });
        }

        private int UserWrite(Session s, object[] a, object[] o)
        {
            return Admin(s, () =>
            {
                var record = (object[])a[0];
                User user = m_Directory.Find(Login(record));
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                user.CN = CommonName(record);
                user.Email = Mail(record);
                user.Rights = (uint)Extension(record)[4];
                m_Directory.Touch(user);
                o[1] = new object[] { user.TechId };
                return OK;
            });
        }

        private int UserDelete(Session s, object[] a, object[] o)
        {
            return Admin(s, () =>
            {
                User user = m_Directory.FindByGuid((string)a[0]);
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                if (user == s.User)
                    return MobLocal.MOB_USER_OP_ON_CUR_LOGGEDIN_NOT_ALLOWED;
                m_Directory.Remove(user);
                return OK;
            });
        }

        /// <summary>
        /// GUID, old password (null when an administrator sets it), its length, the new one, its
        /// length, extra credential, its length.
        /// </summary>
        private int UpdateCredential(Session s, object[] a, object[] o)
        {
            User user = m_Directory.FindByGuid((string)a[0]);
            if (user == null)
                return MobLocal.MOB_USER_NOT_FOUND;
            Func<int> set = () => { user.Password = (byte[])a[3]; m_Directory.Touch(user); return OK; };
            if (a[1] == null)
                return Admin(s, set);
            return m_Directory.CheckPassword(user, (byte[])a[1]) ? set() : MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR;
        }

        /// <summary>
        /// GUID, ACCOUNT_DIRECTORY_RECORD (out): tech ID, (units, length) for name, address and
        /// phone, country, (units, length) for domain, organization and unit, key size, logon
        /// status, packages, flags. The stand-in keeps its users in one account, tech ID 0, with
        /// none of the names; its key size is that of the user's key, in bits.
        /// </summary>
        private int AccountByUserGuid(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = m_Directory.FindByGuid((string)a[0]);
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                if (user != s.User && !s.User.IsAdmin)
                    return MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV;
                ushort[] none = RpcCodec.Units("");
                o[1] = new object[] { new object[] { new byte[8] }, none, 0, none, 0, none, 0, "", none, 0, none, 0, none, 0, (uint)user.KeySize * 8, 0u, 0u, 0u };
                return OK;
            });
        }

        /// <summary>
        /// The text mob_inst_get_last_error gives with the code of the connection's last failed
        /// call: the code's MOB_* name, none for 0.
        /// </summary>
        private static string ErrorName(int code)
        {
            var named = typeof(MobLocal).GetFields().FirstOrDefault(f => f.Name.StartsWith("MOB_") && f.FieldType == typeof(int) && (int)f.GetValue(null) == code);
            return code == OK || named == null ? "" : named.Name;
        }

        /// <summary>
        /// tech ID, GUID (out): the caller's, or anyone's for an administrator.
        /// </summary>
        private int GuidByTechId(Session s, object[] a, object[] o)
        {
            return LoggedIn(s, () =>
            {
                User user = ExtInfoUser(s, a[0]);
                if (user == null)
                    return MobLocal.MOB_USER_NOT_FOUND;
                o[1] = user.Guid;
                return OK;
            });
        }
    }
}
