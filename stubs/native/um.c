/*
 * Stand-in for SAPIUM64.dll, the user-management library of the native client pair: its exports
 * as SAPIUMLibrary binds them (see sapi.h). Changing other users takes a user administrator.
 */
#include <stdlib.h>
#include <string.h>
#include "sapi.h"

static session *admin(void *handle, int *rc)
{
    session *s = standin_logged_on(handle, rc);
    if (s && !(s->user->rights & RIGHT_USER_ADMIN)) {
        *rc = ERR_NOT_PERMITTED;
        return NULL;
    }
    return s;
}

static user *target(void *handle, const uint16_t *login, int *rc)
{
    user *u = NULL;
    if (admin(handle, rc) && !(u = standin_find(login)))
        *rc = SAPI_ERR_NO_SUCH_USER;
    return u;
}

/* A user handle from SAPIUMUserGetByLoginName, still valid for the session's user. */
static user *handle_user(void *handle, void *userHandle, int *rc)
{
    session *s = standin_logged_on(handle, rc);
    user *u = s ? standin_user(userHandle) : NULL;
    if (s && !u)
        *rc = ERR_BAD_HANDLE;
    else if (u && u != s->user && !(s->user->rights & RIGHT_USER_ADMIN)) {
        *rc = ERR_NOT_PERMITTED;
        u = NULL;
    }
    return u;
}

static extinfo **find_ext(user *u, int type)
{
    extinfo **p;
    for (p = &u->ext; *p && (*p)->type != type; p = &(*p)->next)
        ;
    return p;
}

/* A string into a caller's buffer of *cap characters; *cap becomes its length. */
static int wout(uint16_t *dst, int *cap, const uint16_t *src)
{
    int n = 0;
    while (src[n])
        n++;
    if (!dst || !cap)
        return ERR_BAD_PARAM;
    if (*cap <= n) {
        *cap = n + 1;
        return ERR_BUFFER_TOO_SMALL;
    }
    memcpy(dst, src, (n + 1) * 2);
    *cap = n;
    return 0;
}

int SAPIUMInitEx(const char *installPath, const char *logPath, int logLevel)
{
    return standin_init();
}

int SAPIUMHandleAcquire(void **handle)
{
    return standin_acquire(handle);
}

int SAPIUMSetTokenID(void *handle, const char *tokenId)
{
    return standin_set_token(handle, tokenId);
}

void SAPIUMHandleRelease(void *handle)
{
    standin_release(handle);
}

int SAPIUMLogoff(void *handle)
{
    return standin_logoff(handle);
}

int SAPIUMLogonEx(void *handle, const uint16_t *login, const uint16_t *domain, const unsigned char *pwd, int len, uint32_t flags)
{
    return standin_logon(handle, login, pwd, len, flags);
}

int SAPIUMUserAddEx1(void *handle, const uint16_t *login, const uint16_t *cn, const uint16_t *email,
                     const unsigned char *pwd, uint32_t len, void *calcCred, int64_t groupTechId, uint32_t rights)
{
    int rc;
    return admin(handle, &rc) ? standin_add_user(login, cn, email, pwd, len, rights, groupTechId) : rc;
}

/* A changed CN or e-mail gets the user a new certificate. */
int SAPIUMUserUpdate(void *handle, const uint16_t *login, const uint16_t *cn, const uint16_t *email, uint32_t rights)
{
    uint16_t newCn[NAME_MAX_CHARS], newEmail[NAME_MAX_CHARS];
    int rc, changed;
    user *u = target(handle, login, &rc);

    if (!u)
        return rc;
    if ((rc = standin_wcopy(newCn, cn)) || (rc = standin_wcopy(newEmail, email)))
        return rc;
    changed = !standin_weq(u->cn, newCn) || !standin_weq(u->email, newEmail);
    memcpy(u->cn, newCn, sizeof newCn);
    memcpy(u->email, newEmail, sizeof newEmail);
    u->rights = rights;
    u->updated = (uint32_t)time(NULL);
    return changed ? standin_issue(u) : 0;
}

int SAPIUMUserDelete(void *handle, const uint16_t *login)
{
    int rc;
    user *u = target(handle, login, &rc);
    if (!u)
        return rc;
    u->deleted = 1;
    standin_revoke(u->cert);
    return 0;
}

int SAPIUMCredentialSet(void *handle, const uint16_t *login, const unsigned char *pwd, uint32_t len, void *calcCred)
{
    int rc;
    user *u = target(handle, login, &rc);
    return u ? standin_set(&u->pwd, pwd, len) : rc;
}

/* No login name: the logged-on user. */
int SAPIUMUserGetByLoginName(void *handle, const uint16_t *login, void **userHandle)
{
    int rc;
    session *s = standin_logged_on(handle, &rc);
    user *u = !s ? NULL : login ? standin_find(login) : s->user;
    if (!s)
        return rc;
    if (!userHandle)
        return ERR_BAD_PARAM;
    if (!u)
        return SAPI_ERR_NO_SUCH_USER;
    if (u != s->user && !(s->user->rights & RIGHT_USER_ADMIN))
        return ERR_NOT_PERMITTED;
    *userHandle = u;
    return 0;
}

/* The GUID goes out as 32 narrow hex digits and a NUL in a buffer of 16 UTF-16 characters. */
int SAPIUMUserInfoGetEx(void *handle, void *userHandle, uint16_t *login, int *loginLen, uint16_t *cn, int *cnLen,
                        uint16_t *email, int *emailLen, int *kind, int *rightMask, uint32_t *updateTime, char *guid,
                        int *enrollStatus, int *enrollReason, int *loginStatus, int *counter1, int *counter2,
                        int *counter3, int *certStatus, int *certReqStatus)
{
    int rc;
    user *u = handle_user(handle, userHandle, &rc);
    if (!u)
        return rc;
    if ((rc = wout(login, loginLen, u->login)) || (rc = wout(cn, cnLen, u->cn)) || (rc = wout(email, emailLen, u->email)))
        return rc;
    memcpy(guid, u->guid, 32);
    guid[32] = guid[33] = 0;
    *kind = 1;                          /* UserType.USER */
    *rightMask = (int)u->rights;
    *updateTime = u->updated;
    *enrollStatus = *enrollReason = 0;  /* NONE */
    *loginStatus = 1;                   /* ENABLED */
    *counter1 = *counter2 = *counter3 = 0;
    *certStatus = 1;                    /* EXIST */
    *certReqStatus = 0;                 /* NONE */
    return 0;
}

int SAPIUMUserExtInfoAdd(void *handle, void *userHandle, int type, const unsigned char *data, uint32_t len,
                         int updateExisting, uint32_t flags)
{
    int rc;
    user *u = handle_user(handle, userHandle, &rc);
    extinfo **p;
    if (!u)
        return rc;
    if (*(p = find_ext(u, type)) && !updateExisting)
        return ERR_EXISTS;
    if (!*p && !(*p = calloc(1, sizeof **p)))
        return ERR_NO_MEMORY;
    (*p)->type = type;
    return standin_set(&(*p)->data, data, len);
}

int SAPIUMUserExtInfoDelete(void *handle, void *userHandle, int type, uint32_t flags)
{
    int rc;
    user *u = handle_user(handle, userHandle, &rc);
    extinfo **p, *e;
    if (!u)
        return rc;
    if (!(e = *(p = find_ext(u, type))))
        return ERR_NOT_FOUND;
    *p = e->next;
    free(e->data.data);
    free(e);
    return 0;
}

int SAPIUMUserExtInfoGet(void *handle, void *userHandle, int type, unsigned char *data, uint32_t *len, int *dataType,
                         uint32_t flags)
{
    int rc;
    user *u = handle_user(handle, userHandle, &rc);
    extinfo *e;
    if (!u)
        return rc;
    if (!(e = *find_ext(u, type)))
        return ERR_NOT_FOUND;
    *dataType = DATA_TYPE_UCHAR;
    return standin_out(e->data.data, e->data.len, data, len);
}
