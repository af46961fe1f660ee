using System;
using System.Collections.Generic;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509.Store;
using System.IO;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Security;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;

namespace Com.DocuSign.DSA.Crypt
{
	public class PKCS7Reader
	{
		private byte[] m_SignatureBytes;
		private List<X509Certificate2> m_CertificateChain;
		private SignerInformation m_SignerInfo;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="signatureBytes">The PKCS7 signature</param>
		public PKCS7Reader(byte[] signatureBytes)
		{
			try
			{
				//Initialize private members
				m_SignatureBytes = signatureBytes;
				//Parse SignedData and retrieve certificates chain and signer info;
				CmsSignedData signedData = new CmsSignedData(signatureBytes);
				IX509Store x509Certs = signedData.GetCertificates("Collection");
				System.Collections.ICollection certificates = x509Certs.GetMatches(null);
				m_CertificateChain = new List<X509Certificate2>();
				foreach (Org.BouncyCastle.X509.X509Certificate cert in certificates)
				{
					m_CertificateChain.Add(new X509Certificate2(cert.GetEncoded()));
				}

				//Retrieve Signer info
				SignerInformationStore signerInfoStore = signedData.GetSignerInfos();
				System.Collections.ICollection signers = signerInfoStore.GetSigners();
				var enumerator = signers.GetEnumerator();
				enumerator.MoveNext();
				m_SignerInfo = (SignerInformation)enumerator.Current;
				// DER encoding sorts the certificate set, so the signer's certificate is moved to
				// the front, where the callers take it from.
				foreach (Org.BouncyCastle.X509.X509Certificate cert in x509Certs.GetMatches(m_SignerInfo.SignerID))
				{
					X509Certificate2 signer = m_CertificateChain.Find(c => c.Equals(new X509Certificate2(cert.GetEncoded())));
					m_CertificateChain.Remove(signer);
					m_CertificateChain.Insert(0, signer);
				}
			}
			catch (Exception ex)
			{
				throw new DSAException(String.Format("PKCS7Reader: failed to parse pkcs7 signature with error-{0}", ex.Message),
										DSAException.ExceptionErrorCode.InvalidParam);
			}
		}

		/// <summary>
		/// Get the embedded certificates chain
		/// </summary>
		/// <returns>all certificates in the embedded chain</returns>
		public List<X509Certificate2> GetCertificates()
		{
			return m_CertificateChain;
		}

		/// <summary>
		/// Get the digest algorithm used for signing
		/// </summary>
		public string GetHashAlgorithm()
		{
			IDigest hash = Org.BouncyCastle.Security.DigestUtilities.GetDigest(m_SignerInfo.DigestAlgOid);
			string algName = hash.AlgorithmName;
			return algName;
		}

		/// <summary>
		/// Get PKCS1 signature value, without DigestInfo asn1 encoding
		/// </summary>
		/// <returns>signature bytes</returns>
		public byte[] GetPKCS1Signature()
		{
			byte[] pkcs1Signature = m_SignerInfo.GetSignature();
			return pkcs1Signature;
		}

		/// <summary>
		/// Get CRL revocation information, if no data embedded in the signature, returns null
		/// </summary>
		/// <returns>if the signature has embedded CRL data, returns it, otherwise null</returns>
		public byte[] GetCRL()
		{
			return GetRevocationInfoData(PKCS7Writer.CRL_TAG_REVOCATION_INFO);
		}

		/// <summary>
		/// Get OCSP revocation information, if no data embedded in the signature, returns null
		/// </summary>
		/// <returns>if the signature has embedded OCSP data, returns it, otherwise null</returns>
		public byte[] GetOCSP()
		{
			return GetRevocationInfoData(PKCS7Writer.OCSP_TAG_REVOCATION_INFO);
		}

		/// <summary>
		/// Get TimeStamp data, if no data embedded in the signature, returns null
		/// </summary>
		public byte[] GetTimeStamp()
		{
			byte[] timeStampData = null;
			//retrieve unsigned attributes
			AttributeTable unsignedAttrTable = m_SignerInfo.UnsignedAttributes;
			if (unsignedAttrTable != null)
			{
				Attribute a = unsignedAttrTable[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
				if (a != null)
				{
					Asn1Encodable attrValue = a.AttrValues[0];
					if (attrValue != null)
					{
						timeStampData = attrValue.GetEncoded();
					}
				}
			}
			return timeStampData;
		}

		/// <summary>
		/// Get embedded signing time (the Time object in PKCS7 encoded as UTC time)
		/// </summary>
		public DateTime? GetSigningTime()
		{
			DateTime? signingTime = null;
			//retrieve signed attributes
			AttributeTable signedAttrTable = m_SignerInfo.SignedAttributes;
			if (signedAttrTable != null)
			{
				Attribute a = signedAttrTable[PkcsObjectIdentifiers.Pkcs9AtSigningTime];
				if (a != null)
				{
					Asn1Encodable attrValue = a.AttrValues[0];
					if (attrValue != null)
					{
						if (attrValue is Asn1Sequence)
						{
							Asn1Sequence attrValueSequence = attrValue as Asn1Sequence;
							attrValue = attrValueSequence[0];
						}
						Time t = new Time(attrValue.ToAsn1Object());
						signingTime = t.Date;
					}
				}
			}
			return signingTime;
		}

		/// <summary>
		/// Verify the embedded signature
		/// </summary>
		/// <param name="buffer">the bytes over which the signature was computed</param>
		/// <param name="signingTime">the time to use for embedding the certificate status</param>
		public void Verify(Stream buffer, DateTime? signingTime = null)
		{
			X509ChainStatusFlags certStatus = X509ChainStatusFlags.NoError;
			Verify(buffer, ref certStatus, signingTime);
		}


		/// <summary>
		/// Verify the embedded signature
		/// </summary>
		/// <param name="buffer">the bytes over which the signature was computed</param>
        /// <param name="certStatus">the status from the certificate chain verification</param>
		/// <param name="signingTime">the time to use for embedding the certificate status</param>
		public void Verify(Stream buffer, ref X509ChainStatusFlags certStatus, DateTime? signingTime = null)
		{
			try
			{
				//use signingTime argument only if there is no embedded timestamp and no embedded signing time is available
				DateTime? timeForVerification = null;

				//Try to retrieve signedTimeStamp and verify it
				//if TimeStamp token is embedded and validated, use the embedded time, otherwise, 
				//try to retrieve signingTime form signature and use it if available
				byte[] timeStampData = GetTimeStamp();
				if (timeStampData != null)
				{
					//Checking if TimeStamp signature is valid
					CmsSignedData tsCms = new CmsSignedData(timeStampData);
					TimeStampToken tsToken = new TimeStampToken(tsCms);
					TimeStamp TS = new TimeStamp();
					TS.ValidateTimeStampToken(tsToken);
					//use the TimeStap for certificate validation
					timeForVerification = tsToken.TimeStampInfo.GenTime;
				}
				else if (signingTime != null)
				{
					//No TimeStamp, but signingTime is specified, use it for certificate validation
					timeForVerification = signingTime;
				}
				else
				{
					//No TimeStamp and no signingTime specified, check is there is a sigingTime embedded in signature - (pkcs7 SigningTime attriubute)
					timeForVerification = GetSigningTime();
				}

				if (timeForVerification == null)
				{
					StdLog.SL.Write(LogEventType.Info, String.Format("PKCS7Reader::Verify: time to verify was not given - use the default time"));
				}

				//Checking if signing certificate - the first certificate in the chain is valid
				DSACertificate signerCert = new DSACertificate(m_CertificateChain[0]);
				if (!signerCert.Verify(ref certStatus, timeForVerification))
				{
                    StdLog.SL.Write(LogEventType.Info, String.Format("PKCS7Reader::Verify: while verifying signature, certificate was found invalid, certStatus-{0}", certStatus.ToString()));
				}

				//Verifying cms signature

				//ontent over which the signature was computed
				CmsProcessable contentBytes = new CmsProcessableInputStream(buffer);
				//Parse the given PKCS7 bytes
				CmsSignedData cms = new CmsSignedData(contentBytes, m_SignatureBytes);
				//Get the signing certificate from the embedded certificate chain
				var cert = DotNetUtilities.FromX509Certificate(m_CertificateChain[0]);
				//Retrieve signer information
				SignerInformationStore signerInfoStore = cms.GetSignerInfos();
				System.Collections.ICollection signers = signerInfoStore.GetSigners();
				var enumerator = signers.GetEnumerator();
				enumerator.MoveNext();

				//Verify signature
				SignerInformation si = (SignerInformation)enumerator.Current;

				//Doing the same as signature verification with CMSSigner - with different exception handling and looging
				// RFC 3852, 5.4
				// The result of the message digest, the signed attributes, and the
				// content type of the signed data are used in the actual signature.
				byte[] verifyBuffer = new byte[buffer.Length];
				buffer.Read(verifyBuffer, 0, (int)buffer.Length);
				System.Security.Cryptography.Pkcs.ContentInfo contentInf = new System.Security.Cryptography.Pkcs.ContentInfo(verifyBuffer);
				System.Security.Cryptography.Pkcs.SignedCms signedCms = new System.Security.Cryptography.Pkcs.SignedCms(contentInf, detached: true);
				signedCms.Decode(this.m_SignatureBytes);
				signedCms.CheckSignature(verifySignatureOnly: true);
			}
			catch (Exception ex)
			{
                throw new DSAException(String.Format("PKCS7Reader::Verify: failed to verify signature with error-{0}", ex.Message), 
                    DSAException.ExceptionErrorCode.VerifySignatureFailed);
			}
		}


		/// <summary>
		/// Find the embedded revocation information (CRL or OCSP), if no data the method return null
		/// </summary>
		/// <param name="revocationInfoType">CRL_TAG_REVOCATION_INFO or OCSP_TAG_REVOCATION_INFO</param>
		/// <returns>Revocation data if embedded in the signature</returns>
		private byte[] GetRevocationInfoData(int revocationInfoType)
		{
			byte[] revocationInfoData = null;
			AttributeTable signedAttrTable = m_SignerInfo.SignedAttributes;

			if (signedAttrTable != null)
			{
				//Retrieve the signed attribute with adobe-ocsp revocation info OID
				Attribute a = signedAttrTable[new DerObjectIdentifier(PKCS7Writer.PDF_CERT_REVOCATION_INFO)];
				if (a != null)
				{
					Asn1Encodable attrValue = a.AttrValues[0];
					if (attrValue != null)
					{
						Asn1Sequence attrValueSequence = attrValue as Asn1Sequence;
						if (attrValueSequence != null)
						{
							//Search for requiered type of revocation info (CRL or OCSP)
							for (int i = 0; i < attrValueSequence.Count; i++)
							{
								Asn1TaggedObject taggedObject = attrValueSequence[i] as Asn1TaggedObject;
								if (taggedObject.TagNo == revocationInfoType)
								{
									Asn1Sequence sequence = taggedObject.GetObject() as Asn1Sequence;
									if (sequence != null)
									{
										using (MemoryStream memStream = new MemoryStream())
										{
											for (int j = 0; j < sequence.Count; j++)
											{
												byte[] encodedObject = sequence[j].GetEncoded();
												memStream.Write(encodedObject, 0, encodedObject.Length);
											}
											revocationInfoData = memStream.ToArray();
										}
									}
								}
							}
						}
					}
				}
			}
			return revocationInfoData;
		}

	}
}
