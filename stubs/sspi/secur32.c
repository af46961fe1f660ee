/*
 * Stand-in for Windows SSPI (secur32.dll), which does not exist outside Windows: the functions
 * SSPIClient (src/SSPIClient.cs) calls on the login path of
 * MobLocal.mob_login_sspi, with the layouts its declarations marshal. Mono maps "secur32.dll" to
 * this library by the dllmap in Security.dll.config. It offers two packages, "Kerberos" and
 * "NTLM", which both speak one plain scheme of its own, answered by the stand-in appliance
 * (stubs/Appliance/SspiLogin.cs):
 *
 *   client -> "SSI1", kind (0 the logon session, 1 explicit credentials), u16 BE length + user
 *             name (UTF-8), 16-byte client nonce
 *   server <- "SSC1", 16-byte challenge
 *   client -> "SSA1", SHA-256(secret | client nonce | challenge | user name)
 *
 * The user is the process's user (getpwuid(getuid())), or the user of the SEC_WINNT_AUTH_IDENTITY
 * given to AcquireCredentialsHandle; the secret is empty for the logon session and that identity's
 * password (UTF-16LE bytes) for explicit credentials. Like a workstation's logon, the logon session
 * is taken on trust: the scheme names the user, it does not prove the session to the server.
 */
#include <pwd.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <openssl/crypto.h>
#include <openssl/rand.h>
#include <openssl/evp.h>
#include <openssl/sha.h>

#define SEC_E_OK                  0x00000000
#define SEC_I_CONTINUE_NEEDED     0x00090312
#define SEC_E_INSUFFICIENT_MEMORY 0x80090300
#define SEC_E_INVALID_HANDLE      0x80090301
#define SEC_E_UNSUPPORTED_FUNCTION 0x80090302
#define SEC_E_SECPKG_NOT_FOUND    0x80090305
#define SEC_E_INVALID_TOKEN       0x80090308
#define SEC_E_UNKNOWN_CREDENTIALS 0x8009030D
#define SEC_E_NO_CREDENTIALS      0x8009030E
#define SEC_E_BUFFER_TOO_SMALL    0x80090321

#define SECPKG_CRED_OUTBOUND      0x2
#define SECPKG_FLAG_IMPERSONATION 0x100
#define SEC_WINNT_AUTH_IDENTITY_UNICODE 0x2
#define SECBUFFER_TOKEN           2
#define NONCE                     16

typedef struct { void *lower, *upper; } SecHandle;                          /* SECURITY_HANDLE */
typedef struct { uint32_t low; int32_t high; } TimeStamp;                   /* SECURITY_INTEGER */
typedef struct { uint32_t cbBuffer, BufferType; void *pvBuffer; } SecBuffer;
typedef struct { uint32_t ulVersion, cBuffers; SecBuffer *pBuffers; } SecBufferDesc;
typedef struct {
    uint32_t fCapabilities; uint16_t wVersion, wRPCID; uint32_t cbMaxToken; char *Name, *Comment;
} SecPkgInfo;
typedef struct {
    uint16_t *User; uint32_t UserLength; uint16_t *Domain; uint32_t DomainLength;
    uint16_t *Password; uint32_t PasswordLength; uint32_t Flags;
} AuthIdentity;                                                             /* SEC_WINNT_AUTH_IDENTITY */

typedef struct { char user[256]; unsigned char *secret; size_t secret_len; int kind; } credential;
typedef struct { unsigned char nonce[NONCE]; } context;

static const char *packages[] = { "Kerberos", "NTLM" };

int EnumerateSecurityPackages(uint32_t *count, SecPkgInfo **info)
{
    /* One block: the entries, then their names, so that FreeContextBuffer frees it whole. */
    size_t n = sizeof packages / sizeof *packages, size = n * sizeof(SecPkgInfo);
    for (size_t i = 0; i < n; i++)
        size += strlen(packages[i]) + 1;
    SecPkgInfo *p = calloc(1, size);
    if (!p)
        return (int)SEC_E_INSUFFICIENT_MEMORY;
    char *names = (char *)(p + n);
    for (size_t i = 0; i < n; i++) {
        p[i].fCapabilities = SECPKG_FLAG_IMPERSONATION;
        p[i].wVersion = 1;
        p[i].cbMaxToken = 1024;
        p[i].Name = p[i].Comment = strcpy(names, packages[i]);
        names += strlen(packages[i]) + 1;
    }
    *count = (uint32_t)n;
    *info = p;
    return SEC_E_OK;
}

int FreeContextBuffer(void *buffer)
{
    free(buffer);
    return SEC_E_OK;
}

/* UTF-16 (n units) to UTF-8, NUL-terminated; 0 when it does not fit. */
static int utf8(const uint16_t *s, size_t n, char *out, size_t size)
{
    size_t o = 0;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        unsigned char b[4];
        int k = c < 0x80 ? (b[0] = c, 1)
              : c < 0x800 ? (b[0] = 0xC0 | c >> 6, b[1] = 0x80 | (c & 0x3F), 2)
              : c < 0x10000 ? (b[0] = 0xE0 | c >> 12, b[1] = 0x80 | ((c >> 6) & 0x3F), b[2] = 0x80 | (c & 0x3F), 3)
              : (b[0] = 0xF0 | c >> 18, b[1] = 0x80 | ((c >> 12) & 0x3F), b[2] = 0x80 | ((c >> 6) & 0x3F), b[3] = 0x80 | (c & 0x3F), 4);
        if (o + k >= size)
            return 0;
        memcpy(out + o, b, k);
        o += k;
    }
    out[o] = 0;
    return 1;
}

static int is_package(const uint16_t *name)
{
    char ascii[32];
    for (size_t n = sizeof packages / sizeof *packages, i = 0; name && i < n; i++) {
        size_t k = 0;
        while (name[k] && k < sizeof ascii - 1 && name[k] < 0x80)
            ascii[k] = (char)name[k], k++;
        ascii[k] = 0;
        if (!name[k] && strcasecmp(ascii, packages[i]) == 0)
            return 1;
    }
    return 0;
}

int AcquireCredentialsHandle(const uint16_t *principal, const uint16_t *package, int use, void *logon_id,
                             AuthIdentity *identity, void *get_key, void *get_key_arg,
                             SecHandle *handle, TimeStamp *expiry)
{
    (void)principal; (void)logon_id; (void)get_key; (void)get_key_arg;
    if (!is_package(package))
        return (int)SEC_E_SECPKG_NOT_FOUND;
    if (!(use & SECPKG_CRED_OUTBOUND))
        return (int)SEC_E_UNSUPPORTED_FUNCTION;
    credential *cred = calloc(1, sizeof *cred);
    if (!cred)
        return (int)SEC_E_INSUFFICIENT_MEMORY;
    if (identity) {
        if (identity->Flags != SEC_WINNT_AUTH_IDENTITY_UNICODE || !identity->User
            || !utf8(identity->User, identity->UserLength, cred->user, sizeof cred->user)) {
            free(cred);
            return (int)SEC_E_UNKNOWN_CREDENTIALS;
        }
        cred->kind = 1;
        cred->secret_len = identity->Password ? 2 * (size_t)identity->PasswordLength : 0;
        cred->secret = malloc(cred->secret_len + 1);
        if (cred->secret_len)
            memcpy(cred->secret, identity->Password, cred->secret_len);
    } else {
        struct passwd *pw = getpwuid(getuid());
        if (!pw || strlen(pw->pw_name) >= sizeof cred->user) {
            free(cred);
            return (int)SEC_E_NO_CREDENTIALS;
        }
        strcpy(cred->user, pw->pw_name);
    }
    handle->lower = cred;
    handle->upper = NULL;
    if (expiry)
        expiry->low = 0xFFFFFFFF, expiry->high = 0x7FFFFFFF;
    return SEC_E_OK;
}

int FreeCredentialsHandle(SecHandle *handle)
{
    credential *cred = handle ? handle->lower : NULL;
    if (!cred)
        return (int)SEC_E_INVALID_HANDLE;
    if (cred->secret) {
        OPENSSL_cleanse(cred->secret, cred->secret_len);
        free(cred->secret);
    }
    free(cred);
    handle->lower = NULL;
    return SEC_E_OK;
}

static SecBuffer *token_buffer(SecBufferDesc *desc)
{
    for (uint32_t i = 0; desc && i < desc->cBuffers; i++)
        if (desc->pBuffers[i].BufferType == SECBUFFER_TOKEN)
            return &desc->pBuffers[i];
    return NULL;
}

int InitializeSecurityContext(SecHandle *cred_handle, SecHandle *context_handle, const char *target,
                              int requirements, int reserved1, int data_rep, SecBufferDesc *input,
                              int reserved2, SecHandle *new_context, SecBufferDesc *output,
                              uint32_t *attributes, TimeStamp *expiry)
{
    (void)target; (void)requirements; (void)reserved1; (void)data_rep; (void)reserved2;
    credential *cred = cred_handle ? cred_handle->lower : NULL;
    SecBuffer *out = token_buffer(output);
    if (!cred)
        return (int)SEC_E_INVALID_HANDLE;
    if (!out)
        return (int)SEC_E_INVALID_TOKEN;
    *attributes = 0;
    if (expiry)
        expiry->low = 0xFFFFFFFF, expiry->high = 0x7FFFFFFF;
    size_t user_len = strlen(cred->user);
    unsigned char *o = out->pvBuffer;

    context *ctx = context_handle ? context_handle->lower : NULL;
    if (!ctx) {
        /* First call: name the user. */
        if (out->cbBuffer < 4 + 1 + 2 + user_len + NONCE)
            return (int)SEC_E_BUFFER_TOO_SMALL;
        if (!(ctx = calloc(1, sizeof *ctx)))
            return (int)SEC_E_INSUFFICIENT_MEMORY;
        RAND_bytes(ctx->nonce, NONCE);
        memcpy(o, "SSI1", 4);
        o[4] = (unsigned char)cred->kind;
        o[5] = (unsigned char)(user_len >> 8);
        o[6] = (unsigned char)user_len;
        memcpy(o + 7, cred->user, user_len);
        memcpy(o + 7 + user_len, ctx->nonce, NONCE);
        out->cbBuffer = (uint32_t)(7 + user_len + NONCE);
        new_context->lower = ctx;
        new_context->upper = NULL;
        return SEC_I_CONTINUE_NEEDED;
    }

    /* Second call: answer the server's challenge. */
    SecBuffer *in = token_buffer(input);
    if (!in || in->cbBuffer != 4 + NONCE || memcmp(in->pvBuffer, "SSC1", 4) != 0)
        return (int)SEC_E_INVALID_TOKEN;
    if (out->cbBuffer < 4 + SHA256_DIGEST_LENGTH)
        return (int)SEC_E_BUFFER_TOO_SMALL;
    size_t n = cred->secret_len;
    unsigned char *proven = malloc(n + 2 * NONCE + user_len);
    if (!proven)
        return (int)SEC_E_INSUFFICIENT_MEMORY;
    if (n)
        memcpy(proven, cred->secret, n);
    memcpy(proven + n, ctx->nonce, NONCE);
    memcpy(proven + n + NONCE, (unsigned char *)in->pvBuffer + 4, NONCE);
    memcpy(proven + n + 2 * NONCE, cred->user, user_len);
    memcpy(o, "SSA1", 4);
    EVP_Digest(proven, n + 2 * NONCE + user_len, o + 4, NULL, EVP_sha256(), NULL);
    OPENSSL_cleanse(proven, n);
    free(proven);
    out->cbBuffer = 4 + SHA256_DIGEST_LENGTH;
    if (new_context != context_handle)
        *new_context = *context_handle;
    return SEC_E_OK;
}

int DeleteSecurityContext(SecHandle *context_handle)
{
    if (!context_handle || !context_handle->lower)
        return (int)SEC_E_INVALID_HANDLE;
    free(context_handle->lower);
    context_handle->lower = NULL;
    return SEC_E_OK;
}
