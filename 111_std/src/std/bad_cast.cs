/*
 * Reserves 24 bytes for a native C++ bad_cast; one long covers the first eight.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct bad_cast
{
    private long _storage;
}
