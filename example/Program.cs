// The library's start: creates a user on the appliance, logs in as that user, signs the SHA-256 of
// a file and, given a PDF, signs it in a new visible field.
//
// Usage: Example --proxy HOST:PORT --admin NAME --password PASSWORD --file FILE [--pdf FILE.pdf]
//   --proxy  the appliance's RPC proxy (written to the client settings, SSLProxy; the server is "cosign")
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
        if (!options.ContainsKey("--proxy") || !options.ContainsKey("--admin") || !options.ContainsKey("--password") || !options.ContainsKey("--file"))
        {
            Console.Error.WriteLine("usage: Example --proxy HOST:PORT --admin NAME --password PASSWORD --file FILE [--pdf FILE.pdf]");
            return 2;
        }

        // The client reads its servers and proxy from the registry (under Mono, ~/.mono/registry).
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ARL\CoSign\CkitCli"))
            key.SetValue("SSLProxy", options["--proxy"]);
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ARL\CoSign\CkitCli\Devices"))
            key.SetValue("Address_1", "cosign");

        DSAAPI.Init("example.log", 3);
        var type = DSAEnum.SignImplementationType.RPC;
        string connection = "";

        string user = "example" + DateTime.UtcNow.ToString("HHmmss");
        string password = "example-pw";
        using (UserAdmin admin = UserAdminFactory.Create(type, connection))
        {
            admin.Login(new Credentials { User = options["--admin"], Password = Encoding.Unicode.GetBytes(options["--password"]) });
            admin.AddUser(user, "Example " + user, user + "@example.test", password);
        }

        using (Signer signer = SignerFactory.Create(type, connection))
        {
            signer.Login(new Credentials { User = user, Password = Encoding.Unicode.GetBytes(password) });
            byte[] hash = SHA256.Create().ComputeHash(File.ReadAllBytes(options["--file"]));
            Signature signature = signer.Sign(hash);
            Console.WriteLine("signer: {0}", signer.Certificate.Subject);
            Console.WriteLine("PKCS#7: {0} bytes", signature.GetContents().Length);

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
        }
        return 0;
    }
}
