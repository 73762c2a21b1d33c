/*
 * Opaque native C++ struct with a 72-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct DocumentCreatingEventArgs
{
}
