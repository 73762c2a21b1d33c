/*
 * Opaque native C++ struct with a 128-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 128)]
internal struct DbgWarnInfo
{
}
