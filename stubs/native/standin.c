/*
 * Stand-in for the native client library pair (SAPICryptL64.dll, SAPIUM64.dll): the appliance
 * state both share, built into SAPIUM64.dll (see sapi.h).
 */
#include <iconv.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <openssl/crypto.h>
#include <openssl/ocsp.h>
#include <openssl/pem.h>
#include <openssl/rand.h>
#include <openssl/x509v3.h>
#include "sapi.h"

typedef struct revoked { struct revoked *next; ASN1_INTEGER *serial; time_t when; } revoked;

X509 *standin_ca;
EVP_PKEY *standin_ca_key;
static user *users;
static session *sessions;
static revoked *revocations;

/* ---- strings and buffers ---- */

static size_t wlen(const uint16_t *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    return n;
}

int standin_weq(const uint16_t *a, const uint16_t *b)
{
    while (*a && *a == *b)
        a++, b++;
    return *a == *b;
}

/* Into a NAME_MAX_CHARS buffer; NULL gives the empty string. */
int standin_wcopy(uint16_t *dst, const uint16_t *src)
{
    size_t n = wlen(src);
    if (n >= NAME_MAX_CHARS)
        return ERR_BAD_PARAM;
    memcpy(dst, src ? src : dst, n * 2);
    dst[n] = 0;
    return 0;
}

/* Converts between character sets; returns the length written (NUL-terminated). */
static size_t convert(const char *to, const char *from, const void *src, size_t len, void *dst, size_t cap)
{
    iconv_t cd = iconv_open(to, from);
    char *in = (char *)src, *out = dst;
    size_t outleft = cap - 2;
    if (cd != (iconv_t)-1) {
        iconv(cd, &in, &len, &out, &outleft);
        iconv_close(cd);
    }
    out[0] = out[1] = 0;
    return (size_t)(out - (char *)dst);
}

int standin_set(blob *b, const void *data, uint32_t len)
{
    unsigned char *copy = malloc(len ? len : 1);
    if (!copy)
        return ERR_NO_MEMORY;
    if (len)
        memcpy(copy, data, len);
    free(b->data);
    b->data = copy;
    b->len = len;
    return 0;
}

/* A result into the caller's buffer: with no buffer, only its length. */
int standin_out(const void *src, uint32_t n, unsigned char *dst, uint32_t *len)
{
    if (!len)
        return ERR_BAD_PARAM;
    if (dst && *len < n) {
        *len = n;
        return ERR_BUFFER_TOO_SMALL;
    }
    if (dst && n)
        memcpy(dst, src, n);
    *len = n;
    return 0;
}

/* ---- the CA and the certificates ---- */

static int add_ext(X509 *x, X509V3_CTX *ctx, int nid, const char *value)
{
    X509_EXTENSION *ext = X509V3_EXT_conf_nid(NULL, ctx, nid, value);
    int ok = ext && X509_add_ext(x, ext, -1);
    X509_EXTENSION_free(ext);
    return ok;
}

/* A certificate for key, issued by the CA, or self-signed while there is none. Serials start
   with 0x77, the prefix DSACertificate.IsInternalCA takes for the appliance's own CA. */
static X509 *make_cert(EVP_PKEY *key, const char *cn, const char *email, long days)
{
    unsigned char serial[16];
    X509 *x = X509_new();
    X509 *issuer = standin_ca ? standin_ca : x;
    X509_NAME *name = X509_get_subject_name(x);
    BIGNUM *bn = NULL;
    X509V3_CTX ctx;
    int ok;

    RAND_bytes(serial, sizeof serial);
    serial[0] = 0x77;
    ok = x && (bn = BN_bin2bn(serial, sizeof serial, NULL))
        && BN_to_ASN1_INTEGER(bn, X509_get_serialNumber(x))
        && X509_set_version(x, 2)
        && X509_gmtime_adj(X509_getm_notBefore(x), -3600)
        && X509_gmtime_adj(X509_getm_notAfter(x), days * 86400)
        && X509_set_pubkey(x, key)
        && X509_NAME_add_entry_by_txt(name, "CN", MBSTRING_UTF8, (const unsigned char *)cn, -1, -1, 0)
        && (!*email || X509_NAME_add_entry_by_txt(name, "emailAddress", MBSTRING_UTF8, (const unsigned char *)email, -1, -1, 0))
        && X509_set_issuer_name(x, X509_get_subject_name(issuer));
    if (ok) {
        X509V3_set_ctx(&ctx, issuer, x, NULL, NULL, 0);
        ok = add_ext(x, &ctx, NID_subject_key_identifier, "hash")
            && (standin_ca
                ? add_ext(x, &ctx, NID_authority_key_identifier, "keyid:always")
                    && add_ext(x, &ctx, NID_key_usage, "critical,digitalSignature,nonRepudiation")
                : add_ext(x, &ctx, NID_basic_constraints, "critical,CA:TRUE")
                    && add_ext(x, &ctx, NID_key_usage, "critical,keyCertSign,cRLSign"))
            && X509_sign(x, standin_ca ? standin_ca_key : key, EVP_sha256());
    }
    BN_free(bn);
    if (!ok) {
        X509_free(x);
        return NULL;
    }
    return x;
}

void standin_revoke(X509 *cert)
{
    revoked *r = calloc(1, sizeof *r);
    if (!r || !(r->serial = ASN1_INTEGER_dup(X509_get0_serialNumber(cert)))) {
        free(r);
        return;
    }
    r->when = time(NULL);
    r->next = revocations;
    revocations = r;
}

/* Issues the user a certificate for its CN (its login when it has none) and e-mail; the one it
   replaces is revoked. */
int standin_issue(user *u)
{
    char cn[3 * NAME_MAX_CHARS], email[3 * NAME_MAX_CHARS];
    const uint16_t *name = u->cn[0] ? u->cn : u->login;
    X509 *cert;

    convert("UTF-8", "UTF-16LE", name, wlen(name) * 2, cn, sizeof cn);
    convert("UTF-8", "UTF-16LE", u->email, wlen(u->email) * 2, email, sizeof email);
    if (!(cert = make_cert(u->key, cn, email, 365)))
        return ERR_CRYPTO;
    if (u->cert) {
        standin_revoke(u->cert);
        X509_free(u->cert);
    }
    u->cert = cert;
    return 0;
}

/* GOOD for a current certificate of a user, REVOKED (with its time) for one the CA revoked. */
int standin_cert_status(X509 *cert, time_t *when)
{
    const ASN1_INTEGER *serial = X509_get0_serialNumber(cert);
    revoked *r;
    user *u;

    if (X509_check_issued(standin_ca, cert) != X509_V_OK || X509_verify(cert, X509_get0_pubkey(standin_ca)) != 1)
        return V_OCSP_CERTSTATUS_UNKNOWN;
    for (r = revocations; r; r = r->next)
        if (!ASN1_INTEGER_cmp(r->serial, serial)) {
            *when = r->when;
            return V_OCSP_CERTSTATUS_REVOKED;
        }
    for (u = users; u; u = u->next)
        if (!u->deleted && !ASN1_INTEGER_cmp(X509_get0_serialNumber(u->cert), serial))
            return V_OCSP_CERTSTATUS_GOOD;
    return V_OCSP_CERTSTATUS_UNKNOWN;
}

/* The CA's CRL: every certificate revoked so far, valid for a week. */
X509_CRL *standin_crl(void)
{
    X509_CRL *crl = X509_CRL_new();
    ASN1_TIME *now = X509_gmtime_adj(NULL, 0), *next = X509_gmtime_adj(NULL, 7 * 86400L);
    X509_EXTENSION *aki = NULL;
    X509V3_CTX ctx;
    revoked *r;
    int ok = crl && now && next && X509_CRL_set_version(crl, 1)
        && X509_CRL_set_issuer_name(crl, X509_get_subject_name(standin_ca))
        && X509_CRL_set1_lastUpdate(crl, now) && X509_CRL_set1_nextUpdate(crl, next);

    for (r = revocations; ok && r; r = r->next) {
        X509_REVOKED *entry = X509_REVOKED_new();
        ASN1_TIME *when = ASN1_TIME_set(NULL, r->when);
        ok = entry && when && X509_REVOKED_set_serialNumber(entry, r->serial)
            && X509_REVOKED_set_revocationDate(entry, when) && X509_CRL_add0_revoked(crl, entry);
        if (!ok)
            X509_REVOKED_free(entry);
        ASN1_TIME_free(when);
    }
    if (ok) {
        X509V3_set_ctx(&ctx, standin_ca, NULL, NULL, crl, 0);
        ok = (aki = X509V3_EXT_conf_nid(NULL, &ctx, NID_authority_key_identifier, "keyid:always"))
            && X509_CRL_add_ext(crl, aki, -1) && X509_CRL_sort(crl)
            && X509_CRL_sign(crl, standin_ca_key, EVP_sha256());
    }
    X509_EXTENSION_free(aki);
    ASN1_TIME_free(now);
    ASN1_TIME_free(next);
    if (!ok) {
        X509_CRL_free(crl);
        return NULL;
    }
    return crl;
}

/* ---- users ---- */

user *standin_find(const uint16_t *login)
{
    user *u;
    for (u = users; login && u; u = u->next)
        if (!u->deleted && standin_weq(u->login, login))
            return u;
    return NULL;
}

user *standin_user(void *userHandle)
{
    user *u;
    for (u = users; u && u != userHandle; u = u->next)
        ;
    return u && !u->deleted ? u : NULL;
}

int standin_password_is(const user *u, const unsigned char *pwd, uint32_t len)
{
    return pwd && len == u->pwd.len && !CRYPTO_memcmp(pwd, u->pwd.data, len);
}

int standin_add_user(const uint16_t *login, const uint16_t *cn, const uint16_t *email,
                     const unsigned char *pwd, uint32_t len, uint32_t rights, int64_t group)
{
    unsigned char guid[16];
    user *u;
    int rc, i;

    if (!login || !*login || (len && !pwd))
        return ERR_BAD_PARAM;
    if (standin_find(login))
        return ERR_EXISTS;
    if (!(u = calloc(1, sizeof *u)))
        return ERR_NO_MEMORY;
    if ((rc = standin_wcopy(u->login, login)) || (rc = standin_wcopy(u->cn, cn))
        || (rc = standin_wcopy(u->email, email)) || (rc = standin_set(&u->pwd, pwd, len))
        || (rc = (u->key = EVP_RSA_gen(2048)) ? standin_issue(u) : ERR_CRYPTO)) {
        EVP_PKEY_free(u->key);
        free(u->pwd.data);
        free(u);
        return rc;
    }
    RAND_bytes(guid, sizeof guid);
    for (i = 0; i < 16; i++)
        sprintf(u->guid + 2 * i, "%02x", guid[i]);
    u->rights = rights;
    u->group = group;
    u->updated = (uint32_t)time(NULL);
    u->next = users;
    users = u;
    return 0;
}

/* ---- start and sessions ---- */

/* Makes the CA, writes its certificate where SAPI_STANDIN_CA_CERT says, and adds the user
   administrator SAPI_STANDIN_ADMIN / SAPI_STANDIN_ADMIN_PASSWORD; once per process. */
int standin_init(void)
{
    const char *admin = getenv("SAPI_STANDIN_ADMIN"), *password = getenv("SAPI_STANDIN_ADMIN_PASSWORD");
    const char *caFile = getenv("SAPI_STANDIN_CA_CERT");
    uint16_t login[NAME_MAX_CHARS];
    unsigned char pwd[4 * NAME_MAX_CHARS];
    size_t pwdLen;
    FILE *f;
    int ok;

    if (standin_ca)
        return 0;
    if (!(standin_ca_key = EVP_RSA_gen(2048)) || !(standin_ca = make_cert(standin_ca_key, "SAPI Stand-in CA", "", 3650)))
        return ERR_CRYPTO;
    if (caFile) {
        ok = (f = fopen(caFile, "w")) && PEM_write_X509(f, standin_ca);
        if (f)
            fclose(f);
        if (!ok)
            return ERR_BAD_PARAM;
    }
    if (!admin || !password)
        return 0;
    convert("UTF-16LE", "UTF-8", admin, strlen(admin), login, sizeof login);
    pwdLen = convert("UTF-16LE", "UTF-8", password, strlen(password), pwd, sizeof pwd);
    return standin_add_user(login, login, NULL, pwd, (uint32_t)pwdLen, RIGHT_NORMAL | RIGHT_USER_ADMIN, 0);
}

int standin_acquire(void **handle)
{
    session *s;
    if (!handle)
        return ERR_BAD_PARAM;
    if (!(s = calloc(1, sizeof *s)))
        return ERR_NO_MEMORY;
    s->next = sessions;
    sessions = s;
    *handle = s;
    return 0;
}

int standin_release(void *handle)
{
    session **p, *s;
    int i;
    for (p = &sessions; *p && *p != handle; p = &(*p)->next)
        ;
    if (!(s = *p))
        return ERR_BAD_HANDLE;
    *p = s->next;
    for (i = 0; i <= OCSP_URL; i++)
        free(s->conf[i].data);
    free(s);
    return 0;
}

session *standin_session(void *handle)
{
    session *s;
    for (s = sessions; s && s != handle; s = s->next)
        ;
    return s;
}

session *standin_logged_on(void *handle, int *rc)
{
    session *s = standin_session(handle);
    *rc = !s ? ERR_BAD_HANDLE : !s->user ? ERR_NOT_LOGGED_ON : s->user->deleted ? SAPI_ERR_NO_SUCH_USER : 0;
    return *rc ? NULL : s;
}

/* Passwords only: the other kinds of credentials have no state here. */
int standin_logon(void *handle, const uint16_t *login, const unsigned char *pwd, int len, uint32_t flags)
{
    session *s = standin_session(handle);
    user *u = standin_find(login);
    if (!s)
        return ERR_BAD_HANDLE;
    s->user = NULL;
    if (flags & SAPI_LOGON_FLAG_AUTH_MASK)
        return ERR_NOT_SUPPORTED;
    if (!u || len < 0 || !standin_password_is(u, pwd, (uint32_t)len))
        return SAPI_ERR_FAILED_TO_VERIFY_USRPWD;
    s->user = u;
    return 0;
}

int standin_logoff(void *handle)
{
    session *s = standin_session(handle);
    if (!s)
        return ERR_BAD_HANDLE;
    s->user = NULL;
    return 0;
}

int standin_set_token(void *handle, const char *token)
{
    session *s = standin_session(handle);
    if (!s)
        return ERR_BAD_HANDLE;
    if (token && strlen(token) >= sizeof s->token)
        return ERR_BAD_PARAM;
    strcpy(s->token, token ? token : "");
    return 0;
}
