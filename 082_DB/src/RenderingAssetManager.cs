/*
 * Declares an opaque 8-byte value whose single private field is never exposed.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct RenderingAssetManager
{
    private long data;
}
