using System;
using System.IO;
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
    /// A self-signed RSA certificate with its private key, for tests that sign locally. It carries
    /// the subject and authority key identifiers, as a CA's root does.
    /// </summary>
    internal static class TestCertificates
    {
        internal static X509Certificate2 SelfSigned(string subject)
        {
            var keyGen = new RsaKeyPairGenerator();
            // The key is 2048-bit RSA.
            keyGen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair keys = keyGen.GenerateKeyPair();

            var gen = new X509V3CertificateGenerator();
            var name = new X509Name("CN=" + subject);
            // The serial is the current tick count, positive and different for certificates made
            // at different times.
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            // NotBefore is set a day back so a small clock difference cannot make the certificate
            // not yet valid.
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddDays(30));
            gen.SetPublicKey(keys.Public);
            gen.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(keys.Public));
            // The authority key identifier is taken from the certificate's own key, as in a
            // self-signed root.
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(keys.Public));
            Org.BouncyCastle.X509.X509Certificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private));

            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(cert) });
            using (var pfx = new MemoryStream())
            {
                // The store is saved with an empty password, which the load below passes as "".
                // Exportable keeps the private key usable for signing.
                store.Save(pfx, new char[0], new SecureRandom());
                return new X509Certificate2(pfx.ToArray(), "", X509KeyStorageFlags.Exportable);
            }
        }
    }
}
