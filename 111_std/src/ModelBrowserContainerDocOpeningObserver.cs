/*
 * Opaque native C++ struct with a 16-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct ModelBrowserContainerDocOpeningObserver
{
}
