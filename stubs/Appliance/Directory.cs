// Part of the stand-in appliance (see Program.cs): its users, their keys, certificates, objects
// and extended information, and the test CA that issues the certificates, all in memory. Only the
// CA's key and certificate are kept on disk, so that its root can stay trusted between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Tsp;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace Appliance
{
    internal class StoredObject
    {
        internal uint Store;
        internal byte[] Data;
    }

    internal class User
    {
        internal string Login, CN, Email, Guid;
        internal byte[] Password;
        internal uint Rights;
        internal byte[] TechId;
        internal uint UpdateTime;
        internal AsymmetricCipherKeyPair Key;
        internal BcCertificate Certificate;
        internal uint KeyFileId;
        internal readonly SortedDictionary<uint, StoredObject> Objects = new SortedDictionary<uint, StoredObject>();
        internal readonly Dictionary<int, byte[]> ExtInfo = new Dictionary<int, byte[]>();

        internal int KeySize { get { return (((RsaKeyParameters)Key.Public).Modulus.BitLength + 7) / 8; } }

        internal bool IsAdmin { get { return (Rights & (2 | 4)) != 0; } }
    }

    internal class Directory
    {
        internal const uint CertObjectId = 1, PrivateKeyObjectId = 2;
        private const uint StoreId = 2;

        private readonly object m_Lock = new object();
        private readonly List<User> m_Users = new List<User>();
        private readonly SecureRandom m_Random = new SecureRandom();
        private uint m_NextKeyFileId = 1;
        private readonly List<BigInteger> m_Revoked = new List<BigInteger>();

        internal AsymmetricCipherKeyPair CaKey;
        internal BcCertificate CaCertificate;
        internal System.Security.Cryptography.X509Certificates.X509Certificate2 TlsCertificate;
        internal string SerialNumber = "STANDIN0001";

        /// <summary>
        /// Where the appliance's HTTP service answers: the CRL and OCSP addresses written into the
        /// certificates it issues are below it.
        /// </summary>
        internal string RevocationUrl;

        private readonly HashSet<BigInteger> m_Issued = new HashSet<BigInteger>();
        private AsymmetricCipherKeyPair m_TsaKey;
        private BcCertificate m_TsaCertificate;

        /// <summary>
        /// The CA's key and certificate are taken from dataDir when there, else made and written
        /// there (ca.p12, and root.pem to make trusted).
        /// </summary>
        internal Directory(string dataDir)
        {
            System.IO.Directory.CreateDirectory(dataDir);
            string caFile = Path.Combine(dataDir, "ca.p12");
            if (File.Exists(caFile))
            {
                var store = new Pkcs12StoreBuilder().Build();
                using (var f = File.OpenRead(caFile))
                    store.Load(f, new char[0]);
                string alias = store.Aliases.Cast<string>().First(a => store.IsKeyEntry(a));
                CaCertificate = store.GetCertificate(alias).Certificate;
                CaKey = new AsymmetricCipherKeyPair(CaCertificate.GetPublicKey(), store.GetKey(alias).Key);
            }
            else
            {
                CaKey = NewKey();
                var name = new X509Name("CN=Signing Appliance Test Root, O=Stand-in");
                var gen = NewGenerator(name, name, CaKey.Public, 3650);
                gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
                gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign | KeyUsage.DigitalSignature));
                gen.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(CaKey.Public));
                CaCertificate = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private));
                var store = new Pkcs12StoreBuilder().Build();
                store.SetKeyEntry("ca", new AsymmetricKeyEntry(CaKey.Private), new[] { new X509CertificateEntry(CaCertificate) });
                using (var f = File.Create(caFile))
                    store.Save(f, new char[0], m_Random);
                using (var w = new StreamWriter(Path.Combine(dataDir, "root.pem")))
                    new PemWriter(w).WriteObject(CaCertificate);
            }
            TlsCertificate = IssueTlsCertificate();
        }

        private AsymmetricCipherKeyPair NewKey()
        {
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(m_Random, 2048));
            return keyGen.GenerateKeyPair();
        }

        private X509V3CertificateGenerator NewGenerator(X509Name issuer, X509Name subject, AsymmetricKeyParameter publicKey, int days)
        {
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(new BigInteger(64, m_Random).Add(BigInteger.One));
            gen.SetIssuerDN(issuer);
            gen.SetSubjectDN(subject);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddDays(days));
            gen.SetPublicKey(publicKey);
            return gen;
        }

        /// <summary>
        /// The server certificate for TLS, named as the client expects ("cosign") and localhost.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 IssueTlsCertificate()
        {
            AsymmetricCipherKeyPair key = NewKey();
            var gen = NewGenerator(CaCertificate.SubjectDN, new X509Name("CN=cosign"), key.Public, 365);
            gen.AddExtension(X509Extensions.SubjectAlternativeName, false,
                new GeneralNames(new[] { new GeneralName(GeneralName.DnsName, "cosign"), new GeneralName(GeneralName.DnsName, "localhost") }));
            gen.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth));
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(CaCertificate));
            BcCertificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private));
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("tls", new AsymmetricKeyEntry(key.Private), new[] { new X509CertificateEntry(cert), new X509CertificateEntry(CaCertificate) });
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, new char[0], m_Random);
                return new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx.ToArray(), "",
                    System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
            }
        }

        /// <summary>
        /// The user's GUID as the client computes it for a push directory: from the SHA-1 of the
        /// upper-cased name in UTF-16LE.
        /// </summary>
        internal static string GuidOf(string login)
        {
            byte[] sha1 = SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes(login.ToUpper()));
            return "{" + new Guid(sha1.Take(16).ToArray()).ToString().ToUpper() + "}";
        }

        internal User Find(string login)
        {
            lock (m_Lock)
                return m_Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
        }

        internal User FindByGuid(string guid)
        {
            lock (m_Lock)
                return m_Users.FirstOrDefault(u => string.Equals(u.Guid, guid, StringComparison.OrdinalIgnoreCase));
        }

        internal User FindByTechId(byte[] techId)
        {
            lock (m_Lock)
                return m_Users.FirstOrDefault(u => techId != null && u.TechId.SequenceEqual(techId));
        }

        internal User FindByKeyFile(uint keyFileId)
        {
            lock (m_Lock)
                return m_Users.FirstOrDefault(u => u.KeyFileId == keyFileId);
        }

        internal bool CheckPassword(User user, byte[] password)
        {
            return user != null && password != null && user.Password.SequenceEqual(password);
        }

        /// <summary>
        /// Adds a user with a new key and a certificate from the CA, stored as the user's
        /// certificate and private key objects. Returns null when the name is taken.
        /// </summary>
        internal User Add(string login, string cn, string email, byte[] password, uint rights)
        {
            lock (m_Lock)
            {
                if (Find(login) != null)
                    return null;
                var user = new User
                {
                    Login = login, CN = cn, Email = email, Password = password, Rights = rights,
                    Guid = GuidOf(login), TechId = new byte[8], Key = NewKey(), KeyFileId = m_NextKeyFileId++
                };
                m_Random.NextBytes(user.TechId);
                Touch(user);
                Enroll(user);
                m_Users.Add(user);
                return user;
            }
        }

        internal void Remove(User user)
        {
            lock (m_Lock)
            {
                m_Users.Remove(user);
                m_Revoked.Add(user.Certificate.SerialNumber);
            }
        }

        internal void Touch(User user)
        {
            user.UpdateTime = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        private void Enroll(User user)
        {
            var subject = new X509Name(new List<DerObjectIdentifier> { X509Name.CN, X509Name.EmailAddress }, new List<string> { user.CN, user.Email ?? "" });
            var gen = NewGenerator(CaCertificate.SubjectDN, subject, user.Key.Public, 365);
            // Serial numbers of the appliance's internal CA begin with 77.
            gen.SetSerialNumber(new BigInteger("77" + new BigInteger(120, m_Random).ToString(16).PadLeft(30, '0'), 16));
            gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(CaCertificate));
            if (RevocationUrl != null)
            {
                var crlName = new GeneralNames(new GeneralName(GeneralName.UniformResourceIdentifier, RevocationUrl + "crl"));
                gen.AddExtension(X509Extensions.CrlDistributionPoints, false,
                    new CrlDistPoint(new[] { new DistributionPoint(new DistributionPointName(crlName), null, null) }));
                gen.AddExtension(X509Extensions.AuthorityInfoAccess, false,
                    new AuthorityInformationAccess(new AccessDescription(AccessDescription.IdADOcsp, new GeneralName(GeneralName.UniformResourceIdentifier, RevocationUrl + "ocsp"))));
            }
            user.Certificate = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private));
            lock (m_Lock)
                m_Issued.Add(user.Certificate.SerialNumber);

            byte[] der = user.Certificate.GetEncoded();
            byte[] id = SHA1.Create().ComputeHash(((RsaKeyParameters)user.Key.Public).Modulus.ToByteArrayUnsigned());
            byte[] modulus = ((RsaKeyParameters)user.Key.Public).Modulus.ToByteArrayUnsigned();
            user.Objects[CertObjectId] = new StoredObject { Store = StoreId, Data = (byte[])LibraryRecord("RPCObjectCertificate", id, der) };
            user.Objects[PrivateKeyObjectId] = new StoredObject { Store = StoreId, Data = (byte[])LibraryRecord("RPCObjectPrivate", id, modulus, user.KeyFileId, modulus.Length) };
        }

        /// <summary>
        /// The object records are in the client library's own PKCS#11 record format, built by the
        /// library's record classes.
        /// </summary>
        private static object LibraryRecord(string recordClass, params object[] args)
        {
            return LibraryType(recordClass).GetMethod("CreatePKCS11Object", BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
        }

        private static Type LibraryType(string recordClass)
        {
            return typeof(Com.DocuSign.DSA.MobSession).Assembly.GetType("Com.DocuSign.DSA.RPC." + recordClass);
        }

        /// <summary>
        /// RSA with the user's private key on a block already padded (PKCS#1 v1.5 type 1).
        /// </summary>
        internal byte[] RawSign(User user, byte[] block)
        {
            var engine = new Org.BouncyCastle.Crypto.Engines.RsaEngine();
            engine.Init(true, user.Key.Private);
            byte[] sig = engine.ProcessBlock(block, 0, block.Length);
            // Left-pad to the key size, as the result of the RSA operation is a number.
            return new byte[user.KeySize - sig.Length].Concat(sig).ToArray();
        }

        /// <summary>
        /// The user's graphical images: the data objects, in the client library's data record
        /// format, named by their UTF-16 object ID.
        /// </summary>
        internal Dictionary<string, byte[]> Images(User user)
        {
            return ImageRecords(user).ToDictionary(r => ImageName((byte[])Field(r.Value, "m_ObjectID")), r => (byte[])Field(r.Value, "m_ObjectValue"));
        }

        internal void AddImage(User user, string name, byte[] image)
        {
            uint id = user.Objects.Keys.Max() + 1;
            user.Objects[id] = new StoredObject { Store = StoreId, Data = (byte[])LibraryRecord("RPCObjectData", Encoding.Unicode.GetBytes(name), image) };
        }

        internal bool DeleteImage(User user, string name)
        {
            foreach (var r in ImageRecords(user).ToList())
                if (ImageName((byte[])Field(r.Value, "m_ObjectID")) == name)
                    return user.Objects.Remove(r.Key);
            return false;
        }

        /// <summary>
        /// The user's data objects by object ID, each read by the library's data record class.
        /// </summary>
        private static IEnumerable<KeyValuePair<uint, object>> ImageRecords(User user)
        {
            return user.Objects.Where(o => o.Value.Data[0] == 0)
                .Select(o => new KeyValuePair<uint, object>(o.Key, Activator.CreateInstance(LibraryType("RPCObjectData"), o.Value.Data)));
        }

        private static string ImageName(byte[] id)
        {
            return Encoding.Unicode.GetString(id).TrimEnd('\0');
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// A PKCS#1 v1.5 signature over the DigestInfo of a hash made with the named algorithm.
        /// </summary>
        internal byte[] SignDigest(User user, string hashAlgorithm, byte[] hash)
        {
            var digestInfo = new DigestInfo(new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(hashAlgorithm), DerNull.Instance), hash);
            var rsa = new Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
            rsa.Init(true, user.Key.Private);
            byte[] encoded = digestInfo.GetDerEncoded();
            return rsa.ProcessBlock(encoded, 0, encoded.Length);
        }

        /// <summary>
        /// An OCSP response, signed by the CA, on each certificate of the request: good when the
        /// CA issued it, revoked when its user was deleted, unknown otherwise.
        /// </summary>
        internal byte[] Ocsp(OcspReq request)
        {
            var gen = new BasicOcspRespGenerator(CaCertificate.GetPublicKey());
            foreach (Req r in request.GetRequestList())
                gen.AddResponse(r.GetCertID(), Status(r.GetCertID()));
            BasicOcspResp basic = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private), new[] { CaCertificate }, DateTime.UtcNow);
            return new OCSPRespGenerator().Generate(OcspRespStatus.Successful, basic).GetEncoded();
        }

        /// <summary>
        /// The OCSP response on one certificate, given whole.
        /// </summary>
        internal byte[] Ocsp(byte[] certificate)
        {
            var id = new CertificateID(CertificateID.HashSha1, CaCertificate, new X509CertificateParser().ReadCertificate(certificate).SerialNumber);
            var gen = new OcspReqGenerator();
            gen.AddRequest(id);
            return Ocsp(gen.Generate());
        }

        private CertificateStatus Status(CertificateID id)
        {
            lock (m_Lock)
            {
                if (!id.MatchesIssuer(CaCertificate) || !m_Issued.Contains(id.SerialNumber))
                    return new UnknownStatus();
                if (m_Revoked.Contains(id.SerialNumber))
                    return new RevokedStatus(DateTime.UtcNow.AddMinutes(-1), CrlReason.CessationOfOperation);
                return CertificateStatus.Good;
            }
        }

        /// <summary>
        /// An RFC 3161 time stamp response from the appliance's time stamp authority, whose
        /// certificate the CA issues on first use.
        /// </summary>
        internal byte[] TimeStamp(TimeStampRequest request)
        {
            lock (m_Lock)
            {
                if (m_TsaCertificate == null)
                {
                    m_TsaKey = NewKey();
                    var gen = NewGenerator(CaCertificate.SubjectDN, new X509Name("CN=Signing Appliance Test TSA"), m_TsaKey.Public, 365);
                    gen.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.IdKPTimeStamping));
                    gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(CaCertificate));
                    m_TsaCertificate = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private));
                }
            }
            var tokenGen = new TimeStampTokenGenerator(m_TsaKey.Private, m_TsaCertificate, Org.BouncyCastle.Cms.CmsSignedGenerator.DigestSha256, "1.2.3.4.1");
            tokenGen.SetCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { m_TsaCertificate, CaCertificate })));
            var respGen = new TimeStampResponseGenerator(tokenGen, TspAlgorithms.Allowed);
            return respGen.Generate(request, new BigInteger(64, m_Random), DateTime.UtcNow).GetEncoded();
        }

        internal byte[] Crl()
        {
            var gen = new X509V2CrlGenerator();
            gen.SetIssuerDN(CaCertificate.SubjectDN);
            gen.SetThisUpdate(DateTime.UtcNow.AddMinutes(-1));
            gen.SetNextUpdate(DateTime.UtcNow.AddDays(1));
            lock (m_Lock)
                foreach (BigInteger serial in m_Revoked)
                    gen.AddCrlEntry(serial, DateTime.UtcNow, CrlReason.CessationOfOperation);
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(CaCertificate));
            return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", CaKey.Private)).GetEncoded();
        }
    }
}
