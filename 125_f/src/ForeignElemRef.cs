/*
 * Opaque 8-byte sequential value type holding one private long.
 */
using System.Runtime.InteropServices;

[System.Runtime.CompilerServices.NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size=8)]
struct ForeignElemRef
{
    /// <summary>
    /// Sole field, exactly filling the declared Size of 8.
    /// </summary>
    private long axu;
}
