/*
 * Declares opaque value types that stand in for native C++ classes across several namespaces. Each
 * struct has no fields. Its StructLayout fixes only the total byte size, and NativeCppClass marks
 * it as a native C++ class, so managed code can hold, copy or point to an instance of that size
 * without seeing any member. The types neither call one another nor share state. The rule they
 * keep is their declared sizes, since anything that embeds or indexes them steps by those byte
 * counts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ATL
{
    /// <summary>
    /// A sequential layout with Size = 8 and no fields gives an 8-byte blob: sizeof reports 8, and
    /// an array of four of these spans 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IAtlAutoThreadModule
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IAtlMemMgr
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IAtlStringMgr
    {
    }

    /// <summary>
    /// Reserves 16 bytes, unlike the 8-byte interface structs above. Changing Size would shift
    /// every later offset in any struct that embeds this one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct IDocument
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IFilterChunkValue
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IFixedStringLog
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _ATL_CATMAP_ENTRY
    {
    }

    /// <summary>
    /// Declared at 72 bytes, the same as _ATL_OBJMAP_ENTRY30 and _ATL_WIN_MODULE70. The three are
    /// still distinct C# types and cannot be passed in place of each other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal struct _ATL_COM_MODULE70
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct _ATL_INTMAP_ENTRY
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    internal struct _ATL_MODULE70
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _ATL_OBJMAP_CACHE
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal struct _ATL_OBJMAP_ENTRY30
    {
    }

    /// <summary>
    /// Declared at 64 bytes, smaller than the 72-byte _ATL_OBJMAP_ENTRY30, so arrays of the two do
    /// not share a stride: three entries take 192 bytes here against 216 there.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    internal struct _ATL_OBJMAP_ENTRY110
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _ATL_REGMAP_ENTRY
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct _ATL_TERMFUNC_ELEM
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal struct _ATL_WIN_MODULE70
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct _AtlAptCreateObjData
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct _AtlCreateWndData
    {
    }
}

namespace ATL.v
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct CComModuleHelper
    {
    }
}

namespace ATL.w.__l2
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct keymap
    {
    }
}

namespace ATL._ATL_SAFE_ALLOCA_IMPL
{
    /// <summary>
    /// Reserves 8 bytes and also scopes the nested type below. Nesting in C# adds no field, so the
    /// nested struct contributes nothing to these 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct AllocaBuffer
    {

        /// <summary>
        /// UnsafeValueType marks this type as holding an unmanaged array that might overflow, which
        /// sets it apart from the plain opaque structs around it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [NativeCppClass]
        [UnsafeValueType]
        internal struct CAtlSafeAllocBufferNode
        {
        }
    }
}

namespace HelperImpl
{
    /// <summary>
    /// HelperBuffer and HelperCache both reserve 16 bytes yet remain separate types, so neither
    /// converts to the other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct HelperBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct HelperCache
    {
    }
}

namespace Mux
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct RuntimeCoPart
    {
    }
}

namespace UVUtils
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct OptUVIn
    {
    }

    /// <summary>
    /// Reserves 16 bytes against the 8 of OptUVIn above, and carries UnsafeValueType for a possibly
    /// overflowing unmanaged array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct UV
    {
    }
}

namespace DebugModes
{
    /// <summary>
    /// Reserves 24 bytes with no visible members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct DebugMode
    {
    }
}

namespace XYZUtils
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct OptXYZIn
    {
    }

    /// <summary>
    /// Reserves 24 bytes, three times OptXYZIn, and is flagged with UnsafeValueType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct XYZ
    {
    }
}

namespace CoreSupport
{
    /// <summary>
    /// Each type in this run reserves 8 bytes. Matching sizes do not make them interchangeable,
    /// because a ContextToken cannot be passed where a ContextLink is expected.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextToken
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextLink
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextTag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextSlot
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextSeal
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextHandle
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextRef
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextBinding
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextGrip
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextEntry
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextNode
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextSpan
    {
    }

    /// <summary>
    /// One of only two types in this namespace not sized at 8 bytes; BadUnexpectedAccess is the
    /// other, and both reserve 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct ContextRecord
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextStub
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextMark
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextLabel
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextPin
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextKey
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextPoint
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ContextCell
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct HashCombiner
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct BadUnexpectedAccess
    {
    }
}

namespace D2D1
{
    /// <summary>
    /// Reserves 16 bytes and is marked UnsafeValueType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ColorF
    {
    }

    /// <summary>
    /// Reserves 24 bytes, eight more than ColorF, and is likewise marked UnsafeValueType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct Matrix3x2F
    {
    }
}

namespace ATL
{
    /// <summary>
    /// Reopens the ATL namespace, so these names join those declared at the top of the file and
    /// must not collide with them. Each of the nine types in this block reserves 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleToken
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleRecord
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleCookie
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleSlot
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleEntry
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleBinding
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleLink
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleHandle
    {
    }

    /// <summary>
    /// Last of the 8-byte module types. Like the rest, it is only a sized placeholder with no
    /// readable members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ModuleRef
    {
    }
}
