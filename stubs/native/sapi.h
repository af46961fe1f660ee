/*
 * Stand-in for the native client library pair of the signing appliance, SAPICryptL64.dll
 * (signing: LLClientLibrary) and SAPIUM64.dll (user management: SAPIUMLibrary). The real pair
 * is a Windows-only client of the appliance; this one keeps the appliance in the process:
 * users with their passwords, an RSA key and a certificate per user issued by the stand-in's
 * own CA, graphical signature images and extended info, all in memory.
 *
 * SAPIUM64.dll holds the state (standin.c) and the SAPIUM exports (um.c); SAPICryptL64.dll
 * (crypt.c) links it and holds the SAPIL exports. Exports are cdecl, named like the delegate
 * types that bind them; strings the delegates marshal as Unicode are UTF-16 (uint16_t), others
 * narrow. Values are those of src/SAPIHelper.cs. One caller at a time.
 *
 * Read at Init: SAPI_STANDIN_ADMIN and SAPI_STANDIN_ADMIN_PASSWORD, the first user (a user
 * administrator), and SAPI_STANDIN_CA_CERT, a file the CA's certificate (PEM) is written to.
 */
#ifndef SAPI_STANDIN_H
#define SAPI_STANDIN_H

#include <stdint.h>
#include <time.h>
#include <openssl/evp.h>
#include <openssl/x509.h>

/* SAPIHelper's flags and codes */
#define SAPI_LOGON_FLAG_AUTH_MASK           0x00000F00
#define AR_SAPI_SHA256_FLAG                 0x00010000
#define AR_SAPI_SHA384_FLAG                 0x00020000
#define AR_SAPI_SHA512_FLAG                 0x00040000
#define AR_SAPI_SIG_CREDS_TYPE_INTERNAL_OTP 0x00100000
#define AR_SAPI_SIG_PKCS7                   0x00200000
#define AR_GR_SIG_DATA_FORMAT_ALL           0xFFFFFFFFu

#define SAPI_ERR_FAILED_TO_VERIFY_USRPWD ((int)0x90030001)
#define SAPI_ERROR_NO_MORE_ITEMS         ((int)0x90030002)
#define SAPI_ERR_NO_SUCH_USER            ((int)0x90030003)
/* the stand-in's own codes, apart from those SAPIHelper names */
#define ERR_BAD_HANDLE       ((int)0x90030101)
#define ERR_NOT_LOGGED_ON    ((int)0x90030102)
#define ERR_BAD_PARAM        ((int)0x90030103)
#define ERR_BUFFER_TOO_SMALL ((int)0x90030104)
#define ERR_NOT_PERMITTED    ((int)0x90030105)
#define ERR_EXISTS           ((int)0x90030106)
#define ERR_NOT_FOUND        ((int)0x90030107)
#define ERR_CRYPTO           ((int)0x90030108)
#define ERR_NOT_SUPPORTED    ((int)0x90030109)
#define ERR_NO_MEMORY        ((int)0x9003010A)
#define ERR_BAD_SIGNATURE    ((int)0x9003010B)

enum { CERT_SERIAL_ID = 1, CERT_VERIFY, OCSP_URL = 12 };            /* SAPIEnumConfID */
enum { DATA_TYPE_NONE, DATA_TYPE_WSTR, DATA_TYPE_UCHAR };         /* SAPIEnumDataType */
enum { CERT_FIELD_CERT = 1, CERT_STATUS_OK = 1 };                   /* SAPIEnumCertField, ...CertStatus */
enum { RIGHT_NORMAL = 0x1, RIGHT_USER_ADMIN = 0x4 };                /* DSAEnum.UserRight */

#define NAME_MAX_CHARS 256

typedef struct { void *handle; int32_t position; } SAPIContext;
typedef struct { unsigned char *data; uint32_t len; } blob;

typedef struct image {
    struct image *next;
    uint16_t name[NAME_MAX_CHARS];
    uint32_t format, width, height, type;
    blob data;
} image;

typedef struct extinfo { struct extinfo *next; int type; blob data; } extinfo;

typedef struct user {
    struct user *next;
    int deleted;
    uint16_t login[NAME_MAX_CHARS], cn[NAME_MAX_CHARS], email[NAME_MAX_CHARS];
    blob pwd;
    uint32_t rights, updated;
    int64_t group;
    char guid[33];
    EVP_PKEY *key;
    X509 *cert;
    image *images;
    extinfo *ext;
} user;

typedef struct session {
    struct session *next;
    user *user;
    char token[NAME_MAX_CHARS];
    blob conf[OCSP_URL + 1];
    int conftype[OCSP_URL + 1];
    uint32_t image_formats, image_types;    /* the filter of the images' enumeration */
} session;

extern X509 *standin_ca;
extern EVP_PKEY *standin_ca_key;

int standin_init(void);
int standin_acquire(void **handle);
int standin_release(void *handle);
session *standin_session(void *handle);
session *standin_logged_on(void *handle, int *rc);
int standin_logon(void *handle, const uint16_t *login, const unsigned char *pwd, int len, uint32_t flags);
int standin_logoff(void *handle);
int standin_set_token(void *handle, const char *token);

int standin_add_user(const uint16_t *login, const uint16_t *cn, const uint16_t *email,
                     const unsigned char *pwd, uint32_t len, uint32_t rights, int64_t group);
user *standin_find(const uint16_t *login);
user *standin_user(void *userHandle);
int standin_password_is(const user *u, const unsigned char *pwd, uint32_t len);
int standin_issue(user *u);
void standin_revoke(X509 *cert);
int standin_cert_status(X509 *cert, time_t *revoked);
X509_CRL *standin_crl(void);

int standin_set(blob *b, const void *data, uint32_t len);
int standin_out(const void *src, uint32_t n, unsigned char *dst, uint32_t *len);
int standin_wcopy(uint16_t *dst, const uint16_t *src);
int standin_weq(const uint16_t *a, const uint16_t *b);

#endif
