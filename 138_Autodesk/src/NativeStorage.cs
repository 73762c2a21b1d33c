/*
 * Models a 32-byte native value. CopyAssign does nothing for a null target and otherwise passes
 * both pointers to Module1.wsv.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeStorage
{
    private long m_value;

    public static unsafe void CopyAssign(NativeStorage* target, NativeStorage* source)
    {
        if (target != null)
        {
            Module1.wsv(target, source);
        }
    }
}
