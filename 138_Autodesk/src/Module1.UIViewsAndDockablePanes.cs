/*
 * Thin unsafe helpers that treat native objects as 8-byte pointer slots: they read, write, compare
 * and advance these slots, allocate char and byte buffers, tear down native view and pane-data
 * objects, and convert native view and dockable pane state pointers to managed objects and back.
 * View conversion runs from native slot to proxy (through mwa) and then to the public object
 * (through a creator found in PublicAPIRuntimeMap). A null slot or a null proxy yields null at
 * each stage. Array iterators advance by a fixed stride: 8 bytes for view pointers and 20 bytes
 * for restored pane records. Provider data crosses the native boundary as a GCHandle whose IntPtr
 * sits in the slot, so allocation must come before get or set, and free must come last.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Has no body; the buffer and size are ignored and nothing is written.
    /// </summary>
    internal static unsafe void ResetRawBuffer(void* buffer, ulong size)
    {
    }

    /// <summary>
    /// Reinterprets the exception as ApplicationException* and hands it to pxt; nothing else is
    /// released here.
    /// </summary>
    internal static unsafe void DisposeInternalException(InternalException* self)
    {
        pxt((ApplicationException*)self);
    }

    /// <summary>
    /// Returns self unchanged and ignores the second allocator, so copying from another allocator
    /// carries no state.
    /// </summary>
    internal static unsafe AddressHolder* ReturnFirstAllocatorArg(AddressHolder* self, AddressHolder* _Al)
    {
        return self;
    }

    internal static unsafe PointerAssignable* ReturnFirstAllocatorArgTyped(PointerAssignable* self, PointerAssignable* _Al)
    {
        return self;
    }

    internal static unsafe AddressHolder* ReturnAllocatorArg(AddressHolder* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Has no body; the iterator and the extra pointer are left untouched.
    /// </summary>
    internal static unsafe void ReleaseIteratorBase(std._Iterator_base0* self, void* unused)
    {
    }

    internal static unsafe PointerAssignable* ReturnTypedAllocatorArg(PointerAssignable* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PointerAssignable* ReturnTypedAllocatorArgAlt(PointerAssignable* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.bbo* ReturnNodePointer(std.bbo* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Has no body; neither container is modified.
    /// </summary>
    internal static unsafe void ReleaseContainerBase(std._Container_base0* self, std._Container_base0* other)
    {
    }

    /// <summary>
    /// Has no body, so nothing is exchanged between self and _Right.
    /// </summary>
    internal static unsafe void SwapContainerProxy(NativeStorage* self, NativeStorage* _Right)
    {
    }

    internal static unsafe char** ReturnCharPointerRef(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies only the 8-byte pointer value, not the characters it points to, so afterwards both
    /// slots refer to the same buffer.
    /// </summary>
    internal static unsafe void CopyCharPointer(char** _Obj, char** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    /// <summary>
    /// Reports 2^63−1 as the largest char count, the same bound AllocateCharBuffer checks. Doubling
    /// that count gives 2^64−2, which still fits in a ulong.
    /// </summary>
    internal static unsafe ulong GetMaxAllocationSize(PointerAssignable* allocator)
    {
        return 9223372036854775807UL;
    }

    internal static unsafe PointerAssignable* CastToTypedAllocator(std.ber* self)
    {
        return (PointerAssignable*)self;
    }

    internal static unsafe PointerAssignable* CastProxyToTypedAllocator(NativeStorage* self)
    {
        return (PointerAssignable*)self;
    }

    /// <summary>
    /// Reports one less than GetMaxAllocationSize, 2^63−2, for the proxy form.
    /// </summary>
    internal static unsafe ulong GetMaxProxySize(NativeStorage* self)
    {
        return 9223372036854775806UL;
    }

    /// <summary>
    /// Converts a char count to bytes at two bytes per char, so 5 chars become 10 bytes. Counts
    /// above 2^63−1 go to lga() first, because 2 × 2^63 would wrap to zero in a ulong.
    /// </summary>
    internal static ulong DoubleCharCount(ulong _Count)
    {
        if (_Count > 9223372036854775807UL)
        {
            lga();
        }
        return 2UL * _Count;
    }

    internal static unsafe char* AllocateCharBuffer(PointerAssignable* self, ulong _Count)
    {
        ulong byteCount;
        void* buffer;

        if (_Count > 9223372036854775807UL)
        {
            lga();
        }
        byteCount = 2UL * _Count;
        // An empty request returns null instead of a zero-length block, so callers must accept a
        // null buffer when the count is zero.
        if (byteCount == 0UL)
        {
            buffer = null;
        }
        else
        {
            // 0x1000 is the 4096-byte threshold; a request of exactly 4096 bytes already takes the
            // lgb path.
            if (byteCount >= checked(0x1000L))
            {
                buffer = lgb(byteCount);
            }
            else
            {
                buffer = @new(byteCount);
            }
        }
        return (char*)buffer;
    }

    /// <summary>
    /// Reads the count through the pointer as a signed long and reinterprets it as unsigned. A
    /// stored −1 becomes 2^64−1, which exceeds the bound and reaches lga().
    /// </summary>
    internal static unsafe char* AllocateCharBufferFromRef(PointerAssignable* _Al, ulong* _Count)
    {
        return AllocateCharBuffer(_Al, (ulong)(*(long*)_Count));
    }

    /// <summary>
    /// Raises *_Capacity by one, allocates that many chars, then lowers it again, so the caller
    /// sees its value unchanged. For example, a capacity of 15 allocates 16 chars, or 32 bytes.
    /// </summary>
    internal static unsafe char* AllocateCharBufferIncremented(PointerAssignable* _Al, ulong* _Capacity)
    {
        ulong count;
        char* buffer;

        *(long*)_Capacity = *(long*)_Capacity + 1L;

        count = (ulong)(*(long*)_Capacity);
        buffer = AllocateCharBuffer(_Al, count);

        *(long*)_Capacity = *(long*)_Capacity + -1L;

        return buffer;
    }

    internal static unsafe char* ReturnCharPointer(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe char** ReturnCharPointerRefAlt(char** _Val)
    {
        return _Val;
    }

    internal static unsafe char** ReturnCharPointerRefAlt2(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyCharPointerAlt(char** _Obj, char** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    /// <summary>
    /// Reinterprets the holder as VoidHolder*, passes it to mtr, and returns the result viewed as
    /// an sbyte pointer.
    /// </summary>
    internal static unsafe sbyte* CastToSByteInternal(HolderValue* self)
    {
        return (sbyte*)mtr((VoidHolder*)self);
    }

    /// <summary>
    /// The byte allocator reports the full 2^64−1, since one element is one byte and no
    /// multiplication can overflow.
    /// </summary>
    internal static unsafe ulong GetMaxSizeUnsigned(AddressHolder* allocator)
    {
        return 18446744073709551615UL;
    }

    internal static unsafe AddressHolder* CastToAllocatorBase(std.yf* self)
    {
        return (AddressHolder*)self;
    }

    internal static unsafe AddressHolder* CastToAllocatorBaseAlt(HolderValue* self)
    {
        return (AddressHolder*)self;
    }

    /// <summary>
    /// Returns the pointer whose pointee is larger, comparing with a strict less-than, so a tie
    /// returns _Left. For example, *_Left = 7 and *_Right = 7 gives _Left; 3 against 9 gives
    /// _Right.
    /// </summary>
    internal static unsafe ulong* MaxUlongPointer(ulong* _Left, ulong* _Right)
    {
        ulong* result;

        if (_Left[0UL] < _Right[0UL])
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    /// <summary>
    /// Picks _Right only when its value is strictly smaller, so ties also return _Left, matching
    /// MaxUlongPointer.
    /// </summary>
    internal static unsafe ulong* MinUlongPointer(ulong* _Left, ulong* _Right)
    {
        return (_Right[0UL] < _Left[0UL]) ? _Right : _Left;
    }

    internal static unsafe ulong GetMaxSizeFromProxy(HolderValue* self)
    {
        return 9223372036854775807UL;
    }

    internal static ulong IdentityCount(ulong _Count)
    {
        return _Count;
    }

    internal static unsafe sbyte* AllocateSByteBuffer(AddressHolder* self, ulong _Count)
    {
        void* buffer;

        if (_Count == 0UL)
        {
            buffer = null;
        }
        else
        {
            if (_Count >= checked(0x1000L))
            {
                buffer = lgb(_Count);
            }
            else
            {
                buffer = @new(_Count);
            }
        }
        return (sbyte*)buffer;
    }

    /// <summary>
    /// The count is read as a signed long and reinterpreted as unsigned before allocation.
    /// </summary>
    internal static unsafe sbyte* AllocateSByteBufferFromRef(AddressHolder* _Al, ulong* _Count)
    {
        return AllocateSByteBuffer(_Al, (ulong)(*(long*)_Count));
    }

    /// <summary>
    /// Temporarily adds one to *_Capacity so that capacity + 1 bytes are allocated, then restores
    /// it. For example, a capacity of 31 allocates 32 bytes.
    /// </summary>
    internal static unsafe sbyte* AllocateSByteBufferIncremented(AddressHolder* _Al, ulong* _Capacity)
    {
        ulong count;
        sbyte* buffer;

        *(long*)_Capacity = *(long*)_Capacity + 1L;

        count = (ulong)(*(long*)_Capacity);
        buffer = AllocateSByteBuffer(_Al, count);

        *(long*)_Capacity = *(long*)_Capacity + -1L;

        return buffer;
    }

    internal static unsafe sbyte** ReturnSBytePointerRef(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte** ReturnSBytePointerRefAlt(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies only the pointer value; afterwards both slots refer to the same bytes.
    /// </summary>
    internal static unsafe void CopySBytePointer(sbyte** _Obj, sbyte** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe sbyte* ReturnSBytePointer(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe PointerAssignable* CastToTypedAllocatorAlt(std.ber* self)
    {
        return (PointerAssignable*)self;
    }

    internal static unsafe PointerAssignable* CastProxyToTypedAllocatorAlt(NativeStorage* self)
    {
        return (PointerAssignable*)self;
    }

    /// <summary>
    /// The release helpers from here through ReleaseNodeAlt have no body and leave their arguments
    /// untouched.
    /// </summary>
    internal static unsafe void ReleaseCharPointerRef(char** _Obj)
    {
    }

    internal static unsafe void ReleaseNodeBxty(std.bbo._Bxty* self)
    {
    }

    internal static unsafe void ReleaseNodeBxtyAlt(std.bbo._Bxty* self)
    {
    }

    internal static unsafe void ReleaseNode(std.bbo* self)
    {
    }

    internal static unsafe void ReleaseTypedAllocator(std.ber* self)
    {
    }

    internal static unsafe void ReleaseContainerWithFakeAllocator(std._Container_base0* self, std._Fake_allocator* allocator)
    {
    }

    internal static unsafe void ReleaseNodeAlt(std.bbo* self)
    {
    }

    /// <summary>
    /// Copies a single 16-bit char unit from _Right to _Left.
    /// </summary>
    internal static unsafe void CopyCharValue(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    internal static unsafe AString* ReturnAString(AString* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement delete does nothing, matching PlacementNew, which never obtains memory.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, bv.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Returns _Where unchanged and ignores size and tag; the caller must already own at least size
    /// bytes at that address.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bv.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void ReleaseVectorBxty(VoidHolder._Bxty* self)
    {
    }

    internal static unsafe void ReleaseVector(VoidHolder* self)
    {
    }

    internal static unsafe void ReleaseAllocatorBase(std.yf* self)
    {
    }

    internal static unsafe AddressHolder* CastToAllocatorBaseTwo(std.yf* self)
    {
        return (AddressHolder*)self;
    }

    internal static unsafe AddressHolder* CastToAllocatorBaseThree(HolderValue* self)
    {
        return (AddressHolder*)self;
    }

    internal static unsafe void ReleaseSBytePointerRef(sbyte** _Obj)
    {
    }

    internal static unsafe void ReleaseVectorBxtyAlt(VoidHolder._Bxty* self)
    {
    }

    internal static unsafe void CopySByteValue(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Zeroes only the first 8 bytes, the pointer slot later read by CopyBgzFromBgy and
    /// CopyBgzFromBgyWithQao. Returns self so the call can be chained.
    /// </summary>
    internal static unsafe bgy* ZeroInitializeBgy(bgy* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Always calls qez on the view; the 24 bytes are freed only when bit 0 of flags is set. With
    /// flags 0 the memory stays with the caller; with flags 1 it is deleted. Returns self in both
    /// cases.
    /// </summary>
    internal static unsafe void* DestroyUIView(UIView* self, uint flags)
    {
        qez(self);
        if (unchecked((uint)(flags & 1L)) != 0U)
        {
            delete((void*)self, 24UL);
        }
        return (void*)self;
    }

    internal static unsafe bha* ZeroInitializeBha(bha* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe bhb* ZeroInitializeBhb(bhb* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Stores bChange in the helper's first byte. When bChange is true, it passes the negation of
    /// qfw() to qey, so qfw() returning true leads to qey(false).
    /// </summary>
    internal static unsafe placeAirTerminalOnDuctOptionHelper* SetAirTerminalOptionChanged(placeAirTerminalOnDuctOptionHelper* self, 
	    [MarshalAs(UnmanagedType.U1)] bool bChange)
    {
        *(bool*)self = bChange;
        if (bChange)
        {
            byte allow = (byte)(!qfw() ? 1 : 0);
            qey(allow != 0);
        }
        return self;
    }

    /// <summary>
    /// Repeats the negated qfw()-to-qey step only when the stored flag byte is non-zero, so a
    /// helper set with false does nothing here.
    /// </summary>
    internal static unsafe void ApplyAirTerminalOption(placeAirTerminalOnDuctOptionHelper* self)
    {
        if (*(byte*)self != 0)
        {
            byte allow = (byte)(!qfw() ? 1 : 0);
            qey(allow != 0);
        }
    }

    /// <summary>
    /// True when the 8-byte slot holds zero; the second argument is ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNativeObjectNull(abv* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    /// <summary>
    /// Converts in two steps, native slot to proxy and then proxy to public view. A zero slot
    /// leaves the proxy null, which in turn makes managedObj null.
    /// </summary>
    internal static unsafe void ConvertNativeToUIView(abv* nativeObj, ref Autodesk.Revit.UI.UIView managedObj)
    {
        Autodesk.Revit.Proxy.UI.UIViewProxy proxy = null;

        ConvertNativeToUIViewProxy(nativeObj, ref proxy);
        ConvertProxyToPublicUIView(proxy, ref managedObj);
    }

    /// <summary>
    /// Iterators are equal only when their stored addresses match, so two iterators compared must
    /// come from the same array.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualBhcIterator(std70.bhc* self, std70.bhc* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    /// <summary>
    /// Returns the stored element address as a CommandWithSGO pointer without reading it.
    /// </summary>
    internal static unsafe CommandWithSGO* GetBhcPointer(std70.bhc* self)
    {
        return (CommandWithSGO*)(*(long*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualBgzIterator(std70.bgz* self, std70.bgz* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    /// <summary>
    /// Moves forward by 8 bytes, one CView pointer per element. An iterator at address A steps to
    /// A+8, and after three calls it is at A+24.
    /// </summary>
    internal static unsafe std70.bgz* AdvanceBgzIterator(std70.bgz* self)
    {
        *(long*)self = *(long*)self + 8L;
        return self;
    }

    /// <summary>
    /// Returns the element address itself, a CView**, not the CView it refers to.
    /// </summary>
    internal static unsafe CView** GetCViewPointerArray(std70.bgz* self)
    {
        return (CView**)(*(long*)self);
    }

    internal static unsafe ShowButtonHandlerBase* GetShowButtonHandler(bgx* self)
    {
        return (ShowButtonHandlerBase*)(*(long*)self);
    }

    /// <summary>
    /// Overwrites the stored handler pointer; any earlier handler is neither released nor returned.
    /// </summary>
    internal static unsafe bgx* SetShowButtonHandler(bgx* self, ShowButtonHandlerBase* p)
    {
        *(long*)self = (long)p;
        return self;
    }

    /// <summary>
    /// Builds the iterator from the value qao returns for self's stored pointer. CopyBhcFromBhb
    /// instead copies the stored pointer directly.
    /// </summary>
    internal static unsafe std70.bhc* CopyBhcFromBhbWithQao(bhb* self, std70.bhc* result)
    {
        *(long*)result = (long)qao(*(long*)self);
        return result;
    }

    internal static unsafe std70.bhc* CopyBhcFromBhb(bhb* self, std70.bhc* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Returns the view and zeroes the slot, so the caller takes over the view. A later
    /// DestroyOwnedUIView on this slot then finds null and frees nothing.
    /// </summary>
    internal static unsafe UIView* ReleaseUIViewOwnership(abv* self)
    {
        UIView* view;
        view = (UIView*)(*(long*)self);
        *(long*)self = 0L;
        return view;
    }

    internal static unsafe UIView* GetUIViewPointer(abv* self)
    {
        return (UIView*)(*(long*)self);
    }

    /// <summary>
    /// For a non-null view, calls qez and frees 24 bytes. The slot is cleared in every case, so a
    /// second call sees null and does nothing more.
    /// </summary>
    internal static unsafe void DestroyOwnedUIView(abv* self)
    {
        UIView* view;

        view = (*(UIView**)self);
        if (view != null)
        {
            qez(view);

            delete((void*)view, 24UL);
        }
        *(long*)self = 0L;
    }

    /// <summary>
    /// Replaces the stored pointer without calling qez on, or freeing, any view already held in the
    /// slot.
    /// </summary>
    internal static unsafe abv* SetUIViewPointer(abv* self, UIView* p)
    {
        *(long*)self = (long)p;
        return self;
    }

    internal static unsafe std70.bgz* CopyBgzFromBgyWithQao(bgy* self, std70.bgz* result)
    {
        *(long*)result = (long)qao(*(long*)self);
        return result;
    }

    internal static unsafe std70.bgz* CopyBgzFromBgy(bgy* self, std70.bgz* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Reports whether the slot holds a non-zero SIMPrep address; the pointee is not examined.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSIMPrepPointer(bha* self)
    {
        int hasPointer;

        if (0L != *(long*)self)
        {
            hasPointer = 1;
        }
        else
        {
            hasPointer = 0;
        }
        return hasPointer != 0;
    }

    internal static unsafe SIMPrep* GetSIMPrepPointer(bha* self)
    {
        return (SIMPrep*)(*(long*)self);
    }

    /// <summary>
    /// Same non-zero slot test, for an aop slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAopPointer(std.aop* self)
    {
        int hasPointer;

        if (*(long*)self == 0L)
        {
            hasPointer = 0;
        }
        else
        {
            hasPointer = 1;
        }
        return hasPointer != 0;
    }

    /// <summary>
    /// Works like ConvertNativeToUIView, but the intermediate proxy goes into proxyObj so the
    /// caller keeps it. A zero slot makes both outputs null.
    /// </summary>
    internal static unsafe void ConvertNativeToUIViewWithProxy(abv* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy proxyObj, ref Autodesk.Revit.UI.UIView managedObj)
    {
        if (*(long*)nativeObj == 0L)
        {
            proxyObj = null;
        }
        else
        {
            mwa(nativeObj, ref proxyObj);
        }
        ConvertProxyToPublicUIView(proxyObj, ref managedObj);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualBhcIterator(std70.bhc* self, std70.bhc* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Copies the other iterator's address; no element is copied.
    /// </summary>
    [SpecialName]
    internal static unsafe std70.bhc* AssignBhcIterator(std70.bhc* self, std70.bhc* _Iter)
    {
        *(long*)self = *(long*)_Iter;
        return self;
    }

    /// <summary>
    /// Points the iterator at _Ptr directly; the pointer is not checked.
    /// </summary>
    internal static unsafe std70.bhc* AssignBhcFromCommand(std70.bhc* self, CommandWithSGO* _Ptr)
    {
        *(long*)self = (long)_Ptr;
        return self;
    }

    /// <summary>
    /// Has no body; the count and buffer are ignored.
    /// </summary>
    internal static unsafe void ReleaseRawArray(ulong count, void* buffer)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualBgzIterator(std70.bgz* self, std70.bgz* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Points the iterator at the given CView* array element.
    /// </summary>
    internal static unsafe std70.bgz* AssignBgzFromCViewArray(std70.bgz* self, CView** _Ptr)
    {
        *(long*)self = (long)_Ptr;
        return self;
    }

    internal static unsafe void ReleaseRawArrayAlt(ulong count, void* buffer)
    {
    }

    internal static unsafe Editor* GetEditorPointer(std.arm* self)
    {
        return (Editor*)(*(long*)self);
    }

    /// <summary>
    /// Moves count 8-byte elements with memmove, so overlapping source and destination ranges are
    /// allowed. For example, count 3 moves 24 bytes. The bool argument is not read.
    /// </summary>
    internal static unsafe void MoveMemoryBlock(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, 8UL * count);
    }

    /// <summary>
    /// A zero slot sets the proxy to null without calling mwa; otherwise mwa fills managedObj.
    /// </summary>
    internal static unsafe void ConvertNativeToUIViewProxy(abv* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy managedObj)
    {
        if (*(long*)nativeObj == 0L)
        {
            managedObj = null;
        }
        else
        {
            mwa(nativeObj, ref managedObj);
        }
    }

    /// <summary>
    /// Forwards directly to ConvertProxyToPublicUIView.
    /// </summary>
    internal static void ConvertProxyToUIView(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj)
    {
        ConvertProxyToPublicUIView(pProxyObj, ref pPublicObj);
    }

    internal static unsafe CommandWithSGO* GetCommandFromIterator(std70.bhc* self)
    {
        return (CommandWithSGO*)(*(long*)self);
    }

    /// <summary>
    /// Behaves the same as ConvertNativeToUIViewProxy; the owner tag only selects this overload.
    /// </summary>
    internal static unsafe void ConvertNativeToOwnedUIViewProxy(abv* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy managedObj, _api_proxytype_tag_owner tag)
    {
        if (*(long*)nativeObj == 0L)
        {
            managedObj = null;
        }
        else
        {
            mwa(nativeObj, ref managedObj);
        }
    }

    /// <summary>
    /// The tag only selects this overload; the work is done by ConvertProxyToPublicUIView.
    /// </summary>
    internal static void ConvertProxyToUIViewTagged(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj, _api_publictype_tag_commontype tag)
    {
        ConvertProxyToPublicUIView(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Unlike the other native-to-proxy overloads, this one calls mwa without first testing the
    /// slot for zero.
    /// </summary>
    internal static unsafe void ConvertNativeToRefUIViewProxy(abv* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy managedObj, _api_proxytype_tag_refclass tag)
    {
        mwa(nativeObj, ref managedObj);
    }

    /// <summary>
    /// A null proxy sets pPublicObj to null. Otherwise, the proxy's creator is looked up and its
    /// result cast to UIView with as. If no creator is found, pPublicObj keeps its previous value;
    /// if the creator returns an object of another type, the as cast sets it to null.
    /// </summary>
    internal static void ConvertProxyToPublicUIView(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj)
    {
        if ((object)pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator;

            creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if ((object)creator != null)
            {
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.UI.UIView;
            }
        }
    }

    /// <summary>
    /// Passes count × 8 to myi as both the destination and the source size; count 4 gives 32 and
    /// 32.
    /// </summary>
    internal static unsafe void MoveMemoryBlockByteCount(void* toObj, void* fromObj, ulong count)
    {
        ulong byteCount, sourceByteCount;

        byteCount = 8UL * count;
        sourceByteCount = byteCount;
        myi(toObj, byteCount, fromObj, sourceByteCount);
    }

    internal static unsafe void delete(void* pointer, void* place, ay.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ay.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Returns qgz's result unchanged.
    /// </summary>
    internal static unsafe DockablePaneManager* manageDockablePanes()
    {
        return qgz();
    }

    /// <summary>
    /// Allocates 0x1F0 (496) bytes and runs myp on them. If myp throws, constructionFailed is still
    /// true in the finally block, so the memory is handed to ___CxxCallUnwindDelDtor with
    /// FreeMemory before the exception continues. A null allocation returns null without calling
    /// myp.
    /// </summary>
    internal static unsafe CObject* CreateApiDockableFrame()
    {
        void* memory;
        APIDockableFrame* frame;
        bool constructionFailed = true;

        APIDockableFrame* result;

        memory = (void*)@new(0x1F0uL);
        frame = (APIDockableFrame*)memory;
        try
        {
            if (memory != null)
            {
                result = myp(frame);
                // Clearing the flag only after myp returns keeps the finally block from freeing a
                // frame that was built successfully.
                constructionFailed = false;
            }
            else
            {
                result = null;
                constructionFailed = false;
            }
        }
        finally
        {
            if (constructionFailed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeMemory), (void*)frame);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetDockableFrameRuntimeClass()
    {
        return qgy();
    }

    /// <summary>
    /// Ignores self and returns myo's result.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetDockableFrameMessageMap(APIDockableFrame* self)
    {
        return myo();
    }

    /// <summary>
    /// Returns the fixed value 65536 for every wParam and lParam; self is not read.
    /// </summary>
    internal static unsafe long GetDockableFrameStyle(APIDockableFrame* self, ulong wParam, long lParam)
    {
        return 65536L;
    }

    /// <summary>
    /// The data-exchange, dump, release and serialize overrides from here through SerializeObject
    /// have no body and leave their arguments untouched.
    /// </summary>
    internal static unsafe void DoDockableFrameDataExchange(CWnd* self, CDataExchange* pDX)
    {
    }

    internal static unsafe void DumpObject(CObject* self, CDumpContext* dc)
    {
    }

    internal static unsafe void ReleaseObject(CObject* self)
    {
    }

    internal static unsafe void SerializeObject(CObject* self, CArchive* ar)
    {
    }

    internal static unsafe void delete(void* pointer, void* place, q.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, q.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// A non-null proxy writes its native DockablePaneState pointer into *nativeObj. For a null
    /// proxy, zero is written only when convParam allows null values; any other option throws
    /// ArgumentNullExceptionProxy carrying convParam.ArgName and convParam's text. With both the
    /// proxy and convParam null, nothing is written and *nativeObj keeps its old value.
    /// </summary>
    internal static unsafe void ConvertDockablePaneStateToNative(Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionId;
        string functionName;

        if ((object)managedObj == null)
        {
            if ((object)convParam != null)
            {
                if (convParam.Option == ManagedProxyToNativeOption.NullIsValidValue)
                {
                    *(long*)nativeObj = 0L;
                }
                else
                {
                    functionName = "APIDockablePaneStateProxyTypeConverter::ManagedToNative";
                    functionId = new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Revit\\DesktopMFCAPI\\inc\\APIDockablePaneStateProxyTypeConverter.h", 69, functionName);
                    throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(functionId, convParam.ArgName, convParam.ToString());
                }
            }
        }
        else
        {
            *(long*)nativeObj = (long)managedObj.getNativeObjectAsDockablePaneState();
        }
    }

    /// <summary>
    /// Reinterprets the node as StringHandle2* and clears it through ClearBlaTree.
    /// </summary>
    internal static unsafe void ReleaseBktNode(std.bkt* self)
    {
            ClearBlaTree((StringHandle2*)self);
    }

    /// <summary>
    /// Ignores self and returns myl's result; the Alt variant below returns nhf's instead.
    /// </summary>
    internal static unsafe CRuntimeClass* GetDockableFrameManagerRuntimeClass(APIDockableFrameManager* self)
    {
        return myl();
    }

    internal static unsafe CRuntimeClass* GetDockableFrameManagerRuntimeClassAlt(APIDockableFrameManager* self)
    {
        return nhf();
    }

    /// <summary>
    /// Compares the GUID at the start of restoredPane with the GUID qha returns for the id stored
    /// in self. Returns true only when IsEqualGUID reports a match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRestoredPaneInfoEqual(bz.__l18.bjz* self, RestoredPaneInfo* restoredPane)
    {
        _GUID* paneGuid;
        int isEqual;

        paneGuid = qha(*(long*)self);
        if (unchecked((int)IsEqualGUID((_GUID*)restoredPane, paneGuid)) == 0)
        {
            isEqual = 0;
        }
        else
        {
            isEqual = 1;
        }
        return isEqual != 0;
    }

    /// <summary>
    /// The assign helpers from here down store the given pointer as the slot's only content and
    /// return self for chaining.
    /// </summary>
    internal static unsafe bz.__l18.bjz* AssignPaneIdToBjz(bz.__l18.bjz* self, DockablePaneId* paneId)
    {
        *(long*)self = (long)paneId;
        return self;
    }

    internal static unsafe DockablePaneIdHandle* AssignPaneIdToBkx(DockablePaneIdHandle* self, DockablePaneId* paneId)
    {
        *(long*)self = (long)paneId;
        return self;
    }

    internal static unsafe DockablePaneInteropHandle* AssignBkyToBkz(DockablePaneInteropHandle* self, DockablePaneDataHandle* dataHandle)
    {
        *(long*)self = (long)dataHandle;
        return self;
    }

    /// <summary>
    /// Passes the public state to nca together with a fresh null proxy. The proxy is local, so
    /// whatever nca places in it is dropped after the call.
    /// </summary>
    internal static unsafe void ConvertDockablePaneStateManaged(Autodesk.Revit.UI.DockablePaneState managedObj, DockablePaneState** nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy)
    {
        Autodesk.Revit.Proxy.UI.DockablePaneStateProxy proxy = null;

        nca(managedObj, ref proxy, nativeObj, nullNotAllowedParamName, functionIdProxy);
    }

    internal static unsafe DockablePaneId* CastToDockablePaneId(NativeCharPointer* _Pr)
    {
        return (DockablePaneId*)_Pr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualBkvIterator(std70.bkv* self, std70.bkv* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    /// <summary>
    /// Steps by 20 bytes, the same stride GetRestoredPaneInfoAt uses for RestoredPaneInfo records;
    /// an iterator at A moves to A+20.
    /// </summary>
    internal static unsafe std70.bkv* AdvanceBkvIterator(std70.bkv* self)
    {
        *(long*)self = *(long*)self + 20L;
        return self;
    }

    internal static unsafe RestoredPaneInfo* GetRestoredPaneInfoPointer(std70.bkv* self)
    {
        return (RestoredPaneInfo*)(*(long*)self);
    }

    /// <summary>
    /// Runs ncf on self viewed as a bld and returns self.
    /// </summary>
    internal static unsafe std.bkw* ResetBkwTree(std.bkw* self)
    {
        ncf((std.bld*)self);
        return self;
    }

    /// <summary>
    /// Returns the held node address plus 32 bytes; a node at 0x1000 yields 0x1020. The iterator
    /// must hold a real node, because the offset is applied to whatever value is stored.
    /// </summary>
    internal static unsafe NativeCharPointer* GetBkwHeadNode(std.bkw* self)
    {
        return (NativeCharPointer*)(*(long*)self + 32L);
    }

    /// <summary>
    /// Passes the same address to ncc under both of its pointer views.
    /// </summary>
    internal static unsafe void ClearBlaTree(StringHandle2* self)
    {
            ncc((StringIteratorHandle*)self, (VectorHandle*)self);
    }

    internal static unsafe APIDockablePaneData* GetPaneDataPointer(DockablePaneDataHandle* self)
    {
        APIDockablePaneData* paneData;

        paneData = (APIDockablePaneData*)(*(long*) self);
        return paneData;
    }

    internal static unsafe APIDockablePaneData* GetPaneDataPointerAlt(DockablePaneDataHandle* self)
    {
        APIDockablePaneData* paneData;

        paneData = (APIDockablePaneData*)(*(long*) self);
        return paneData;
    }

    /// <summary>
    /// For a non-zero slot, calls mzh and then frees 24 bytes. The slot is left holding the old
    /// address.
    /// </summary>
    internal static unsafe void DestroyPaneData(DockablePaneDataHandle* self)
    {
        APIDockablePaneData* paneData;
        ulong address;

        address = (ulong)(*(long*)self);
        if (address != 0uL)
        {
            paneData = (APIDockablePaneData*)address;
            mzh(paneData);

            delete((void*)paneData, 24UL);
        }
    }

    /// <summary>
    /// Builds the iterator from qao's result for the stored base pointer, while CopyBkvFromBku
    /// copies the base pointer as is.
    /// </summary>
    internal static unsafe std70.bkv* CopyBkvFromBkuWithQao(bku* self, std70.bkv* result)
    {
        *(long*)result = (long)qao(*(long*)self);
        return result;
    }

    internal static unsafe std70.bkv* CopyBkvFromBku(bku* self, std70.bkv* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the IntPtr stored by AllocateProviderDataHandle and casts its
    /// Target. After FreeProviderDataHandle has zeroed the slot, converting IntPtr.Zero to a
    /// GCHandle throws InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Autodesk.Revit.UI.DockablePaneProviderData GetProviderDataFromHandle(DockablePaneProviderHandle* self)
    {
        IntPtr pointer;
        GCHandle handle;

        pointer = new IntPtr(*(long*)self);
        handle = (GCHandle)pointer;
        return (Autodesk.Revit.UI.DockablePaneProviderData)handle.Target;
    }

    /// <summary>
    /// Replaces the object that the existing handle keeps alive. No new handle is allocated, so the
    /// slot must already hold one from AllocateProviderDataHandle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe DockablePaneProviderHandle* SetProviderDataHandle(DockablePaneProviderHandle* self, Autodesk.Revit.UI.DockablePaneProviderData t)
    {
        IntPtr pointer;
        GCHandle handle;

        pointer = new IntPtr(*(long*)self);
        handle = (GCHandle)pointer;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Frees the GCHandle so the provider data is no longer kept alive, then zeroes the slot so the
    /// freed handle value cannot be read again through it.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeProviderDataHandle(DockablePaneProviderHandle* self)
    {
        IntPtr pointer;
        GCHandle handle;

        pointer = new IntPtr(*(long*)self);
        handle = (GCHandle)pointer;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Allocates a normal, unpinned GCHandle for t and stores its IntPtr in the slot. Any handle
    /// already stored there is overwritten, not freed.
    /// </summary>
    internal static unsafe DockablePaneProviderHandle* AllocateProviderDataHandle(DockablePaneProviderHandle* self, Autodesk.Revit.UI.DockablePaneProviderData t)
    {
        *(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return self;
    }

    /// <summary>
    /// Stores only the node pointer; the list argument is ignored.
    /// </summary>
    internal static unsafe std.ble* AssignBlfToBle(std.ble* self, NativePointerSlot* node, StringIteratorHandle* list)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe std.bkw* AssignBlfToBkw(std.bkw* self, NativePointerSlot* node, StringIteratorHandle* list)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe std.blh* AssignBlfToBlh(std.blh* self, NativePointerSlot* node, StringIteratorHandle* list)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe DockablePaneId* ReturnPaneIdPointer(DockablePaneId* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DockablePaneIdHandle* AssignPaneIdToBkxAlt(DockablePaneIdHandle* self, DockablePaneId* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    /// <summary>
    /// Returns the managed-object pointer unchanged, with no GCHandle involved.
    /// </summary>
    internal static unsafe Autodesk.Revit.UI.DockablePaneProviderData* ReturnProviderDataPointer(Autodesk.Revit.UI.DockablePaneProviderData* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DockablePaneDataHandle* AssignPaneDataToBky(DockablePaneDataHandle* self, APIDockablePaneData* _Ptr)
    {
        *(long*)self = (long)_Ptr;
        return self;
    }

    internal static unsafe DockablePaneDataHandle* ReturnBkyPointer(DockablePaneDataHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DockablePaneInteropHandle* AssignBkyToBkzAlt(DockablePaneInteropHandle* self, DockablePaneDataHandle* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    internal static unsafe DockablePaneIdHandle* ReturnBkxPointer(DockablePaneIdHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DockablePaneInteropHandle* ReturnBkzPointer(DockablePaneInteropHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DockablePaneDataHandle* ReturnBkyPointerAlt(DockablePaneDataHandle* _Val)
    {
        return _Val;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualBkvIterator(std70.bkv* self, std70.bkv* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Reinterprets the holder in place; no data is moved.
    /// </summary>
    internal static unsafe DockablePaneDataPointer* CastToBll(DockablePaneDataHolder* self)
    {
        return (DockablePaneDataPointer*)self;
    }

    /// <summary>
    /// Same 32-byte offset as GetBkwHeadNode, applied to a bld iterator.
    /// </summary>
    internal static unsafe NativeCharPointer* GetBldHeadNode(std.bld* self)
    {
        return (NativeCharPointer*)(*(long*)self + 32L);
    }

    internal static unsafe std.bld* AssignBlfToBld(std.bld* self, NativePointerSlot* _Pnode, StringIteratorHandle* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    /// <summary>
    /// Tree iterators compare by node address only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualBlhIterator(std.blh* self, std.blh* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe NativeCharPointer* GetBlhHeadNode(std.blh* self)
    {
        return (NativeCharPointer*)(*(long*)self + 32L);
    }

    internal static unsafe StringIteratorHandle* CastBlaToBlg(StringHandle2* self)
    {
        return (StringIteratorHandle*)self;
    }

    internal static unsafe VectorHandle* CastBlaToBlj(StringHandle2* self)
    {
        return (VectorHandle*)self;
    }

    /// <summary>
    /// Stores ndj's result for _Keyval as the iterator's node; how a missing key is represented
    /// depends on ndj.
    /// </summary>
    internal static unsafe std.blh* FindPaneInTree(StringHandle2* self, std.blh* result, DockablePaneId* _Keyval)
    {
        *(long*)result = (long)ndj(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Copies the tree's first 8-byte word into the iterator.
    /// </summary>
    internal static unsafe std.blh* CopyBlhFromBla(StringHandle2* self, std.blh* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Calls mzh and frees 24 bytes only for a non-null _Ptr; a null pointer is a no-op. self is
    /// not read.
    /// </summary>
    internal static unsafe void DestroyPaneDataIfPresent(DockablePaneDataPointer* self, APIDockablePaneData* _Ptr)
    {
        if (_Ptr != null)
        {
            mzh(_Ptr);

            delete((void*)_Ptr, 24UL);
        }
    }

    /// <summary>
    /// Indexes a packed array of 20-byte records from the base address in self, so n = 3 gives base
    /// + 60. n must lie within the array, because the result is not checked against any length.
    /// </summary>
    internal static unsafe RestoredPaneInfo* GetRestoredPaneInfoAt(bku* self, int n)
    {
        return (RestoredPaneInfo*)(n * 20L + *(long*)self);
    }

    internal static unsafe std70.bkv* CopyBkvFromBkuWithQaoAlt(bku* self, std70.bkv* result)
    {
        *(long*)result = (long)qao(*(long*)self);
        return result;
    }

    internal static unsafe std70.bkv* CopyBkvFromBkuAlt(bku* self, std70.bkv* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Follows the same pattern as DestroyUIView: mzh always runs, the 24-byte block is freed only
    /// when bit 0 of flags is set, and self is returned either way.
    /// </summary>
    internal static unsafe void* DestroyPaneDataWithFlags(APIDockablePaneData* self, uint flags)
    {
        mzh(self);
        if (unchecked((uint)(flags & 1L)) != 0U)
        {
            delete((void*)self, 24UL);
        }
        return (void*)self;
    }

    internal static unsafe DockablePaneIdHandle* ConstructBkxFromPaneId(DockablePaneIdHandle* self, std._Exact_args_t tag, DockablePaneId* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    /// <summary>
    /// Copies the pane-data pointer value out of *paneData; the pane data itself is not copied.
    /// </summary>
    internal static unsafe DockablePaneDataHolder* ConstructBllFromPaneData(DockablePaneDataHolder* self, std._Zero_then_variadic_args_t tag, APIDockablePaneData** paneData)
    {
        *(long*)self = *(long*)paneData;
        return self;
    }

    internal static unsafe DockablePaneInteropHandle* ConstructBkzFromBky(DockablePaneInteropHandle* self, std._Exact_args_t tag, DockablePaneDataHandle* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    internal static unsafe std.ble* ReturnBlePointer(std.ble* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// A null public state gives a null proxy; otherwise the state's own getProxy result is
    /// returned.
    /// </summary>
    internal static void ConvertDockablePaneStateToProxy(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// The ref parameter is passed on by value, so ConvertDockablePaneStateToNative cannot replace
    /// the caller's proxy.
    /// </summary>
    internal static unsafe void ConvertDockablePaneStateProxyToNative(ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertDockablePaneStateToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Frees a 56-byte tree node; the allocator argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateBlfNode(VectorHandle* _Al, NativePointerSlot* _Ptr)
    {
        void* pointer;
        ulong size;

        size = 56UL;
        pointer = (void*)_Ptr;

        delete(pointer, size);
    }

    internal static unsafe StringIteratorHandle* ReturnBlgPointer(StringIteratorHandle* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeCharPointer* ReturnBlcPointer(NativeCharPointer* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Reads the pane-id pointer from the first tuple slot; the tag and the second slot are
    /// ignored.
    /// </summary>
    internal static unsafe DockablePaneId* GetPaneIdFromTuple(std.piecewise_construct_t* tag, DockablePaneIdHandle* _Tup_val, DockablePaneInteropHandle* unused)
    {
        return (DockablePaneId*)(*(long*)_Tup_val);
    }

    internal static unsafe std70.bkv* AssignRestoredPaneInfo(std70.bkv* self, RestoredPaneInfo* _Ptr)
    {
        *(long*)self = (long)_Ptr;
        return self;
    }

    internal static unsafe VectorHandle* CastBltToBlj(VectorHandleAlt* self)
    {
        return (VectorHandle*)self;
    }

    internal static unsafe NativeCharPointer* GetBlhHeadNodeAlt(std.blh* self)
    {
        return (NativeCharPointer*)(*(long*)self + 32L);
    }

    internal static unsafe StringIteratorHandle* CastBlaToBlgAlt(StringHandle2* self)
    {
        return (StringIteratorHandle*)self;
    }

    /// <summary>
    /// Overwrites the tree's first word with net's result for the same address.
    /// </summary>
    internal static unsafe void ResetBlaTree(StringHandle2* self)
    {
        *(long*)self = (long)net((VectorHandle*)self);
    }

    internal static unsafe std.blh* CopyBlhFromBlaAlt(StringHandle2* self, std.blh* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Returns the base address of the record array, the same as GetRestoredPaneInfoAt with n = 0.
    /// </summary>
    internal static unsafe RestoredPaneInfo* GetRestoredPaneInfoHead(bku* self)
    {
        return (RestoredPaneInfo*)(*(long*)self);
    }

    /// <summary>
    /// Reinterprets the tree as blr and passes it to neu.
    /// </summary>
    internal static unsafe void ClearBluTree(std.blu* self)
    {
        neu((std.blr*)self);
    }

    internal static unsafe std.blv* AssignPaneIdToBlv(std.blv* self, DockablePaneId* _Arg)
    {
        *(long*)self = (long)_Arg;
        return self;
    }

    internal static unsafe APIDockablePaneData** ReturnPaneDataPointerRef(APIDockablePaneData** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.blw* AssignBkyToBlw(std.blw* self, DockablePaneDataHandle* _Arg)
    {
        *(long*)self = (long)_Arg;
        return self;
    }

    internal static unsafe DockablePaneId* CastBlcToDockablePaneId(NativeCharPointer* _Val)
    {
        return (DockablePaneId*)_Val;
    }

    internal static unsafe NativePointerSlot** ReturnBlfPointerRef(NativePointerSlot** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeCharPointer* ReturnBlcPointerAlt(NativeCharPointer* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the node pointer value, leaving both slots pointing at the same node.
    /// </summary>
    internal static unsafe void CopyBlfPointer(NativePointerSlot** _Obj, NativePointerSlot** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativePointerSlot** ReturnBlfPointerRefAlt(NativePointerSlot** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Behaves the same as ConvertDockablePaneStateToProxy; the tag only selects this overload.
    /// </summary>
    internal static void ConvertDockablePaneStateToProxyTagged(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
}
