#!/usr/bin/env python3
"""Writes sample.mdb, a small Jet 4 (Access 2000) file for the converter's tests.

Layout after the mdbtools project's HACKING notes and reader source: page 0 header, page 1 holds the
tables' usage maps, page 2 the MSysObjects TDEF (where readers look for the catalog), then a TDEF
page and one data page per table. No indexes. Usage: python3 make_mdb.py [out.mdb] (default: sample.mdb beside this script)
"""
import os, struct, sys

PG = 4096
LONG, INT, DOUBLE, TEXT, OLE = 4, 3, 7, 10, 11
SIZES = {LONG: 4, INT: 2, DOUBLE: 8}
TABLES = [  # name, system flag, columns (name, type, text length in chars), rows
    ("Bolts", False, [("Id", LONG, 0), ("Name", TEXT, 50), ("Diameter", DOUBLE, 0)],
     [(1, "M12", 12.0), (2, "M16", 16.0), (3, "M20", 20.5)]),
    ("zzzObsoleteOld", False, [("Id", LONG, 0), ("Name", TEXT, 50)], [(1, "old")]),
    ("Profiles", False, [("Id", LONG, 0), ("RunName", TEXT, 50)], [(1, "zzzObsoleteRow"), (2, "IPE200")]),
]
MSYS = ("MSysObjects", True, [("Id", LONG, 0), ("ParentId", LONG, 0), ("Name", TEXT, 255), ("Type", INT, 0),
                              ("Flags", LONG, 0), ("LvProp", OLE, 0)], None)


def rc4(key, data):
    s, j = list(range(256)), 0
    for i in range(256):
        j = (j + s[i] + key[i % len(key)]) % 256
        s[i], s[j] = s[j], s[i]
    out, x, y = bytearray(), 0, 0
    for b in data:
        x = (x + 1) % 256
        y = (y + s[x]) % 256
        s[x], s[y] = s[y], s[x]
        out.append(b ^ s[(s[x] + s[y]) % 256])
    return bytes(out)


def ucs2(s):
    return s.encode("utf-16-le")


def fixed(cols):  # fixed offset of each fixed column, in column order
    offs, pos = {}, 0
    for name, typ, _ in cols:
        if typ in SIZES:
            offs[name], pos = pos, pos + SIZES[typ]
    return offs, pos


def pack_row(cols, values):
    """Jet 4 row: count, fixed area, var data, eod, var offsets (last first), var count, null mask."""
    offs, flen = fixed(cols)
    fix, var, nulls = bytearray(flen), [], 0
    for i, ((name, typ, _), v) in enumerate(zip(cols, values)):
        if v is not None:
            nulls |= 1 << i
        if typ in SIZES:
            if v is not None:
                fix[offs[name]:offs[name] + SIZES[typ]] = struct.pack({LONG: "<i", INT: "<h", DOUBLE: "<d"}[typ], v)
        else:
            var.append(b"" if v is None else ucs2(v) if typ == TEXT else v)
    row = bytearray(struct.pack("<H", len(cols))) + fix
    if var:
        starts = []
        for v in var:
            starts.append(len(row))
            row += v
        row += struct.pack("<H", len(row))
        for p in reversed(starts):
            row += struct.pack("<H", p)
        row += struct.pack("<H", len(var))
    return bytes(row + nulls.to_bytes((len(cols) + 7) // 8, "little"))


def data_page(owner, rows):
    pg, end = bytearray(PG), PG
    pg[0:2] = b"\x01\x01"
    struct.pack_into("<IIH", pg, 4, owner, 0, len(rows))
    for i, r in enumerate(rows):
        end -= len(r)
        pg[end:end + len(r)] = r
        struct.pack_into("<H", pg, 14 + 2 * i, end)
    struct.pack_into("<H", pg, 2, end - 14 - 2 * len(rows))
    return pg


def tdef_page(system, cols, nrows, map_row):
    offs, _ = fixed(cols)
    nvar = sum(1 for c in cols if c[1] not in SIZES)
    body = bytearray(struct.pack("<IIIIB3xI8xBHHHIIII", 0, 0, nrows, 0, 0, 0, 0x53 if system else 0x4E,
                                 len(cols), nvar, len(cols), 0, 0, map_row, map_row))
    vi = 0
    for i, (name, typ, length) in enumerate(cols):
        if typ in SIZES:
            flags, voff, foff, size = 0x03, 0, offs[name], SIZES[typ]
        else:
            flags, voff, foff, size, vi = 0x02, vi, 0, length * 2, vi + 1
        body += struct.pack("<BIHHHHHBBIHH", typ, 0, i, voff, i, 0x409 if typ == TEXT else 0, 0, flags, 0, 0, foff, size)
    for name, _, _ in cols:
        body += struct.pack("<H", len(ucs2(name))) + ucs2(name)
    body += b"\xff\xff"
    struct.pack_into("<I", body, 0, len(body))
    pg = bytearray(PG)
    pg[0:8] = struct.pack("<BBHI", 2, 1, PG - 8 - len(body) - 8, 0)
    pg[8:8 + len(body)] = body
    return pg


def build():
    header = bytearray(PG)
    header[0:4] = b"\x00\x01\x00\x00"
    header[4:20] = b"Standard Jet DB\x00"
    header[0x14] = 1  # Jet 4
    plain = bytearray(128)
    struct.pack_into("<H", plain, 0x3C - 0x18, 1252)  # code page
    struct.pack_into("<H", plain, 0x6E - 0x18, 0x409)  # sort order
    header[0x18:0x98] = rc4(struct.pack("<I", 0x6B39DAC7), plain)

    tables = [MSYS] + TABLES  # table k: TDEF on page 2+2k, data on page 3+2k, usage map row k on page 1
    catalog = [(2 + 2 * k, 0, t[0], 1, -0x7FFFFFFE if t[1] else 0, None) for k, t in enumerate(tables)]
    maps = []
    pages = [header, None]
    for k, (name, system, cols, rows) in enumerate(tables):
        rows = catalog if rows is None else rows
        data_pg = 3 + 2 * k
        bitmap = bytearray(59)
        bitmap[data_pg // 8] |= 1 << (data_pg % 8)
        maps.append(b"\x00" + struct.pack("<I", 0) + bitmap)  # type 0 map starting at page 0
        pages += [tdef_page(system, cols, len(rows), (1 << 8) | k),
                  data_page(2 + 2 * k, [pack_row(cols, r) for r in rows])]
    pages[1] = data_page(0, maps)
    return b"".join(pages)


if __name__ == "__main__":
    with open(sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "sample.mdb"), "wb") as f:
        f.write(build())
