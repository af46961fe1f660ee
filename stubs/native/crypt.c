/*
 * Stand-in for SAPICryptL64.dll, the signing library of the native client pair: its exports as
 * LLClientLibrary binds them, over the state in SAPIUM64.dll (see sapi.h).
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <openssl/ocsp.h>
#include <openssl/rsa.h>
#include <openssl/x509v3.h>
#include "sapi.h"

static const EVP_MD *hash_of(uint32_t flags)
{
    return flags & AR_SAPI_SHA512_FLAG ? EVP_sha512() : flags & AR_SAPI_SHA384_FLAG ? EVP_sha384()
         : flags & AR_SAPI_SHA256_FLAG ? EVP_sha256() : EVP_sha1();
}

/* RSA PKCS#1 v1.5 over the DigestInfo of a digest of the flags' hash algorithm. */
static EVP_PKEY_CTX *rsa_ctx(EVP_PKEY *key, uint32_t flags, int verify)
{
    EVP_PKEY_CTX *c = EVP_PKEY_CTX_new(key, NULL);
    if (c && (verify ? EVP_PKEY_verify_init(c) : EVP_PKEY_sign_init(c)) > 0
        && EVP_PKEY_CTX_set_rsa_padding(c, RSA_PKCS1_PADDING) > 0
        && EVP_PKEY_CTX_set_signature_md(c, hash_of(flags)) > 0)
        return c;
    EVP_PKEY_CTX_free(c);
    return NULL;
}

/* Whether the certificate's serial is the one the session chose (CERT_SERIAL_ID, UTF-16 hex). */
static int is_chosen(session *s, X509 *cert)
{
    const uint16_t *chosen = (const uint16_t *)s->conf[CERT_SERIAL_ID].data;
    size_t n = s->conf[CERT_SERIAL_ID].len / 2, i;
    BIGNUM *bn = ASN1_INTEGER_to_BN(X509_get0_serialNumber(cert), NULL);
    char *hex = bn ? BN_bn2hex(bn) : NULL;
    int same = hex != NULL;

    for (i = 0; same && i < n && chosen[i]; i++)
        same = chosen[i] < 128 && toupper(chosen[i]) == hex[i];
    same = same && hex[i] == 0;
    OPENSSL_free(hex);
    BN_free(bn);
    return same;
}

/* The logged-on user, whose key signs with the certificate chosen for the session. */
static user *signer(void *handle, int *rc)
{
    session *s = standin_logged_on(handle, rc);
    if (s && s->conf[CERT_SERIAL_ID].len && !is_chosen(s, s->user->cert)) {
        *rc = ERR_NOT_FOUND;
        return NULL;
    }
    return s ? s->user : NULL;
}

static image *image_at(session *s, int position)
{
    image *i;
    for (i = s->user->images; i; i = i->next)
        if ((i->type & s->image_types) && (s->image_formats == AR_GR_SIG_DATA_FORMAT_ALL || i->format == s->image_formats)
            && position-- == 0)
            return i;
    return NULL;
}

static image **find_image(session *s, void *img)
{
    image **p;
    for (p = &s->user->images; *p && *p != img; p = &(*p)->next)
        ;
    return p;
}

int SAPILInit(const char *installPath, const char *logPath, int32_t logLevel)
{
    return standin_init();
}

int SAPILHandleAcquire(void **handle)
{
    return standin_acquire(handle);
}

int SAPILHandleRelease(void *handle)
{
    return standin_release(handle);
}

int SAPILLogoff(void *handle)
{
    return standin_logoff(handle);
}

int SAPILLogonEx(void *handle, const uint16_t *login, const uint16_t *domain, const unsigned char *pwd, int len, uint32_t flags)
{
    return standin_logon(handle, login, pwd, len, flags);
}

int SAPILSetTokenID(void *handle, const char *tokenId)
{
    return standin_set_token(handle, tokenId);
}

int SAPILConfigurationValueSet(void *handle, int id, int type, const unsigned char *value, uint32_t len, int32_t sessionValue)
{
    session *s = standin_session(handle);
    if (!s)
        return ERR_BAD_HANDLE;
    if (id < CERT_SERIAL_ID || id > OCSP_URL || (len && !value))
        return ERR_BAD_PARAM;
    s->conftype[id] = type;
    return standin_set(&s->conf[id], value, len);
}

int SAPILConfigurationValueGet(void *handle, int id, int *type, unsigned char *value, uint32_t *len, int32_t sessionValue)
{
    session *s = standin_session(handle);
    if (!s)
        return ERR_BAD_HANDLE;
    if (id < CERT_SERIAL_ID || id > OCSP_URL || !type)
        return ERR_BAD_PARAM;
    *type = s->conftype[id];
    return standin_out(s->conf[id].data, s->conf[id].len, value, len);
}

/* No output buffer: the signature's length only. A signing credential must be the password. */
int SAPILBufferSignEx(void *handle, const unsigned char *hash, uint32_t hashLen, unsigned char *sig, uint32_t *sigLen,
                      uint32_t flags, const unsigned char *cred, uint32_t credLen)
{
    int rc;
    user *u = signer(handle, &rc);
    EVP_PKEY_CTX *c;
    size_t n;

    if (!u)
        return rc;
    if (!hash || !sigLen)
        return ERR_BAD_PARAM;
    if (flags & AR_SAPI_SIG_PKCS7)
        return ERR_NOT_SUPPORTED;
    if (cred && ((flags & AR_SAPI_SIG_CREDS_TYPE_INTERNAL_OTP) || !standin_password_is(u, cred, credLen)))
        return SAPI_ERR_FAILED_TO_VERIFY_USRPWD;
    n = (size_t)EVP_PKEY_get_size(u->key);
    if (!sig || *sigLen < n) {
        *sigLen = (uint32_t)n;
        return sig ? ERR_BUFFER_TOO_SMALL : 0;
    }
    if ((int)hashLen != EVP_MD_get_size(hash_of(flags)))
        return ERR_BAD_PARAM;
    c = rsa_ctx(u->key, flags, 0);
    rc = c && EVP_PKEY_sign(c, sig, &n, hash, hashLen) > 0 ? 0 : ERR_CRYPTO;
    EVP_PKEY_CTX_free(c);
    *sigLen = (uint32_t)n;
    return rc;
}

/* Checks a signature BufferSignEx made over a digest, with the certificate set as CERT_VERIFY. */
int SAPILBufferVerifySignature(void *handle, const unsigned char *hash, uint32_t hashLen, const unsigned char *sig,
                               uint32_t sigLen, int *certStatus, uint32_t *revokedTime, uint32_t flags)
{
    session *s = standin_session(handle);
    const unsigned char *der = s ? s->conf[CERT_VERIFY].data : NULL;
    X509 *cert;
    EVP_PKEY_CTX *c;
    time_t when = 0;
    int rc;

    if (!s)
        return ERR_BAD_HANDLE;
    if (!hash || !sig || !certStatus || !revokedTime || !der || !(cert = d2i_X509(NULL, &der, s->conf[CERT_VERIFY].len)))
        return ERR_BAD_PARAM;
    c = rsa_ctx(X509_get0_pubkey(cert), flags, 1);
    rc = !c ? ERR_CRYPTO : EVP_PKEY_verify(c, sig, sigLen, hash, hashLen) == 1 ? 0 : ERR_BAD_SIGNATURE;
    *certStatus = standin_cert_status(cert, &when) == V_OCSP_CERTSTATUS_GOOD ? CERT_STATUS_OK : 0;
    *revokedTime = (uint32_t)when;
    EVP_PKEY_CTX_free(c);
    X509_free(cert);
    return rc;
}

/* The CA's OCSP response on the certificate, signed by the CA and carrying its certificate. */
int SAPILGetOCSP(void *handle, const unsigned char *certificate, uint32_t certificateLen, unsigned char *ocsp, uint32_t *ocspLen)
{
    const unsigned char *p = certificate;
    X509 *cert;
    OCSP_CERTID *id;
    OCSP_BASICRESP *basic = OCSP_BASICRESP_new();
    OCSP_RESPONSE *resp = NULL;
    ASN1_TIME *now = X509_gmtime_adj(NULL, 0), *next = X509_gmtime_adj(NULL, 86400), *revokedAt = NULL;
    unsigned char *der = NULL;
    time_t when = 0;
    int status, len = -1, rc = ERR_BAD_PARAM;

    if (!standin_session(handle))
        rc = ERR_BAD_HANDLE;
    else if (certificate && (cert = d2i_X509(NULL, &p, certificateLen))) {
        status = standin_cert_status(cert, &when);
        if ((id = OCSP_cert_to_id(NULL, cert, standin_ca)) && basic && now && next
            && (status != V_OCSP_CERTSTATUS_REVOKED || (revokedAt = ASN1_TIME_set(NULL, when)))
            && OCSP_basic_add1_status(basic, id, status, OCSP_REVOKED_STATUS_UNSPECIFIED, revokedAt, now, next)
            && OCSP_basic_sign(basic, standin_ca, standin_ca_key, EVP_sha256(), NULL, 0)
            && (resp = OCSP_response_create(OCSP_RESPONSE_STATUS_SUCCESSFUL, basic)))
            len = i2d_OCSP_RESPONSE(resp, &der);
        rc = len > 0 ? standin_out(der, (uint32_t)len, ocsp, ocspLen) : ERR_CRYPTO;
        OCSP_CERTID_free(id);
        X509_free(cert);
    }
    OPENSSL_free(der);
    OCSP_RESPONSE_free(resp);
    OCSP_BASICRESP_free(basic);
    ASN1_TIME_free(now);
    ASN1_TIME_free(next);
    ASN1_TIME_free(revokedAt);
    return rc;
}

int SAPILGetCRL(void *handle, unsigned char *crl, uint32_t *crlLen)
{
    X509_CRL *list;
    unsigned char *der = NULL;
    int len, rc;

    if (!standin_session(handle))
        return ERR_BAD_HANDLE;
    len = (list = standin_crl()) ? i2d_X509_CRL(list, &der) : -1;
    rc = len > 0 ? standin_out(der, (uint32_t)len, crl, crlLen) : ERR_CRYPTO;
    OPENSSL_free(der);
    X509_CRL_free(list);
    return rc;
}

/* A user holds one certificate at a time. */
int SAPILCertificatesEnumInit(void *handle, SAPIContext *context, uint32_t flags)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    if (!s)
        return rc;
    if (!context)
        return ERR_BAD_PARAM;
    context->handle = s->user;
    context->position = 0;
    return 0;
}

int SAPILCertificatesEnumCont(void *handle, SAPIContext *context, void **cert)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    if (!s)
        return rc;
    if (!context || !cert || context->handle != s->user)
        return ERR_BAD_PARAM;
    if (context->position > 0)
        return SAPI_ERROR_NO_MORE_ITEMS;
    context->position++;
    *cert = s->user->cert;
    return 0;
}

int SAPILCertificateGetFieldByHandle(void *handle, void *cert, int field, unsigned char *value, uint32_t *valueLen, int type)
{
    int rc, len;
    session *s = standin_logged_on(handle, &rc);
    unsigned char *der = NULL;

    if (!s)
        return rc;
    if (cert != s->user->cert)
        return ERR_BAD_HANDLE;
    if (field != CERT_FIELD_CERT)
        return ERR_NOT_SUPPORTED;
    len = i2d_X509(cert, &der);
    rc = len > 0 ? standin_out(der, (uint32_t)len, value, valueLen) : ERR_CRYPTO;
    OPENSSL_free(der);
    return rc;
}

int SAPILGraphicSigImageEnumInit(void *handle, SAPIContext *context, uint32_t formatPermitted, uint32_t flags)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    if (!s)
        return rc;
    if (!context)
        return ERR_BAD_PARAM;
    s->image_formats = formatPermitted;
    s->image_types = flags;
    context->handle = s->user;
    context->position = 0;
    return 0;
}

int SAPILGraphicSigImageEnumCont(void *handle, SAPIContext *context, void **img)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    if (!s)
        return rc;
    if (!context || !img || context->handle != s->user)
        return ERR_BAD_PARAM;
    if (!(*img = image_at(s, context->position)))
        return SAPI_ERROR_NO_MORE_ITEMS;
    context->position++;
    return 0;
}

/* No data buffer: the image's length only. */
int SAPILGraphicSigImageInfoGet(void *handle, void *img, uint16_t *name, uint32_t *format, unsigned char *data,
                                uint32_t *dataLen, uint32_t *width, uint32_t *height, uint32_t *type)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    image *i;

    if (!s)
        return rc;
    if (!(i = *find_image(s, img)))
        return ERR_BAD_HANDLE;
    if (!name || !format || !width || !height || !type)
        return ERR_BAD_PARAM;
    if ((rc = standin_out(i->data.data, i->data.len, data, dataLen)))
        return rc;
    standin_wcopy(name, i->name);
    *format = i->format;
    *width = i->width;
    *height = i->height;
    *type = i->type;
    return 0;
}

int SAPILGraphicSigImageInfoCreate(void *handle, void **img, const uint16_t *name, uint32_t *format,
                                   const unsigned char *data, uint32_t *dataLen, uint32_t *width, uint32_t *height,
                                   uint32_t *type)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    image *i;

    if (!s)
        return rc;
    if (!img || !format || !data || !dataLen || !width || !height || !type)
        return ERR_BAD_PARAM;
    for (i = s->user->images; i; i = i->next)
        if (name && standin_weq(i->name, name))
            return ERR_EXISTS;
    if (!(i = calloc(1, sizeof *i)))
        return ERR_NO_MEMORY;
    if ((rc = standin_wcopy(i->name, name)) || (rc = standin_set(&i->data, data, *dataLen))) {
        free(i->data.data);
        free(i);
        return rc;
    }
    i->format = *format;
    i->width = *width;
    i->height = *height;
    i->type = *type;
    *find_image(s, NULL) = i;
    *img = i;
    return 0;
}

int SAPILGraphicSigImageInfoDelete(void *handle, void *img)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    image **p, *i;

    if (!s)
        return rc;
    if (!(i = *(p = find_image(s, img))))
        return ERR_BAD_HANDLE;
    *p = i->next;
    free(i->data.data);
    free(i);
    return 0;
}

/* The server: the session's token ID (or localhost), the clock, and as serial the first bytes of
   the CA's key identifier. */
int SAPILGetTokenInfo(void *handle, char *serverId, uint32_t *firmwareMajor, uint32_t *firmwareMinor,
                      uint32_t *hardwareMajor, uint32_t *hardwareMinor, unsigned char *serialNumber, uint32_t *serverTime,
                      int32_t *installStatus, int *serverKind, int *directoryKind, uint32_t *subDirectoryKind,
                      int *authMode, int *authMode2, int32_t *clusterId, int32_t flags)
{
    session *s = standin_session(handle);
    const ASN1_OCTET_STRING *keyId = X509_get0_subject_key_id(standin_ca);
    char serial[13] = "";
    int i;

    if (!s)
        return ERR_BAD_HANDLE;
    if (!serverId || !serialNumber)
        return ERR_BAD_PARAM;
    snprintf(serverId, NAME_MAX_CHARS, "%s", s->token[0] ? s->token : "localhost");
    for (i = 0; keyId && i < 6 && i < keyId->length; i++)
        sprintf(serial + 2 * i, "%02X", keyId->data[i]);
    memcpy(serialNumber, serial, strlen(serial));
    *firmwareMajor = *hardwareMajor = 1;
    *firmwareMinor = *hardwareMinor = 0;
    *serverTime = (uint32_t)time(NULL);
    *installStatus = *serverKind = *directoryKind = *authMode = *authMode2 = 0;
    *subDirectoryKind = 0;
    *clusterId = 1;
    return 0;
}

/* Needs no logon: the old password vouches for the change. */
int SAPILCredentialChange(void *handle, const uint16_t *login, const unsigned char *oldPassword, uint32_t oldLen,
                          const unsigned char *newPassword, uint32_t newLen)
{
    user *u = standin_find(login);
    if (!standin_session(handle))
        return ERR_BAD_HANDLE;
    if (!u || !standin_password_is(u, oldPassword, oldLen))
        return SAPI_ERR_FAILED_TO_VERIFY_USRPWD;
    return standin_set(&u->pwd, newPassword, newLen);
}
