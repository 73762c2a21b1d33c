/*
 * Mirrors a native C++ class as 256 opaque bytes; the single long field names only the first
 * eight, and Size pads the rest.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace
#nullable enable
UIFrameworkInterop
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 256)]
    internal struct FilterTreeControlInterop
    {
        private long _storage;
    }
}
