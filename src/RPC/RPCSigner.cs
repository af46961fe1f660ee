/*
 * Signs hashes on the server with a user's keys and manages that user's stored objects through one
 * MobSession. Login logs in and fills a local cache holding one sorted set per object type; the
 * other methods read that cache, so Login must run first. Sign matches the given certificate to a
 * cached one by raw bytes, finds the private key with the same object ID, builds a PKCS#1 v1.5
 * block locally and has the server sign it. Data objects hold graphical signature images. These
 * can be listed, added and deleted, and the cache is updated after each server change.
 */
using RPCObjectType = Com.DocuSign.DSA.PKCS11ObjectType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.mobbasic;

namespace Com.DocuSign.DSA.RPC
{
    class RPCSigner : IDisposable
    {
        /// <summary>
        /// Supplied by the caller; Dispose does not close or release it.
        /// </summary>
        MobSession m_MobSession;

        #region MOB logical objects

        /// <summary>
        /// Local cache of the user's server objects. Login and GetAllObjects fill it, and Sign,
        /// GetUserCertificates and the image methods read it without querying the server's object
        /// list again.
        /// </summary>
        Dictionary<RPCObjectType, SortedSet<RPCObject>> m_RPCObjectMap;

        #endregion MOB logical objects

        #region Public Methods

        public RPCSigner(MobSession mobSession)
        {
            this.m_MobSession = mobSession;

            this.m_RPCObjectMap = new Dictionary<RPCObjectType, SortedSet<RPCObject>>();
            // All four sets use RPCObjectComparer, which decides both what counts as a duplicate
            // on Add and the order in which Last is taken. If GetAllObjects returned an object
            // whose type has no set here, indexing would throw KeyNotFoundException.
            m_RPCObjectMap[RPCObjectType.Cert] = new SortedSet<RPCObject>(new RPCObject.RPCObjectComparer());
            m_RPCObjectMap[RPCObjectType.Public] = new SortedSet<RPCObject>(new RPCObject.RPCObjectComparer());
            m_RPCObjectMap[RPCObjectType.Private] = new SortedSet<RPCObject>(new RPCObject.RPCObjectComparer());
            m_RPCObjectMap[RPCObjectType.Data] = new SortedSet<RPCObject>(new RPCObject.RPCObjectComparer());
        }

        public void Login(Credentials userCreds)
        {
            //login to MOB (Local Client). Needs to be called before any other functions

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::Login:");

            // AuthMode.None is the password case. In that case the session's current AuthMode is
            // left as it is rather than overwritten.
            AuthMode rpcAuthMode = ConvertToRPCLoginAuthMode(userCreds);
            if (rpcAuthMode != AuthMode.None /*AM_MANUAL_PASSWORD*/)
                m_MobSession.AuthMode = rpcAuthMode;

            // The cache is emptied before the login attempt, so a failed login leaves no objects
            // from an earlier session in it.
            ResetMap();

            m_MobSession.SetCreds(userCreds.User, userCreds.Domain, userCreds.Password);
            int rc = m_MobSession.Login();

            // Unlike the other failures in this class, which use a fixed error code, this error
            // code comes from SAPIHelper.GetLoginErrCode applied to the return code.
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::Login: Failed to perform login with rc-{0}", rc), SAPIHelper.GetLoginErrCode(rc), rc);

            // None requests every object type, and each result is filed into the set for its own
            // type.
            GetAllObjects(RPCObjectType.None);

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::Login: End");
        }

        public byte[] Sign(byte[] hash, HashType hashType, X509Certificate2 signCertificate, Credentials signPassword = null)
        {
            //provides digital signature using the given certificate

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::Sign: ");

            int rc = MobLocal.MOB_OK;

            // With sign credentials, a second login using their password must succeed before
            // signing. The mode is OTP when the credential type is OTP and None otherwise.
            if (signPassword != null)
            {
                AuthMode sp_authMode = (signPassword.CredsType == DSAEnum.CredentialsType.OTP) ? AuthMode.OTP : AuthMode.None; ;
                rc = m_MobSession.SignLogin(signPassword.Password, sp_authMode);
                if (rc != MobLocal.MOB_OK)
                    throw new RpcDSAException(string.Format("RPCSigner::Sign: Failed Extended Auth login {0} - rc = {1}", signPassword.User, rc), DSAException.ExceptionErrorCode.ExtAuthSignFailed, rc);
            }
            else
            {
                // Without sign credentials, signing is refused whenever the session has a second
                // auth mode set.
                if (m_MobSession.AuthMode2 != AuthMode.None) /*AM_MANUAL_PASSWORD*/
                    throw new RpcDSAException(string.Format("RPCSigner::Sign: AuthMode2 is defined, but sign creds are not supllied"), DSAException.ExceptionErrorCode.ExtAuthSignFailed, 0);
            }

            #region Find Corresponding Certificate Object In The Object Map

            RPCObject certObj = null;
            // The certificate's raw DER bytes are compared with each cached certificate value, so
            // only certificates loaded by the last Login are found. A null certificate leaves
            // certObj null and leads to the not-found exception below.
            if (signCertificate != null)
            {
                //consturct certificate object out of certificate data
                byte[] certData = signCertificate.GetRawCertData();
                //find data in the certificate map
                                
                certObj = m_RPCObjectMap[RPCObjectType.Cert].FirstOrDefault(o => certData.SequenceEqual(o.m_ObjectValue));
            }
            if (certObj == null)
                throw new RpcDSAException(string.Format("RPCSigner::Sign: Signing certificate is not found"), DSAException.ExceptionErrorCode.RpcCertNotFound, 0);

            #endregion Find Corresponding Certificate Object In The Object Map

            #region Find Private Key In The Server

            // The key is the cached private object whose object ID bytes equal the certificate's.
            // The cast assumes every object in the Private set is an RPCObjectPrivate.
            RPCObjectPrivate privateKey;
            //find private key object
            privateKey = (RPCObjectPrivate)m_RPCObjectMap[RPCObjectType.Private].FirstOrDefault(o => certObj.m_ObjectID.SequenceEqual(o.m_ObjectID));
            if (privateKey == null)
                throw new RpcDSAException(string.Format("RPCSigner::Sign: Private key with ID-{0} is not found", certObj.m_ObjectID), DSAException.ExceptionErrorCode.RpcPrivateNotFound, 0);

            #endregion Find Private Key In The Server

            #region Create Pkcs1.5 Format

            // The block is padded to the key's size, so the key's m_KeySize decides the layout.
            byte[] toSign = BuildDataToSign(hash, hashType, privateKey.m_KeySize);
            
            #endregion Create Pkcs1.5 Format
            
            #region Server Sign Data With Private Key

            byte[] signature = null;
            // The server signs the prepared block with the key named by its key file ID; the hash
            // itself never goes to the server unpadded.
            rc = m_MobSession.Sign(toSign, privateKey.m_KeyFileID, privateKey.m_KeySize, out signature);
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::Sign: Failed to sign with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcSignFailed, rc);

            #endregion Server Sign Data With Private Key

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::Sign: End");

            return signature;
        }

        public List<X509Certificate2> GetUserCertificates()
        {
            //find user certificates

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserCertificates:");

            List<X509Certificate2> certList = new List<X509Certificate2>();

            //get server time
            X509ChainStatusFlags oValiditySummary = X509ChainStatusFlags.NoError;
            DateTime serverTime = DateTime.UtcNow;
            // Validity is judged at the server's time. serverTime starts at local UTC, so it holds
            // a value whatever the session writes.
            int retval = m_MobSession.GetServerTime(ref serverTime);

            // Walks the cached certificates in comparer order and keeps only those for which
            // DSACertificate.Verify returns true at that time. An empty list can therefore mean
            // none were cached or none passed. The same oValiditySummary is passed by ref to every
            // Verify call.
            foreach (RPCObject s in m_RPCObjectMap[RPCObjectType.Cert])
            {
                X509Certificate2 cert = new X509Certificate2(((RPCObjectCertificate)s).m_ObjectValue);
                DSACertificate dsaCert = new DSACertificate(cert);

                //Apply SoftCIT check
                if (dsaCert.Verify(ref oValiditySummary, serverTime) == true)
                {
                    certList.Add(cert);
                }
            }

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserCertificates: End");

            return certList;
        }

        public List<GraphicalSignatureImage> GetUserGrSigImages()
        {
            //get user graphical signature images

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserGrSigImages:");

            List<GraphicalSignatureImage> grImageList = new List<GraphicalSignatureImage>();

            // Images come straight from the cache. The name is the object ID bytes turned into a
            // string by SAPIHelper.GetString, and the image is the stored object value.
            foreach (RPCObject s in m_RPCObjectMap[RPCObjectType.Data])
            {
                String name = SAPIHelper.GetString(((RPCObject)s).m_ObjectID, 0);
                GraphicalSignatureImage imgStruct = new GraphicalSignatureImage(name, ((RPCObject)s).m_ObjectValue, 
                                                    DSAEnum.GraphicalSigImgSrc.Server);
                grImageList.Add(imgStruct);
            }

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserGrSigImages: End");

            return grImageList;
        }

        public GraphicalSignatureImage AddGrSigImage(String name, byte[] data)
        {
            //adds graphical signature image

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::AddGrSigImage: ");

            #region Validate

            // A user may hold at most 100 data objects. The count comes from the cached set, not
            // from the server.
            if ((m_RPCObjectMap[RPCObjectType.Data]).Count() >= 100)
                throw new RpcDSAException(string.Format("RPCSigner::AddGrSigImage: num of data objects reached the maximum value, numOfData = {0}", (m_RPCObjectMap[RPCObjectType.Data]).Count()), DSAException.ExceptionErrorCode.RpcNumObjectReachedMax, 0);

            byte[] newGrName = SAPIHelper.GetByteArray(name);
            // The name, as bytes, becomes the object ID, so names must be unique among the cached
            // data objects.
            if ((m_RPCObjectMap[RPCObjectType.Data]).Any(o => newGrName.SequenceEqual(o.m_ObjectID)))
                throw new RpcDSAException(string.Format("RPCSigner::AddGrSigImage: Object with ID-{0} already exist", name), DSAException.ExceptionErrorCode.RpcObjectAlreadyExist, 0);

            #endregion Validate

            // RPCObjectData.CreatePKCS11Object packs the name and image into the byte form that is
            // written to the server.
            byte[] dataToAdd = RPCObjectData.CreatePKCS11Object(newGrName, data);

            #region Create Object ID

            uint maxDataObjId = 0;
            if ((m_RPCObjectMap[RPCObjectType.Data]).Any())
                maxDataObjId = (m_RPCObjectMap[RPCObjectType.Data]).Last<RPCObject>().ID;

            // An empty private key set counts as 0, as an empty data set does. New IDs
            // are one past the highest data or private ID; for example, data max 7 and private max
            // 12 give 13. The sets must sort by ID for Last to give the maximum.
            uint maxPrivateObjId = 0;
            if ((m_RPCObjectMap[RPCObjectType.Private]).Any())
                maxPrivateObjId = (m_RPCObjectMap[RPCObjectType.Private]).Last<RPCObject>().ID;
            uint newDataObjId = (maxDataObjId > maxPrivateObjId) ? maxDataObjId + 1 : maxPrivateObjId + 1;
            
            #endregion Create Object ID

            #region Add Graphical Signature

            // The object goes into the private store under the computed ID, which is above every
            // cached data and private-key ID.
            int rc = m_MobSession.ObjectWrite(StoreID.Private, newDataObjId, dataToAdd);

            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::AddGrSigImage: Failed to add graphical signature with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcAddGrImgFailed, rc);

            #endregion Add Graphical Signature

            // Re-reads data objects into the existing Data set without clearing it. SortedSet.Add
            // skips any object the comparer ranks equal to one already held, and the new image
            // becomes visible to later list and delete calls.
            GetAllObjects(RPCObjectType.Data);
            
            // The returned image uses the caller's name and data, not the object that was just
            // re-read.
            GraphicalSignatureImage grLogo = new GraphicalSignatureImage(name, data, DSAEnum.GraphicalSigImgSrc.Server);
            
            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::AddGrSigImage: End");

            return grLogo;
        }

        public void DeleteGrSigImage(String name)
        {
            //deletes graphical signature image

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::DeleteGrSigImage: ");

            //find object with the corresponding tech id
            byte[] grName = SAPIHelper.GetByteArray(name);
            // Lookup uses the exact name bytes and searches only the cache, so an image is found
            // only if the cache was filled after it was stored.
            RPCObject grObj = m_RPCObjectMap[RPCObjectType.Data].FirstOrDefault(o => grName.SequenceEqual(o.m_ObjectID));
            if (grObj == null)
                throw new RpcDSAException(string.Format("RPCSigner::DeleteGrSigImage: Graphical Signature Image with name-{0} is not found", name), DSAException.ExceptionErrorCode.RpcObjectNotFound, 0);

            // Deletion uses the store and object ID recorded when the object was read into the
            // cache.
            int rc = m_MobSession.ObjectDelete(grObj.m_StoreID, grObj.ID);
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::DeleteGrSigImage: Failed to delete graphical signature with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcDeleteGrImgFailed, rc);

            // The cache entry is removed only after the server delete succeeds; if the delete
            // fails, the cache is left unchanged.
            m_RPCObjectMap[RPCObjectType.Data].Remove(grObj);

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::DeleteGrSigImage: End");
        }

        public byte[] GetUserOCSP(X509Certificate2 certificate)
        {
            //checks certificate status

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserOCSP: ");

            //get cert data
            byte[] cert = certificate.GetRawCertData();

            //call to MOB API
            byte[] response;
            // Sends the certificate's raw DER bytes and returns the server's OCSP response bytes
            // without parsing them.
            int rc = m_MobSession.GetOCSPByCert(cert, out response);
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::GetUserOCSP: Failed to get OCSP with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetOCSPFailed, rc);

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetUserOCSP: End");

            return response;
        }

        #endregion Public Methods

        #region Private Methods

        protected void GetAllObjects(RPCObjectType objectType = RPCObjectType.None)
        {
            //get list of all user objects and create a map of DSALogicalObject

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetAllObjects:");

            //get all object handles
            List<OBJECT_DB_STRUCT> dbStructList = new List<OBJECT_DB_STRUCT>();
            // RPCObject.Mob maps the requested type to the value the session expects, and the
            // session fills dbStructList with the matching objects.
            int rc = m_MobSession.GetAllObjects(RPCObject.Mob[objectType], dbStructList);

            // Nothing has been added yet at this point, so a failure leaves the cache as it was.
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCSigner::GetAllObjects: Failed to get user objects with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetObjectsFailed, rc);

            StdLog.SL.Write(LogEventType.Detail, string.Format("RPCSigner::GetAllObjects: Total Number Of Objects Found-{0}", dbStructList.Count));

            foreach (OBJECT_DB_STRUCT dbStruct in dbStructList)
            {
                //iterate through all objects. If this is non-readable object, then create null object and add to collection
                RPCObject logicalObject = RPCObjectFactory.Create(dbStruct.data);

                // RPCObjectFactory.Create builds a typed object from the raw data. The server's
                // object ID, store, object tech ID and user tech ID are then copied onto it.
                logicalObject.ID = dbStruct.object_id;
                logicalObject.m_StoreID = (StoreID)dbStruct.store_id;
                logicalObject.m_TechID = dbStruct.object_tech_id.tech_id;
                logicalObject.m_UserTechID = dbStruct.user_tech_id.tech_id;

                // Each object goes into the set for its own m_ObjectType, which can differ from
                // the requested type. An object the comparer ranks equal to one already held is
                // not added again.
                m_RPCObjectMap[logicalObject.m_ObjectType].Add(logicalObject);                                
            }

            StdLog.SL.Write(LogEventType.Dump, "RPCSigner::GetAllObjects: End");
        }
        #endregion Private Methods

        #region IDisposable

        public void Dispose()
        {
            if (this.m_RPCObjectMap != null)
            {
                // The sets are emptied before the dictionary is cleared and set to null. Because
                // of the null check, a second Dispose does nothing.
                this.ResetMap();
                this.m_RPCObjectMap.Clear();
                this.m_RPCObjectMap = null;
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Maps credential types to login auth modes: SAML to SAMLServerSide, JWT to JWTServerSide,
        /// and Kerberos to SSPI when the user name is null or empty and to SSPIUserPaasword
        /// otherwise. STANDARD maps to the cast value below, and any other type maps to None, which
        /// Login treats as leaving the session's mode unchanged.
        /// </summary>
        internal static AuthMode ConvertToRPCLoginAuthMode(Credentials creds)
        {
            AuthMode rpcAuthModeToRet = AuthMode.None; /*AM_MANUAL_PASSWORD*/
            if (creds.CredsType == DSAEnum.CredentialsType.SAML)
                rpcAuthModeToRet = AuthMode.SAMLServerSide;                 /*AM_SGN_CONSUMER_SAML*/
            else if (creds.CredsType == DSAEnum.CredentialsType.KERBEROS)
            {
                if (string.IsNullOrEmpty(creds.User))
                    rpcAuthModeToRet = AuthMode.SSPI;/*AM_OBLITER_SWS_KERBEROS*/
                else
                    rpcAuthModeToRet = AuthMode.SSPIUserPaasword; /*AM_SGN_AGENT_KERBEROS*/           
            }
            else if (creds.CredsType == DSAEnum.CredentialsType.JWT)
                rpcAuthModeToRet = AuthMode.JWTServerSide;             /*AM_SAML_JWT*/
            else if (creds.CredsType == DSAEnum.CredentialsType.STANDARD)
                rpcAuthModeToRet = (AuthMode)999;                   /*Not defined in RPC MOB*/

            return rpcAuthModeToRet;
        }

        /// <summary>
        /// Builds a PKCS#1 v1.5 signature block in the first keySize bytes: 0x00 0x01, then 0xFF
        /// padding, a 0x00 separator, and finally the DER DigestInfo of the hash, whose algorithm
        /// OID BouncyCastle looks up from the HashType name. The returned array is always 512 bytes
        /// long, and bytes past keySize stay zero. keySize must therefore be a byte count of at
        /// most 512 that leaves room for the DigestInfo plus three header bytes.
        /// </summary>
        private byte[] BuildDataToSign(byte[] hash, HashType hashType, int keySize)
        {
            #region Based on RSAPublicKey::OnPKCSPad Function From ArPlatformTypesCrypt

            byte[] psPkcs = new byte[512];
            byte[] ps = new byte[keySize];

            int k;
            for (k = 0; k < ps.Length; k++)
                ps[k] = 0xFF;

            Buffer.BlockCopy(ps, 0, psPkcs, 0, ps.Length);

            // These two bytes overwrite the first two 0xFF bytes copied in above.
            psPkcs[0] = 0x00;
            psPkcs[1] = 0x01;

            Org.BouncyCastle.Asn1.DerObjectIdentifier asn1ObjId = Org.BouncyCastle.Security.DigestUtilities.GetObjectIdentifier(hashType.ToString());
            Org.BouncyCastle.Asn1.X509.AlgorithmIdentifier hashId = new Org.BouncyCastle.Asn1.X509.AlgorithmIdentifier(asn1ObjId, Org.BouncyCastle.Asn1.DerNull.Instance);

            Org.BouncyCastle.Asn1.X509.DigestInfo digestInfo = new Org.BouncyCastle.Asn1.X509.DigestInfo(hashId, hash);

            byte[] cryptAlg = digestInfo.GetDerEncoded();

            // For example, keySize 256 with a 51-byte DigestInfo puts the separator at index 204
            // and the DigestInfo at indexes 205 through 255, leaving 0xFF at 2 through 203.
            psPkcs[keySize - cryptAlg.Length - 1] = 0x00;
            Buffer.BlockCopy(cryptAlg, 0, psPkcs, keySize - cryptAlg.Length, cryptAlg.Length);

            #endregion Based on RSAPublicKey::OnPKCSPad Function From ArPlatformTypesCrypt

            return psPkcs;
        }

        /// <summary>
        /// Returns a fixed DER prefix for each of the four listed hash types and throws
        /// UnsupportedHashType for any other. A new array is built on each call, so callers may
        /// modify the one they receive.
        /// </summary>
        private byte[] GetDigestInfo(HashType hashAlg)
        {
            #region Based on CryptoConfigUtils::GetDigestInfo Function From Smart Access

            byte[] m_SHA1Der = new byte[15] {0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14};
            byte[] m_SHA256Der = new byte[19] {0x30, 0x31, 0x30, 0x0D, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20};
            byte[] m_SHA384Der = new byte[19] {0x30, 0x41, 0x30, 0x0D, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x02, 0x05, 0x00, 0x04, 0x30};
            byte[] m_SHA512Der = new byte[19] {0x30, 0x51, 0x30, 0x0D, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x03, 0x05, 0x00, 0x04, 0x40};

            switch (hashAlg)
            {
                case HashType.SHA1:
                    return m_SHA1Der;
                case HashType.SHA256:
                    return m_SHA256Der;
                case HashType.SHA384:
                    return m_SHA384Der;
                case HashType.SHA512:
                    return m_SHA512Der;
                default:
                    {
                        throw new RpcDSAException(string.Format("RPCSigner::GetDigestInfo: the given hash algorithm-{0} is not supported", hashAlg.ToString()), DSAException.ExceptionErrorCode.UnsupportedHashType, 0);
                    }
            }
            #endregion Based on CryptoConfigUtils::GetDigestInfo Function From Smart Access
        }

        /// <summary>
        /// Clears every set but keeps the four sets and their comparers, so the map can be refilled
        /// by the next Login.
        /// </summary>
        private void ResetMap()
        {
            foreach (var map in m_RPCObjectMap)
                map.Value.Clear();
        }

        #endregion Utils
    }
}
