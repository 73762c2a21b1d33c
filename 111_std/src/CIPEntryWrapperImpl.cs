/*
 * Reserves 64 bytes for a native C++ object; only the first eight bytes are named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct CIPEntryWrapperImpl
{
    private long _storage;
}
