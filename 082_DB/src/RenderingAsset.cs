/*
 * Reserves an opaque 112-byte value; only its first 8 bytes are named.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct RenderingAsset
{
    private long data;
}
