/*
 * Opaque 24-byte layout of a native C++ bad_weak_ptr; Size pads past the single long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct bad_weak_ptr
{
    private long _storage;
}
