/*
 * The Size setting makes this opaque native type 32 bytes, beyond its single long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct accessedBy_getClicUIWrapper
{
    private long data;
}
