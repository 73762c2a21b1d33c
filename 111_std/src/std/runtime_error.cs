/*
 * Gives native runtime_error a 24-byte managed layout; only its first eight bytes are named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct runtime_error
{
    private long _storage;
}
