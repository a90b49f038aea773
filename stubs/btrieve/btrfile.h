/*
 * Stand-in for the Btrieve record engine (w3btrv7.dll / WBTRV32.dll): layout of a data file.
 * A file is a fixed header (record length and key definitions) followed by slots of
 * 1 flag byte (1 = live record, 0 = deleted) + the record. Slot number = insertion order.
 */
#ifndef BTRFILE_H
#define BTRFILE_H

#define BTR_MAGIC "BTRSTUB1"
#define BTR_MAXKEY 16
#define BTR_MAXSEG 8

enum { SEG_STRING = 0, SEG_UNSIGNED = 1 };

struct btr_seg { int off, len, type; };
struct btr_key { int no, dup, nseg; struct btr_seg seg[BTR_MAXSEG]; };
struct btr_hdr { char magic[8]; int reclen, nkeys; struct btr_key key[BTR_MAXKEY]; };

#endif
