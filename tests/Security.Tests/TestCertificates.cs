using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// RSA certificates with their private keys, for tests that sign locally. A self-signed one
    /// carries the subject and authority key identifiers, as a CA's root does.
    /// </summary>
    internal static class TestCertificates
    {
        internal static X509Certificate2 SelfSigned(string subject)
        {
            return Issue(subject, false, DateTime.UtcNow.AddDays(30));
        }

        /// <summary>
        /// Issued by the stand-in appliance's test root (which the tests make trusted) when trusted
        /// is set, else self-signed; valid for a month up to notAfter; signed with another key than
        /// its issuer's when forged is set.
        /// </summary>
        internal static X509Certificate2 Issue(string subject, bool trusted, DateTime notAfter, bool forged = false)
        {
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair keys = keyGen.GenerateKeyPair();
            var name = new X509Name("CN=" + subject);
            AsymmetricCipherKeyPair issuerKeys = keys;
            X509Name issuer = name;
            if (trusted)
            {
                var ca = new Pkcs12StoreBuilder().Build();
                using (var f = File.OpenRead(Path.Combine(Appliance.StandIn.DefaultDataDir, "ca.p12")))
                    ca.Load(f, new char[0]);
                string alias = ca.Aliases.Cast<string>().First(a => ca.IsKeyEntry(a));
                Org.BouncyCastle.X509.X509Certificate caCertificate = ca.GetCertificate(alias).Certificate;
                issuerKeys = new AsymmetricCipherKeyPair(caCertificate.GetPublicKey(), ca.GetKey(alias).Key);
                issuer = caCertificate.SubjectDN;
            }

            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            gen.SetIssuerDN(issuer);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(notAfter.AddDays(-31));
            gen.SetNotAfter(notAfter);
            gen.SetPublicKey(keys.Public);
            gen.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(keys.Public));
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(issuerKeys.Public));
            Org.BouncyCastle.X509.X509Certificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", forged ? keys.Private : issuerKeys.Private));

            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(cert) });
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, new char[0], new SecureRandom());
                return new X509Certificate2(pfx.ToArray(), "", X509KeyStorageFlags.Exportable);
            }
        }
    }
}
