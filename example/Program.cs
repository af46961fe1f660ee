// The library's start: creates a user on the appliance, logs in as that user, signs the SHA-256 of
// a file and, given a PDF, signs it in a new visible field.
//
// Usage: Example --admin NAME --password PASSWORD --file FILE [--pdf FILE.pdf] [--type RPC|REST|NATIVE]
//                [--proxy HOST:PORT] [--host NAME] [--native DIR] [--timestamp URL] [--revocation crl|ocsp]
//                [--login sspi] [--xml FILE.xml] [--docx FILE.docx]
//   --type   the transport (default RPC)
//   --proxy  RPC: the appliance's RPC proxy (written to the client settings, SSLProxy; the server is "cosign")
//   --host   REST: the appliance's host name (default localhost)
//   --native NATIVE: the folder of the native client library pair (the stand-in's stubs/native/bin);
//            the administrator is passed to it in SAPI_STANDIN_ADMIN and SAPI_STANDIN_ADMIN_PASSWORD
//   --timestamp  an RFC 3161 time stamp authority (the appliance prints its own) to time-stamp the PKCS#7
//   --revocation embed the signer's CRL or OCSP response in the PKCS#7
//   --login sspi RPC: sign as the current user, logged in with Windows integrated login (SSPI;
//            under Mono through the stand-in of stubs/sspi), the user created on the appliance first
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.Document;
using Com.DocuSign.DSA.UM;
using Microsoft.Win32;

static class Example
{
    static int Main(string[] args)
    {
        var options = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            options[args[i]] = args[i + 1];
        if (!options.ContainsKey("--admin") || !options.ContainsKey("--password") || !options.ContainsKey("--file"))
        {
            Console.Error.WriteLine("usage: Example --admin NAME --password PASSWORD --file FILE [--pdf FILE.pdf] [--type RPC|REST|NATIVE] [--proxy HOST:PORT] [--host NAME] [--native DIR] [--timestamp URL] [--revocation crl|ocsp] [--login sspi] [--xml FILE.xml] [--docx FILE.docx]");
            return 2;
        }

        var type = (DSAEnum.SignImplementationType)Enum.Parse(typeof(DSAEnum.SignImplementationType), options.ContainsKey("--type") ? options["--type"] : "RPC");
        string connection = "";
        string nativeFolder = null;
        if (type == DSAEnum.SignImplementationType.RPC && options.ContainsKey("--proxy"))
        {
            // The client reads its servers and proxy from the registry (under Mono, ~/.mono/registry).
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ARL\CoSign\CkitCli"))
                key.SetValue("SSLProxy", options["--proxy"]);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ARL\CoSign\CkitCli\Devices"))
                key.SetValue("Address_1", "cosign");
        }
        else if (type == DSAEnum.SignImplementationType.REST)
            connection = "IPAddress=" + (options.ContainsKey("--host") ? options["--host"] : "localhost");
        else if (type == DSAEnum.SignImplementationType.NATIVE)
        {
            nativeFolder = Path.GetFullPath(options["--native"]);
            connection = "InstallPath=" + nativeFolder;
            Environment.SetEnvironmentVariable("SAPI_STANDIN_ADMIN", options["--admin"]);
            Environment.SetEnvironmentVariable("SAPI_STANDIN_ADMIN_PASSWORD", options["--password"]);
        }

        DSAAPI.Init("example.log", 3, nativeFolder);

        bool sspi = options.ContainsKey("--login") && options["--login"] == "sspi";
        string user = sspi ? System.Security.Principal.WindowsIdentity.GetCurrent().Name : "example" + DateTime.UtcNow.ToString("HHmmss");
        string password = "example-pw";
        using (UserAdmin admin = UserAdminFactory.Create(type, connection))
        {
            admin.Login(new Credentials { User = options["--admin"], Password = Encoding.Unicode.GetBytes(options["--password"]) });
            admin.AddUser(user, "Example " + user, user + "@example.test", password);
        }

        using (Signer signer = SignerFactory.Create(type, connection))
        {
            // Integrated login names no user: the security provider vouches for the current one.
            signer.Login(sspi ? new Credentials { CredsType = DSAEnum.CredentialsType.KERBEROS }
                              : new Credentials { User = user, Password = Encoding.Unicode.GetBytes(password) });
            if (options.ContainsKey("--timestamp") || options.ContainsKey("--revocation"))
            {
                string revocation = options.ContainsKey("--revocation") ? options["--revocation"] : "";
                signer.SetSignatureOptions(new SignatureOptions
                {
                    EnableTS = options.ContainsKey("--timestamp"),
                    TSUrl = options.ContainsKey("--timestamp") ? options["--timestamp"] : null,
                    EmbedCRLs = revocation == "crl",
                    EmbedOCSP = revocation == "ocsp" ? DSAEnum.OCSPMode.USER_ONLY : DSAEnum.OCSPMode.NONE
                });
            }
            byte[] content = File.ReadAllBytes(options["--file"]);
            Signature signature = signer.Sign(SHA256.Create().ComputeHash(content));
            Console.WriteLine("signer: {0}", signer.Certificate.Subject);
            Console.WriteLine("PKCS#7: {0} bytes", signature.GetContents().Length);
            var reader = new PKCS7Reader(signature.GetContents());
            reader.Verify(new MemoryStream(content));
            Console.WriteLine("verified over {0}", options["--file"]);
            Console.WriteLine("time stamp: {0}, CRL: {1}, OCSP: {2}", reader.GetTimeStamp() != null, reader.GetCRL() != null, reader.GetOCSP() != null);

            if (options.ContainsKey("--pdf"))
            {
                string pdf = options["--pdf"];
                string signedPdf = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pdf)), Path.GetFileNameWithoutExtension(pdf) + ".signed.pdf");
                File.Copy(pdf, signedPdf, true);
                using (var doc = new PdfDocument(signedPdf))
                {
                    var template = new PdfSignatureFieldTemplate("Signature1") { Page = 1, PdfRectangle = new PdfRectangle(50, 50, 250, 110) };
                    PdfSignatureField field = doc.Append(template);
                    doc.Sign(field, signer, new PdfSignatureAttributes { Reason = "Example" });
                    doc.Verify(doc.GetFieldById("Signature1"));
                }
                Console.WriteLine("signed PDF: {0}", signedPdf);
            }

            if (options.ContainsKey("--xml"))
            {
                string signedXml = Path.ChangeExtension(options["--xml"], ".signed.xml");
                File.Copy(options["--xml"], signedXml, true);
                using (var xml = new Com.DocuSign.DSA.Document.XmlDocument(signedXml))
                {
                    xml.Sign(xml.Append(new SignatureFieldTemplate()), signer, null);
                    xml.Verify();
                }
                Console.WriteLine("signed XML: {0}", signedXml);
            }

            if (options.ContainsKey("--docx"))
            {
                string signedDocx = Path.ChangeExtension(options["--docx"], ".signed.docx");
                File.Copy(options["--docx"], signedDocx, true);
                using (var office = new OfficeDocument(new FileStream(signedDocx, FileMode.Open, FileAccess.ReadWrite)))
                    office.Sign(office.Append(new OfficeSignatureFieldTemplate { Rectangle = new System.Drawing.Rectangle(72, 72, 200, 60) }),
                                signer, new OfficeSignatureAttributes { Reason = "Example" });
                using (var office = new OfficeDocument(new FileStream(signedDocx, FileMode.Open, FileAccess.ReadWrite)))
                    office.Verify();
                Console.WriteLine("signed .docx: {0}", signedDocx);
            }
        }
        return 0;
    }
}
