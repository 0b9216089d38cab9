/* Stand-in for four Windows system DLLs, reached through the dllmap in pelmetro.exe.config:
   advapi32 CredReadW, CredWriteW, CredFree, CredDeleteW (the credential store, kept in the file
   $HOME/.pelmetro-credstore), shell32 SHFileOperation (FO_DELETE with FOF_ALLOWUNDO moves the
   files into the folder $HOME/.pelmetro-recyclebin) and w32time W32TimeSyncNow (the Windows time
   service is not here: it always answers that it could not sync) and user32 FindWindow and
   SendMessage (there are no Win32 windows here: none is found, and a message goes nowhere). Only what
   src/CredMgr/CredMgrUtils.cs, Form1.Recycle, Form1.DoTimeSync, PelmeTro.TimedMessageBox and
   QuotaUsedForm call. Mono reads errno after a SetLastError call, so errno carries the Windows error. */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include <wctype.h>

#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_FOUND 1168
#define ERROR_NO_SUCH_LOGON_SESSION 1312

typedef uint16_t WCHAR;
typedef struct { uint32_t Low, High; } FILETIME;
typedef struct {
    uint32_t Flags, Type;
    WCHAR *TargetName, *Comment;
    FILETIME LastWritten;
    uint32_t CredentialBlobSize;
    uint8_t *CredentialBlob;
    uint32_t Persist, AttributeCount;
    void *Attributes;
    WCHAR *TargetAlias, *UserName;
} CREDENTIAL;

/* A record in the store file: Flags, Type, Persist, LastWritten, then the byte sizes of TargetName,
   Comment, CredentialBlob, TargetAlias and UserName (strings with their NUL), then those bytes. */
enum { HDR = 10 };

static size_t wbytes(const WCHAR *s) { size_t n = 0; if (!s) return 0; while (s[n]) n++; return 2 * (n + 1); }

static int wsame(const WCHAR *a, const WCHAR *b) /* target names are case-insensitive */
{
    for (; *a && towlower(*a) == towlower(*b); a++, b++);
    return towlower(*a) == towlower(*b);
}

static char *home_path(const char *name)
{
    const char *home = getenv("HOME");
    char *p = home ? malloc(strlen(home) + strlen(name) + 2) : NULL;
    if (p) sprintf(p, "%s/%s", home, name);
    return p;
}

/* Reads the next record into one malloc'ed block that CredFree releases. */
static CREDENTIAL *read_record(FILE *f)
{
    uint32_t h[HDR], total = 0, i;
    if (fread(h, sizeof h, 1, f) != 1) return NULL;
    for (i = 5; i < HDR; i++) total += h[i];
    CREDENTIAL *c = calloc(1, sizeof *c + total);
    uint8_t *p = (uint8_t *)c + sizeof *c, **fields[5];
    if (!c || fread(p, 1, total, f) != total) { free(c); return NULL; }
    c->Flags = h[0]; c->Type = h[1]; c->Persist = h[2]; c->LastWritten.Low = h[3]; c->LastWritten.High = h[4];
    c->CredentialBlobSize = h[7];
    fields[0] = (uint8_t **)&c->TargetName; fields[1] = (uint8_t **)&c->Comment; fields[2] = &c->CredentialBlob;
    fields[3] = (uint8_t **)&c->TargetAlias; fields[4] = (uint8_t **)&c->UserName;
    for (i = 0; i < 5; p += h[5 + i], i++) *fields[i] = h[5 + i] ? p : NULL;
    return c;
}

static int write_record(FILE *f, const CREDENTIAL *c)
{
    uint32_t h[HDR] = { c->Flags, c->Type, c->Persist, c->LastWritten.Low, c->LastWritten.High,
        wbytes(c->TargetName), wbytes(c->Comment), c->CredentialBlobSize, wbytes(c->TargetAlias), wbytes(c->UserName) };
    const void *data[5] = { c->TargetName, c->Comment, c->CredentialBlob, c->TargetAlias, c->UserName };
    int ok = fwrite(h, sizeof h, 1, f) == 1, i;
    for (i = 0; i < 5; i++) ok = ok && fwrite(data[i], 1, h[5 + i], f) == h[5 + i];
    return ok;
}

/* Rewrites the store without the credential (target, type) and, when add is given, with add at
   the end. Returns 1 when done, and sets errno to ERROR_NOT_FOUND when nothing was removed. */
static int rewrite_store(const WCHAR *target, uint32_t type, const CREDENTIAL *add)
{
    char *path = home_path(".pelmetro-credstore"), *tmp = home_path(".pelmetro-credstore.new");
    int fd = tmp ? open(tmp, O_WRONLY | O_CREAT | O_TRUNC, 0600) : -1; /* the user's own, like the real store */
    FILE *in = path ? fopen(path, "rb") : NULL, *out = fd >= 0 ? fdopen(fd, "wb") : NULL;
    CREDENTIAL *c;
    int ok = out != NULL, removed = 0;
    while (ok && in && (c = read_record(in))) {
        if (c->Type == type && wsame(c->TargetName, target)) removed = 1;
        else ok = write_record(out, c);
        free(c);
    }
    if (add && ok) ok = write_record(out, add);
    if (in) fclose(in);
    if (out && fclose(out)) ok = 0;
    ok = ok && (add || removed) && rename(tmp, path) == 0;
    if (tmp && !ok) unlink(tmp);
    free(path); free(tmp);
    errno = ok ? 0 : (!add && !removed) ? ERROR_NOT_FOUND : ERROR_NO_SUCH_LOGON_SESSION;
    return ok;
}

int CredReadW(const WCHAR *target, uint32_t type, int flags, CREDENTIAL **credential)
{
    char *path;
    FILE *f;
    CREDENTIAL *c = NULL;
    if (!target || !credential) { errno = ERROR_INVALID_PARAMETER; return 0; }
    path = home_path(".pelmetro-credstore");
    f = path ? fopen(path, "rb") : NULL;
    free(path);
    while (f && (c = read_record(f)) && !(c->Type == type && wsame(c->TargetName, target))) free(c);
    if (f) fclose(f);
    *credential = c;
    errno = c ? 0 : ERROR_NOT_FOUND;
    return c != NULL;
}

int CredWriteW(const CREDENTIAL *credential, uint32_t flags)
{
    CREDENTIAL c;
    uint64_t now = ((uint64_t)time(NULL) + 11644473600ULL) * 10000000ULL; /* 100 ns since 1601 */
    if (!credential || !credential->TargetName) { errno = ERROR_INVALID_PARAMETER; return 0; }
    c = *credential;
    c.LastWritten.Low = (uint32_t)now; c.LastWritten.High = (uint32_t)(now >> 32);
    return rewrite_store(c.TargetName, c.Type, &c);
}

int CredFree(void *buffer) { free(buffer); return 1; }

int CredDeleteW(const WCHAR *target, uint32_t type, int flags)
{
    if (!target) { errno = ERROR_INVALID_PARAMETER; return 0; }
    return rewrite_store(target, type, NULL);
}

#define FO_DELETE 3
#define FOF_ALLOWUNDO 0x40

#pragma pack(push, 1) /* the program declares SHFILEOPSTRUCT with Pack = 1; Mono passes its strings as UTF-8 */
typedef struct {
    void *hwnd;
    uint32_t wFunc;
    const char *pFrom, *pTo;
    uint16_t fFlags;
    int32_t fAnyOperationsAborted;
    void *hNameMappings;
    const char *lpszProgressTitle;
} SHFILEOPSTRUCT;
#pragma pack(pop)

/* Moves each file or folder of the NUL-separated, double-NUL-terminated list pFrom into the recycle
   folder, under a new name when that name is taken there. Returns 0 when all were moved. */
int SHFileOperation(SHFILEOPSTRUCT *op)
{
    char *bin = home_path(".pelmetro-recyclebin"), *from, *name, *dest;
    const char *p;
    int result = 0, n;
    if (!op || !op->pFrom || op->wFunc != FO_DELETE || !(op->fFlags & FOF_ALLOWUNDO) || !bin) { free(bin); return ERROR_INVALID_PARAMETER; }
    mkdir(bin, 0700);
    for (p = op->pFrom; *p; p += strlen(p) + 1) {
        from = strdup(p);
        for (name = from; *name; name++) if (*name == '\\') *name = '/'; /* the shell takes either separator */
        while (strlen(from) > 1 && from[strlen(from) - 1] == '/') from[strlen(from) - 1] = 0;
        name = strrchr(from, '/') ? strrchr(from, '/') + 1 : from;
        dest = malloc(strlen(bin) + strlen(name) + 16);
        sprintf(dest, "%s/%s", bin, name);
        for (n = 1; access(dest, F_OK) == 0; n++) sprintf(dest, "%s/%s.%d", bin, name, n);
        if (rename(from, dest) != 0) result = errno;
        free(from); free(dest);
    }
    free(bin);
    return result;
}

/* The Windows time service cannot be asked here: every request fails with ERROR_SERVICE_NOT_ACTIVE. */
int W32TimeSyncNow(const char *computer, int blocking, int flags)
{
    (void)computer; (void)blocking; (void)flags;
    return 1062;
}

/* TimedMessageBox looks for its own box by class and caption to close it when its time is up;
   no Win32 window exists here, so none is found and the box stays until it is answered. */
void *FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name; (void)window_name;
    return NULL;
}

/* QuotaUsedForm sets its progress bar's colour with a message; no Win32 window gets it here, so
   nothing happens and the answer is 0. */
uint32_t SendMessage(void *hwnd, uint32_t msg, uint32_t wparam, uint32_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}
