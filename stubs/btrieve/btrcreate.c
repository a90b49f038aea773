/*
 * Stand-in for the Btrieve record engine (w3btrv7.dll / WBTRV32.dll): creates empty data files.
 * Usage: btrcreate <database folder> <table.def>...
 * A description file holds lines (# starts a comment):
 *   file PATIENT.DAT          file name inside the database folder
 *   reclen 167                record length in bytes
 *   key 0 nodup               key number, dup or nodup; the seg lines below belong to it
 *   seg 0 21 string           offset, length, string or unsigned (little-endian)
 * An existing file is left alone.
 */
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include "btrfile.h"

static int create(const char *folder, const char *def)
{
    FILE *f = fopen(def, "r");
    char line[256], name[200] = "", path[1024], w[32];
    struct btr_hdr h;
    struct btr_key *k = NULL;
    int a, b;

    if (!f) { perror(def); return 1; }
    memset(&h, 0, sizeof h);
    memcpy(h.magic, BTR_MAGIC, 8);
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "file %199s", name) == 1) continue;
        if (sscanf(line, "reclen %d", &h.reclen) == 1) continue;
        if (sscanf(line, "key %d %31s", &a, w) == 2 && h.nkeys < BTR_MAXKEY) {
            k = &h.key[h.nkeys++];
            k->no = a;
            k->dup = strcmp(w, "dup") == 0;
            continue;
        }
        if (sscanf(line, "seg %d %d %31s", &a, &b, w) == 3 && k && k->nseg < BTR_MAXSEG) {
            k->seg[k->nseg].off = a;
            k->seg[k->nseg].len = b;
            k->seg[k->nseg].type = strcmp(w, "unsigned") == 0 ? SEG_UNSIGNED : SEG_STRING;
            k->nseg++;
        }
    }
    fclose(f);
    if (!name[0] || h.reclen <= 0 || h.nkeys == 0) { fprintf(stderr, "%s: file, reclen or key missing\n", def); return 1; }

    snprintf(path, sizeof path, "%s/%s", folder, name);
    if (access(path, F_OK) == 0) { printf("%s: exists, left alone\n", path); return 0; }
    f = fopen(path, "wb");
    if (!f || fwrite(&h, sizeof h, 1, f) != 1) { perror(path); if (f) fclose(f); return 1; }
    fclose(f);
    printf("%s: created (record %d bytes, %d keys)\n", path, h.reclen, h.nkeys);
    return 0;
}

int main(int argc, char **argv)
{
    int i, err = 0;
    if (argc < 3) { fprintf(stderr, "usage: btrcreate <database folder> <table.def>...\n"); return 2; }
    for (i = 2; i < argc; i++) err |= create(argv[1], argv[i]);
    return err;
}
