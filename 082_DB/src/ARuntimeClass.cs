/*
 * Reserves an opaque 104-byte value; only its first 8 bytes are named.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 104)]
internal struct ARuntimeClass
{
    private long data;
}
