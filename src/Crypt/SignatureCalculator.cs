/*
 * Lets BouncyCastle's CMS signer-info builder embed a signature computed elsewhere:
 * SignatureCalculator names the RSA algorithm matching the hash type, SigCalculator ignores
 * whatever data the builder streams to it, and SigResult hands back the stored signature bytes
 * unchanged.
 */
using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// signature calculator need it to build the pkcs7 structure
    /// </summary>
    internal class SignatureCalculator : ISignatureFactory
    {
        private readonly byte[]    sig;
        private readonly AlgorithmIdentifier algID;

        public SignatureCalculator(byte[] sig, HashType digestAlg)
        {
            this.sig = sig;
            // Each supported hash maps to its RSA-with-hash identifier with NULL parameters; any
            // other HashType value leaves algID null.
            switch (digestAlg)
            {
                case HashType.SHA256:
                    algID = new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha256WithRsaEncryption, DerNull.Instance);
                    break;
                case HashType.SHA384:
                    algID = new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha384WithRsaEncryption, DerNull.Instance);
                    break;
                case HashType.SHA512:
                    algID = new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha512WithRsaEncryption, DerNull.Instance);
                    break;
                case HashType.SHA1:
                    algID = new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha1WithRsaEncryption, DerNull.Instance);
                    break;
            }
        }

        public object AlgorithmDetails
	    {
	        get
	        {
                return algID;
	        }
	    }
	
        public IStreamCalculator CreateCalculator()
        {
            return new SigCalculator(sig);
        }
    }

    /// <summary>
    /// stream calculator
    /// </summary>
    internal class SigCalculator : IStreamCalculator
    {
        private readonly byte[]	    sig;

        internal SigCalculator(byte[] sig)
	    {
            this.sig = sig;
	    }
	   
	    public System.IO.Stream Stream
	    {
		    // Each read returns a new empty stream, so bytes the builder writes over the signed
		    // attributes are discarded and never affect the result.
		    get { return new System.IO.MemoryStream(); }
	    }
	
	    /// <summary>
	    /// The result is the same stored signature on every call, whatever was written to Stream.
	    /// </summary>
	    public object GetResult()
	    {
		    return new SigResult(sig);
	    }
	}

    /// <summary>
    /// sig calculator result
    /// </summary>
    internal class SigResult : IBlockResult
    {
        private readonly byte[] sig;

        internal SigResult(byte[] sig)
        {
            this.sig = sig;
        }

        public byte[] Collect()
        {
            return sig;
        }

        public int Collect(byte[] destination, int offset)
        {
            byte[] tmp = Collect();

            // The whole signature is copied; destination needs sig.Length free bytes from offset,
            // or Array.Copy throws.
            Array.Copy(tmp, 0, destination, offset, tmp.Length);

            return tmp.Length;
        }
    }
}
