/*
 * Stand-in for the Btrieve record engine (w3btrv7.dll / WBTRV32.dll) called by DbCall.
 * Exports BTRCALL with the same arguments. Stores fixed-length records in the files that
 * btrcreate makes (layout in btrfile.h) and finds them by key. Every call reads the file
 * afresh and writes at once, so several processes can use the files one after another.
 * Operations: open 0, close 1, insert 2, update 3, delete 4, get equal 5, next 6, previous 7,
 * greater 8, greater-or-equal 9, less 10, less-or-equal 11, begin/end/abort transaction 19/20/21.
 * A file opened read-only (mode -2, the key number of the open) refuses insert, update and delete with 46.
 */
#include <stdlib.h>
#include <string.h>
#include <limits.h>
#include <errno.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/stat.h>
#include "btrfile.h"

#define MAXFILES 256

/* kept in the caller's 128-byte position block */
struct pos { char magic[4]; int file, cur, key, mode; };

struct table { struct btr_hdr h; int fd, slot; long n; unsigned char *d; };

struct undo { int file; long off; int len; unsigned char *old; };   /* len < 0: truncate to off */

static char paths[MAXFILES][PATH_MAX];
static int npaths;
static int intrans;
static struct undo *undos;
static int nundo;

static int load(int file, struct table *t)
{
    struct stat st;
    t->d = NULL;
    t->fd = open(paths[file], O_RDWR);
    if (t->fd < 0) t->fd = open(paths[file], O_RDONLY);
    if (t->fd < 0) return errno == ENOENT ? 12 : 2;
    if (pread(t->fd, &t->h, sizeof t->h, 0) != sizeof t->h || memcmp(t->h.magic, BTR_MAGIC, 8) || fstat(t->fd, &st)) {
        close(t->fd);
        return 2;
    }
    t->slot = 1 + t->h.reclen;
    t->n = (st.st_size - (long)sizeof t->h) / t->slot;
    t->d = malloc(t->n * t->slot + 1);
    if (pread(t->fd, t->d, t->n * t->slot, sizeof t->h) != t->n * t->slot) {
        free(t->d);
        close(t->fd);
        return 2;
    }
    return 0;
}

static void unload(struct table *t)
{
    free(t->d);
    close(t->fd);
}

static unsigned char *rec(struct table *t, long i) { return t->d + i * t->slot + 1; }
static int live(struct table *t, long i) { return i >= 0 && i < t->n && t->d[i * t->slot] == 1; }

static struct btr_key *findkey(struct table *t, int no)
{
    int i;
    for (i = 0; i < t->h.nkeys; i++)
        if (t->h.key[i].no == no) return &t->h.key[i];
    return NULL;
}

static int keysize(struct btr_key *k)
{
    int i, s = 0;
    for (i = 0; i < k->nseg; i++) s += k->seg[i].len;
    return s;
}

/* copies the key's segments of a record back to back */
static void extract(struct btr_key *k, const unsigned char *r, unsigned char *out)
{
    int i;
    for (i = 0; i < k->nseg; i++) {
        memcpy(out, r + k->seg[i].off, k->seg[i].len);
        out += k->seg[i].len;
    }
}

/* compares two key values: strings as unsigned bytes up to the first zero, unsigned as little-endian */
static int keycmp(struct btr_key *k, const unsigned char *a, const unsigned char *b)
{
    int i, j, c;
    for (i = 0; i < k->nseg; i++) {
        int len = k->seg[i].len;
        if (k->seg[i].type == SEG_UNSIGNED) {
            for (j = len - 1; j >= 0; j--)
                if (a[j] != b[j]) return a[j] < b[j] ? -1 : 1;
        } else {
            int la = strnlen((const char *)a, len), lb = strnlen((const char *)b, len);
            c = memcmp(a, b, la < lb ? la : lb);
            if (c) return c;
            if (la != lb) return la < lb ? -1 : 1;
        }
        a += len;
        b += len;
    }
    return 0;
}

/* live slots in key order (ties in insertion order) */
static struct btr_key *g_k;
static unsigned char *g_keys;
static int g_ks;

static int ordcmp(const void *x, const void *y)
{
    long a = *(const long *)x, b = *(const long *)y;
    int c = keycmp(g_k, g_keys + a * g_ks, g_keys + b * g_ks);
    return c ? c : (a < b ? -1 : a > b);
}

static long order(struct table *t, struct btr_key *k, long **out)
{
    long i, n = 0;
    g_k = k;
    g_ks = keysize(k);
    g_keys = malloc(t->n * g_ks + 1);
    *out = malloc((t->n + 1) * sizeof(long));
    for (i = 0; i < t->n; i++) {
        if (!live(t, i)) continue;
        extract(k, rec(t, i), g_keys + i * g_ks);
        (*out)[n++] = i;
    }
    qsort(*out, n, sizeof(long), ordcmp);
    return n;
}

/* writes a slot, noting the old bytes for an abort */
static int writeslot(struct table *t, int file, long i, const unsigned char *slot)
{
    long off = (long)sizeof t->h + i * t->slot;
    if (intrans) {
        struct undo *u;
        undos = realloc(undos, (nundo + 1) * sizeof *undos);
        u = &undos[nundo++];
        u->file = file;
        u->off = off;
        u->len = i < t->n ? t->slot : -1;
        u->old = NULL;
        if (u->len > 0) {
            u->old = malloc(t->slot);
            memcpy(u->old, t->d + i * t->slot, t->slot);
        }
    }
    return pwrite(t->fd, slot, t->slot, off) == t->slot ? 0 : 2;
}

static void endtrans(int abort)
{
    while (nundo > 0) {
        struct undo *u = &undos[--nundo];
        if (abort) {
            int fd = open(paths[u->file], O_RDWR);
            if (fd >= 0) {
                if (u->len < 0) {
                    if (ftruncate(fd, u->off)) {}
                } else if (pwrite(fd, u->old, u->len, u->off) != u->len) {}
                close(fd);
            }
        }
        free(u->old);
    }
    intrans = 0;
}

/* a live record other than skip with the same value in a no-duplicate key */
static int duplicate(struct table *t, const unsigned char *r, long skip)
{
    int j, ks;
    long i;
    unsigned char a[256], b[256];
    for (j = 0; j < t->h.nkeys; j++) {
        struct btr_key *k = &t->h.key[j];
        if (k->dup) continue;
        ks = keysize(k);
        if (ks > 256) continue;
        extract(k, r, a);
        for (i = 0; i < t->n; i++) {
            if (i == skip || !live(t, i)) continue;
            extract(k, rec(t, i), b);
            if (keycmp(k, a, b) == 0) return 1;
        }
    }
    return 0;
}

static int openfile(struct pos *p, const char *name, short mode)
{
    char full[PATH_MAX];
    struct table t;
    int i, st;
    if (!realpath(name, full)) return errno == ENOENT || errno == ENOTDIR ? 12 : 2;
    for (i = 0; i < npaths; i++)
        if (strcmp(paths[i], full) == 0) break;
    if (i == npaths) {
        if (npaths == MAXFILES) return 86;
        strcpy(paths[npaths++], full);
    }
    st = load(i, &t);
    if (st) return st;
    unload(&t);
    memcpy(p->magic, "BST1", 4);
    p->file = i;
    p->cur = -1;
    p->key = 0;
    p->mode = mode;
    return 0;
}

static int recordop(unsigned int op, struct pos *p, unsigned char *data, short *dataLen,
                    unsigned char *keyBuf, short keyLen, short keyNo)
{
    struct table t;
    struct btr_key *k;
    long *ord, n, i, found = -1;
    unsigned char *slot;
    int st = load(p->file, &t);

    if (st) return st;
    switch (op) {
    case 2: /* insert */
        if (*dataLen != t.h.reclen) { st = 22; break; }
        if (duplicate(&t, data, -1)) { st = 5; break; }
        slot = malloc(t.slot);
        slot[0] = 1;
        memcpy(slot + 1, data, t.h.reclen);
        st = writeslot(&t, p->file, t.n, slot);
        free(slot);
        if (!st) {
            p->cur = t.n;
            if (findkey(&t, keyNo)) p->key = keyNo;
        }
        break;
    case 3: /* update */
    case 4: /* delete */
        if (!live(&t, p->cur)) { st = 8; break; }
        if (op == 3 && *dataLen != t.h.reclen) { st = 22; break; }
        if (op == 3 && duplicate(&t, data, p->cur)) { st = 5; break; }
        slot = malloc(t.slot);
        slot[0] = op == 3;
        memcpy(slot + 1, op == 3 ? data : rec(&t, p->cur), t.h.reclen);
        st = writeslot(&t, p->file, p->cur, slot);
        free(slot);
        if (op == 4) p->cur = -1;
        break;
    default: /* gets */
        if (op == 6 || op == 7) {
            if (!live(&t, p->cur)) { st = 8; break; }
            keyNo = p->key;
        }
        k = findkey(&t, keyNo);
        if (!k) { st = 6; break; }
        if (*dataLen < t.h.reclen) { st = 22; break; }
        if (op != 6 && op != 7 && keyLen < keysize(k)) { st = 21; break; }
        n = order(&t, k, &ord);
        for (i = 0; i < n; i++) {
            int c = op == 6 || op == 7 ? ord[i] != p->cur : keycmp(k, g_keys + ord[i] * g_ks, keyBuf);
            if (op == 5 && c == 0) { found = i; break; }
            if ((op == 6 || op == 7) && c == 0) { found = op == 6 ? i + 1 : i - 1; break; }
            if ((op == 8 && c > 0) || (op == 9 && c >= 0)) { found = i; break; }
            if ((op == 10 && c < 0) || (op == 11 && c <= 0)) found = i;
        }
        if (found < 0 || found >= n) {
            st = op == 5 ? 4 : 9;
        } else {
            memcpy(data, rec(&t, ord[found]), t.h.reclen);
            *dataLen = t.h.reclen;
            if (keyBuf && keyLen >= g_ks) memcpy(keyBuf, g_keys + ord[found] * g_ks, g_ks);
            p->cur = ord[found];
            p->key = keyNo;
        }
        free(ord);
        free(g_keys);
        break;
    }
    unload(&t);
    return st;
}

int BTRCALL(unsigned int op, void *posBlock, void *dataBuf, short *dataLen, void *keyBuf, short keyLen, short keyNo)
{
    struct pos *p = posBlock;

    switch (op) {
    case 0:
        return openfile(p, keyBuf, keyNo);
    case 1:
        if (memcmp(p->magic, "BST1", 4)) return 3;
        memset(p, 0, sizeof *p);
        return 0;
    case 19:
        if (intrans) return 37;
        intrans = 1;
        return 0;
    case 20:
    case 21:
        if (!intrans) return 39;
        endtrans(op == 21);
        return 0;
    case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11:
        if (memcmp(p->magic, "BST1", 4)) return 3;
        if (op <= 4 && p->mode == -2) return 46;
        return recordop(op, p, dataBuf, dataLen, keyBuf, keyLen, keyNo);
    default:
        return 1;
    }
}
