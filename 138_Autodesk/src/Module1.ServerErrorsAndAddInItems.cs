/*
 * Static helpers that connect native structures to managed Revit add-in objects. Most helpers read
 * or write one 64-bit value at the start of the structure they are given, treating it as a raw
 * pointer, a node link or a GCHandle. The exception helpers pair an Err code getter with a destroy
 * routine that hands teardown to DestroyApplicationException. The handle-box helpers allocate,
 * copy, retarget and free GCHandles so that native memory can keep an IExternalApplication or an
 * add-in manifest reachable. A handle must be allocated before it is read or retargeted, and
 * released once, after which its slot is zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using ManagedAPI = Autodesk.Revit.UI;
using Autodesk.RevitAddIns;

internal partial class Module1
{
    /// <summary>
    /// Marshalled as a one-byte boolean for native callers; the FieldLocation argument is ignored,
    /// and ReturnFalse below has the same shape with the opposite constant.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReturnTrue(FieldLocation* b)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReturnFalse(FieldLocation* b)
    {
        return false;
    }

    /// <summary>
    /// The base server exception reports only the generic Err.GeneralError; the more specific
    /// server kinds below each return their own code.
    /// </summary>
    internal static unsafe Err GetRevitServerErrorCode(RevitServerNativeException* b)
    {
        return Err.GeneralError;
    }

    /// <summary>
    /// Teardown is shared: the pointer is treated as an ApplicationException, so every
    /// Destroy*Native routine in this group runs the same DestroyApplicationException path.
    /// </summary>
    internal static unsafe void DestroyRevitServerNative(RevitServerNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCommunicationErrorCode(RevitServerCommunicationNativeException* b)
    {
        return Err.RevitServerCommunicationError;
    }

    internal static unsafe void DestroyCommunicationNative(RevitServerCommunicationNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyInternalNative(RevitServerInternalNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetLowDiskSpaceErrorCode(RevitServerLowDiskSpaceNativeException* b)
    {
        return Err.RevitServerLowDiskSpace;
    }

    internal static unsafe void DestroyLowDiskSpaceNative(RevitServerLowDiskSpaceNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetUnauthorizedErrorCode(RevitServerUnauthorizedNativeException* b)
    {
        return Err.RevitServerUnauthorized;
    }

    internal static unsafe void DestroyUnauthorizedNative(RevitServerUnauthorizedNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetUnauthenticatedUserErrorCode(RevitServerUnauthenticatedUserNativeException* b)
    {
        return Err.RevitServerUnauthenticatedUser;
    }

    internal static unsafe void DestroyUnauthenticatedUserNative(RevitServerUnauthenticatedUserNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCollaborationNotAvailableErrorCode(RevitServerCollaborationNotAvailableNativeException* b)
    {
        return Err.RevitServerCollaborationNotAvailable;
    }

    internal static unsafe void DestroyCollaborationNotAvailableNative(RevitServerCollaborationNotAvailableNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetModelAlreadyExistsErrorCode(RevitServerModelAlreadyExistsNativeException* b)
    {
        return Err.ModelAlreadyExists;
    }

    internal static unsafe void DestroyModelAlreadyExistsNative(RevitServerModelAlreadyExistsNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetModelNameBreaksConventionErrorCode(RevitServerModelNameBreaksConventionNativeException* b)
    {
        return Err.ModelNameBreaksConvention;
    }

    internal static unsafe void DestroyModelNameBreaksConventionNative(RevitServerModelNameBreaksConventionNativeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    /// <summary>
    /// The central-model base kind falls back to Err.GeneralError, like the server base kind and
    /// the corrupted-server-model kind below.
    /// </summary>
    internal static unsafe Err GetCentralModelErrorCode(CentralModelException* b)
    {
        return Err.GeneralError;
    }

    internal static unsafe void DestroyCentralModelNative(CentralModelException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetServerModelCorruptedErrorCode(ServerModelCorruptedException* b)
    {
        return Err.GeneralError;
    }

    internal static unsafe void DestroyServerModelCorruptedNative(ServerModelCorruptedException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralFileCommunicationErrorCode(CentralFileCommunicationException* b)
    {
        return Err.CentralFileCommunicationError;
    }

    internal static unsafe void DestroyCentralFileCommunicationNative(CentralFileCommunicationException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelAccessDeniedErrorCode(CentralModelAccessDeniedException* b)
    {
        return Err.CentralModelAccessDenied;
    }

    internal static unsafe void DestroyCentralModelAccessDeniedNative(CentralModelAccessDeniedException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelContentionErrorCode(CentralModelContentionException* b)
    {
        return Err.CentralModelContention;
    }

    internal static unsafe void DestroyCentralModelIncompatibleRollbackNative(CentralModelIncompatibleRollbackException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelIncompatibleNative(CentralModelIncompatibleException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelIncompatibleRelinquishNative(CentralModelIncompatibleRelinquishException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelVersionArchivedNative(CentralModelVersionArchivedException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelVersionArchivedOnCheckoutElementsNative(CentralModelVersionArchivedOnCheckoutElementsException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelVersionArchivedOnCheckoutWorksetsNative(CentralModelVersionArchivedOnCheckoutWorksetsException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCheckoutElementsRequestTooLargeErrorCode(CheckoutElementsRequestTooLargeException* b)
    {
        return Err.CheckoutElementsRequestTooLarge;
    }

    internal static unsafe void DestroyCheckoutElementsRequestTooLargeNative(CheckoutElementsRequestTooLargeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelIncompatibleSTCWithoutSaveNative(CentralModelIncompatibleSTCWithoutSaveException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelIncompatibleOverwrittenErrorCode(CentralModelIncompatibleOverwrittenException* b)
    {
        return Err.CentralModelIncompatibleOverwritten;
    }

    internal static unsafe void DestroyCentralModelIncompatibleOverwrittenNative(CentralModelIncompatibleOverwrittenException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyCentralModelIncompatibleMergeNative(CentralModelIncompatibleMergeException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelIsOldVersionErrorCode(CentralModelIsOldVersionException* b)
    {
        return Err.CentralModelIsOldVersion;
    }

    internal static unsafe void DestroyCentralModelIsOldVersionNative(CentralModelIsOldVersionException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelMissingErrorCode(CentralModelMissingException* b)
    {
        return Err.CentralModelMissing;
    }

    internal static unsafe void DestroyCentralModelMissingNative(CentralModelMissingException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe void DestroyOutdatedDirectlyOpenedCentralNative(OutdatedDirectlyOpenedCentralException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    internal static unsafe Err GetCentralModelHasNewVersionErrorCode(CentralModelHasNewVersionException* b)
    {
        return Err.CentralModelHasNewVersion;
    }

    internal static unsafe void DestroyCentralModelHasNewVersionNative(CentralModelHasNewVersionException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    /// <summary>
    /// Returns the same Err.ModelAlreadyExists as the server variant, so a caller that only sees
    /// the code cannot tell the two exception kinds apart.
    /// </summary>
    internal static unsafe Err GetCentralModelAlreadyExistsErrorCode(CentralModelAlreadyExistsException* b)
    {
        return Err.ModelAlreadyExists;
    }

    internal static unsafe void DestroyCentralModelAlreadyExistsNative(CentralModelAlreadyExistsException* b)
    {
        DestroyApplicationException((ApplicationException*)b);
    }

    /// <summary>
    /// Copy assignment that copies nothing: b is returned unchanged and other is not read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CopyableValue* CopyAssignBuw(CopyableValue* b, CopyableValue* other) => b;

    /// <summary>
    /// Rounds n up to the next multiple of nAlign by adding nAlign-1 and clearing the low bits. For
    /// example, n=13 and nAlign=8 give 13+7=20, then 20 &amp; ~7 = 16, while n=16 stays 16. The
    /// mask arithmetic rounds correctly only when nAlign is a power of two.
    /// </summary>
    internal static int AlignSize(int n, uint nAlign)
    {
        return ((n + (int)(nAlign - 1U)) & ~(int)(nAlign - 1U));
    }

    /// <summary>
    /// Moves ownership of the concept pointer from _Right into b. The source slot is zeroed so that
    /// only b holds the pointer afterwards, and the old value is read before the zeroing so it is
    /// not lost.
    /// </summary>
    internal static unsafe std.PointerHolder* MoveAssignPointerHolder(std.PointerHolder* b, std.MovablePointer* _Right)
    {
        OnDetachedField.OnDetachedFieldConcept* pConcept = *(OnDetachedField.OnDetachedFieldConcept**)_Right;
        *(long*)_Right = 0L;
        *(OnDetachedField.OnDetachedFieldConcept**)b = pConcept;
        return b;
    }

    /// <summary>
    /// Leaves the movable pointer empty by writing zero to its first 8 bytes; the second argument
    /// is ignored.
    /// </summary>
    internal static unsafe std.MovablePointer* ConstructNullMovablePointer(std.MovablePointer* b, void* unused)
    {
        *(long*)b = 0L;
        return b;
    }

    /// <summary>
    /// Delegates cleanup to ReleaseAtlHandle on the same address.
    /// </summary>
    internal static unsafe void DestroyAtlHandle(ATL.AtlHandle* b)
    {
        ReleaseAtlHandle(b);
    }

    /// <summary>
    /// Fixed alignment answers that ignore the tag: 16 here and 8 in GetAlignment8.
    /// </summary>
    internal static unsafe ulong GetAlignment16(AllocatorTag* b) => 16UL;

    internal static unsafe ulong GetAlignment8(AllocatorTag* b) => 8UL;

    /// <summary>
    /// The holder counts as non-null when its first 8 bytes are not zero, so a slot that
    /// ConstructNullPointer or a release has cleared reads as empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNull(std.PointerHolder* b)
    {
        return *(long*)b != 0L;
    }

    internal static unsafe OnDetachedField.OnDetachedFieldConcept* GetPointer(std.PointerHolder* b)
    {
        return *(OnDetachedField.OnDetachedFieldConcept**)b;
    }

    internal static unsafe std.PointerRef* IdentityPointerRef(std.PointerRef* _Arg) => _Arg;

    /// <summary>
    /// Only the address stored at pointer is copied into b; the tag and _Val1 are not read.
    /// </summary>
    internal static unsafe std.PointerPairHolder* ConstructFromPointerPair(std.PointerPairHolder* b, std._One_then_variadic_args_t tag, std.PointerRef* _Val1, OnDetachedField.OnDetachedFieldConcept** pointer)
    {
        *(long*)b = *(long*)pointer;
        return b;
    }

    /// <summary>
    /// Zeroes the slot so that IsNotNull-style checks on it return false.
    /// </summary>
    internal static unsafe std.NullPointerHolder* ConstructNullPointer(std.NullPointerHolder* b, std._Zero_then_variadic_args_t tag)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe std.AddressHolder* IdentityAddressHolder(std.AddressHolder* _Arg) => _Arg;

    /// <summary>
    /// A reinterpretation of the same address; no bytes are converted or copied. The cast helpers
    /// below work the same way.
    /// </summary>
    internal static unsafe std.PointerBase* CastToPointerBase(std.PointerPairHolder* b)
    {
        return (std.PointerBase*)b;
    }

    internal static unsafe std.PointerRef* CastToPointerRef(std.NullPointerHolder* b)
    {
        return (std.PointerRef*)b;
    }

    /// <summary>
    /// Hands the stored pointer to the caller and zeroes the slot, so the caller becomes
    /// responsible for it. A second call returns null.
    /// </summary>
    internal static unsafe OnDetachedField.OnDetachedFieldConcept* ReleasePointer(std.MovablePointer* b)
    {
        OnDetachedField.OnDetachedFieldConcept* pConcept = *(OnDetachedField.OnDetachedFieldConcept**)b;
        *(long*)b = 0L;
        return pConcept;
    }

    internal static unsafe std.PointerRef* CastMovablePointerToRef(std.MovablePointer* b)
    {
        return (std.PointerRef*)b;
    }

    /// <summary>
    /// Assignment returns b without copying from other; the AssignAddressHolder and
    /// AssignPointerBaseFromRef helpers below behave the same.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.PointerAssignable* AssignPointerAssignable(std.PointerAssignable* b, std.PointerAssignable* other) => b;

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AddressHolder* AssignAddressHolder(std.AddressHolder* b, std.AddressHolder* other) => b;

    internal static unsafe std.PointerBase* AssignPointerBaseFromRef(std.PointerBase* b, std.PointerRef* other) => b;

    internal static unsafe OnDetachedField.OnDetachedFieldConcept** IdentityPointerPointer(OnDetachedField.OnDetachedFieldConcept** _Arg) => _Arg;

    /// <summary>
    /// Swaps in a new pointer and returns the previous one. For example, if *_Val held address A
    /// and *_New_val holds B, afterwards *_Val is B and A is returned.
    /// </summary>
    internal static unsafe OnDetachedField.OnDetachedFieldConcept* ExchangePointer(OnDetachedField.OnDetachedFieldConcept** _Val, void** _New_val)
    {
        OnDetachedField.OnDetachedFieldConcept* oldValue = *_Val;
        *(long*)_Val = *(long*)_New_val;
        return oldValue;
    }

    internal static unsafe std.VoidHolder* IdentityVoidHolder(std.VoidHolder* _Val) => _Val;

    /// <summary>
    /// Copies the address itself, not the bytes it points to, so both slots then refer to the same
    /// buffer.
    /// </summary>
    internal static unsafe void CopyPointerValue(sbyte** _Obj, sbyte** _Ptr)
    {
        *(long*)_Obj = *(long*)_Ptr;
    }

    /// <summary>
    /// Nothing to release for this holder; the other empty Destroy* and NoOp* helpers in this class
    /// are likewise no-ops.
    /// </summary>
    internal static unsafe void DestroyVoidHolder(std.VoidHolder* b)
    {
    }

    internal static unsafe void NoOpAssignHolderValue(std.HolderValue* b, std.HolderValue* _Right)
    {
    }

    internal static unsafe sbyte** IdentityBytePointer(sbyte** _Arg) => _Arg;

    internal static unsafe void DestroyNodeBase(std.NodeBase2* b)
    {
    }

    internal static unsafe void DestroyArena(crs.Arena* b)
    {
    }

    internal static unsafe ElementId* ForwardElementId2(ElementId* _Arg) => _Arg;

    internal static unsafe ElementId* ForwardElementIdCopy(ElementId* _Arg) => _Arg;

    internal static unsafe void DestroyArenaBuffer(crs.ArenaBuffer* b)
    {
    }

    internal static unsafe std.NxBlock* GetNodePointerFromLink(crs.ContainerSlot* b)
    {
        return *(std.NxBlock**)b;
    }

    /// <summary>
    /// Stores only the node pointer in the holder's first slot; the list argument is not kept.
    /// </summary>
    internal static unsafe std.ValueHandle* ConstructListNodeHolder(std.ValueHandle* b, std.PointerSlot* _Pnode, std.PointerWrapperView* _Plist)
    {
        *(std.PointerSlot**)b = _Pnode;
        return b;
    }

    /// <summary>
    /// The allocator argument is ignored; the node is freed through FreeNode, the same call
    /// DeallocateNodeAt makes.
    /// </summary>
    internal static unsafe void DeallocateNode(crs.ContainerAllocator* _Al, std.NxBlock* _Ptr)
    {
        FreeNode(_Ptr);
    }

    internal static unsafe crs.Arena* IdentityArena(crs.Arena* _Arg) => _Arg;

    internal static unsafe std.ListHead* ConstructListHead(std.ListHead* b, std.PointerSlot* _Pnode, std.PointerWrapperView* _Plist)
    {
        *(std.PointerSlot**)b = _Pnode;
        return b;
    }

    internal static unsafe void DeallocateNodeAt(crs.ContainerAllocator* b, std.NxBlock* p)
    {
        FreeNode(p);
    }

    internal static unsafe std.ValueHandle* IdentityListNodeHolder(std.ValueHandle* _Arg) => _Arg;

    internal static unsafe ElementId* ForwardElementIdValue(ElementId* _Val) => _Val;

    internal static unsafe ElementId* ForwardElementIdBuffer(ElementId* _Val) => _Val;

    /// <summary>
    /// The comparer's own state is not consulted; equality comes entirely from AreElementIdsEqual
    /// on the two ids.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsElementIds(std.ElementIdComparer* b, ElementId* _Left, ElementId* _Right)
    {
        return AreElementIdsEqual(_Left, _Right);
    }

    internal static unsafe std.PointerSlot** IdentityNodeReferencePointer(std.PointerSlot** _Arg) => _Arg;

    internal static unsafe uint GetAllocatorSize(AllocatorWrapper* _Al) => ComputeAllocatorSize(_Al);

    /// <summary>
    /// ComputeAllocatorSize-style allocation runs first with b reinterpreted as the allocator, and
    /// its result then overwrites b's first 8 bytes, so the allocator must be readable at b before
    /// the store.
    /// </summary>
    internal static unsafe void AssignNodeStorageFromAllocator(std.PointerWrapper* b)
    {
        *(long*)b = AllocateNodeStorage((AllocatorWrapper*)b);
    }

    internal static unsafe std.ElementIdComparer* IdentityElementIdComparer(std.ElementIdComparer* _Arg) => _Arg;

    internal static unsafe AllocatorWrapper* IdentityAllocator(AllocatorWrapper* b) => b;

    /// <summary>
    /// Placement delete has nothing to free because placement new below does not allocate.
    /// </summary>
    internal static unsafe void PlacementDelete(void* pointer, void* place, PlacementScope1.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Placement new returns the given address and ignores size; the object is constructed in
    /// caller-provided memory. The PlacementScope2 and PlacementScope3 overloads repeat this pair
    /// for their own tag types.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScope1.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Rejects null with ArgumentNullException and blank text with ArgumentException, both naming
    /// argName. Trimming happens on the local copy, so "  " becomes empty and fails while " a "
    /// passes, and the caller's string is unchanged.
    /// </summary>
    internal static void VerifyStringArgumentIsNotNullOrEmpty(string argument, string argName)
    {
        if (argument == null)
        {
            throw new Autodesk.Revit.Exceptions.ArgumentNullException(
                  new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIUtility.cpp", 32, "APIUtility::verifyStringArgumentIsNotNullOrEmpty"),
                  argName);
        }

        argument = argument.Trim();
        if (argument.CompareTo(String.Empty) == 0)
        {
            string errMsg = "The value cannot be empty.";
            throw new Autodesk.Revit.Exceptions.ArgumentException(
                  new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIUtility.cpp", 36, "APIUtility::verifyStringArgumentIsNotNullOrEmpty"),
                  errMsg,
                  argName);
        }
    }

    internal static unsafe void PlacementDelete(void* pointer, void* place, PlacementScope2.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScope2.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The string slot is zeroed before SetAtlString runs, so the setter starts from an empty
    /// buffer pointer rather than leftover bytes.
    /// </summary>
    internal static unsafe AString* ConstructAStringFromString(AString* b, string pString)
    {
        *(long*)b = 0L;
        SetAtlString((ATL.AtlStringBuffer*)b, pString);
        return b;
    }

    internal static unsafe ATL.IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }

    internal static unsafe BufferCursor* InitializeBufferCursor(BufferCursor* b)
    {
        *(long*)b = 0L;
        return b;
    }

    /// <summary>
    /// Frees the GCHandle stored in the box and zeroes its slot through ReleaseGcHandle.
    /// </summary>
    internal static unsafe void ReleaseHandleBox(APIUnmanagedBoxes.HandleBox* b)
    {
        ReleaseGcHandle((ManagedHandle*)b);
    }

    /// <summary>
    /// Reuses b's existing GCHandle and only changes its target to other's application, so no new
    /// handle is allocated. b must already hold a live handle, for example from
    /// ConstructEmptyManagedHandle; a zero slot cannot be converted to a GCHandle.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.HandleBox* AssignManagedHandle(APIUnmanagedBoxes.HandleBox* b, APIUnmanagedBoxes.HandleBox* other)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        var handle = (GCHandle)ptr;
        handle.Target = GetManagedApplication((ManagedHandle*)other);
        return b;
    }

    /// <summary>
    /// The value is widened to double and compared against the int limits. A value above the
    /// maximum is reported to limit_cast_warning with true, one below the minimum with false, and 0
    /// is returned in both cases; otherwise src comes back unchanged.
    /// </summary>
    internal static unsafe int ConvertToIntChecked(int src, sbyte* szTarget, sbyte* file, int line)
    {
        double a = src;
        if (a > (int.MaxValue))
        {
            limit_cast_warning(a, true, szTarget, file, line);
            return 0;
        }
        else if (a < (int.MinValue))
        {
            limit_cast_warning(a, false, szTarget, file, line);
            return 0;
        }

        return src;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsRawPointer(std.RawPointer* _Left, std.RawPointer* _Right) => (*(long*)_Left == *(long*)_Right);

    /// <summary>
    /// XOR with true negates the equality test, so this is the exact opposite of EqualsRawPointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsRawPointer(std.RawPointer* _Left, std.RawPointer* _Right)
    {
        return ((*(long*)_Left == *(long*)_Right) ^ true);
    }

    /// <summary>
    /// Returns the handle's target as an object; the target is read through GetManagedApplication,
    /// which casts it to IExternalApplication.
    /// </summary>
    internal static unsafe object GetManagedObject(APIUnmanagedBoxes.HandleBox* source)
    {
        return GetManagedApplication((ManagedHandle*)source);
    }

    internal static unsafe ManagedHandle* AssignManagedHandleRef(ManagedHandle* b, ManagedHandle* r)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        var handle = (GCHandle)ptr;
        handle.Target = GetManagedApplication(r);
        return b;
    }

    /// <summary>
    /// Frees the GCHandle and then zeroes the slot to mark it empty. Calling this again on the
    /// zeroed slot would convert a zero pointer, which GCHandle rejects, so each handle must be
    /// released only once.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ReleaseGcHandle(ManagedHandle* b)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        var handle = (GCHandle)ptr;
        handle.Free();
        *(long*)b = 0L;
    }

    internal static unsafe std.RawPointer* AssignRawPointerValue(std.RawPointer* b, std.RawPointer* source)
    {
        *(long*)b = *(long*)source;
        return b;
    }

    /// <summary>
    /// Steps back one 8-byte HandleBox slot from the stored address; for example, 0x2010 becomes
    /// 0x2008.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.HandleBox* GetRawPointerPrevious(std.RawPointer* b)
    {
        return (APIUnmanagedBoxes.HandleBox*)(*(long*)b - 8L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsRawPointerAlt(std70.RawPointerAlt* b, std70.RawPointerAlt* _Right) => ((*(long*)b == *(long*)_Right) ^ true);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsRawPointerAlt(std70.RawPointerAlt* b, std70.RawPointerAlt* _Right) => (*(long*)b == *(long*)_Right);

    internal static unsafe APIUnmanagedBoxes.HandleBox* GetRawPointerAltValue(std70.RawPointerAlt* b)
    {
        return *(APIUnmanagedBoxes.HandleBox**)b;
    }

    /// <summary>
    /// Indexes an array of 8-byte boxes from the cursor's base address with no bounds check; for
    /// example, base 0x1000 and n=3 give 0x1018.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.HandleBox* GetElementAt(BufferCursor* b, int n)
    {
        return (APIUnmanagedBoxes.HandleBox*)(n * 8L + *(long*)b);
    }

    internal static unsafe std.RawPointer* CopyBufferCursorToRawPointer(BufferCursor* b, std.RawPointer* e)
    {
        *(long*)e = *(long*)b;
        return e;
    }

    /// <summary>
    /// Unlike CopyBufferCursorToRawPointer, the stored value is passed through DecodePointer before
    /// it is written to e.
    /// </summary>
    internal static unsafe std.RawPointer* CopyDecodedBufferCursorToRawPointer(BufferCursor* b, std.RawPointer* e)
    {
        *(long*)e = DecodePointer(*(long*)b);
        return e;
    }

    internal static unsafe std70.RawPointerAlt* CopyDecodedBufferCursorToRawPointerAlt(BufferCursor* b, std70.RawPointerAlt* e)
    {
        *(long*)e = DecodePointer(*(long*)b);
        return e;
    }

    internal static unsafe std70.RawPointerAlt* CopyBufferCursorToRawPointerAlt(BufferCursor* b, std70.RawPointerAlt* e)
    {
        *(long*)e = *(long*)b;
        return e;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.RawPointer* CopyAssignRawPointer(std.RawPointer* b, std.RawPointer* _Right)
    {
        *(long*)b = *(long*)_Right;
        return b;
    }

    /// <summary>
    /// The handle's target is cast to IExternalApplication. A null target yields null, and a target
    /// of another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ManagedAPI.IExternalApplication GetManagedApplication(ManagedHandle* b)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        return (ManagedAPI.IExternalApplication)((GCHandle)ptr).Target;
    }

    internal static unsafe std70.RawPointerAlt* CastRawPointerToAlt(std.RawPointer* b)
    {
        return (std70.RawPointerAlt*)b;
    }

    internal static unsafe std.RawPointer* AssignRawPointerFromAlt(std.RawPointer* b, std70.RawPointerAlt* _Right)
    {
        *(long*)b = *(long*)_Right;
        return b;
    }

    /// <summary>
    /// Moves the stored address back by one 8-byte element, matching the HandleBox slot size used
    /// by GetElementAt.
    /// </summary>
    internal static unsafe std70.RawPointerAlt* DecrementRawPointerAlt(std70.RawPointerAlt* b)
    {
        *(long*)b -= sizeof(long);
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std70.RawPointerAlt* CopyAssignRawPointerAlt(std70.RawPointerAlt* b, std70.RawPointerAlt* _Iter)
    {
        *(long*)b = *(long*)_Iter;
        return b;
    }

    internal static unsafe std70.RawPointerAlt* AssignRawPointerAltFromHandleBox(std70.RawPointerAlt* b, APIUnmanagedBoxes.HandleBox* _Ptr)
    {
        *(APIUnmanagedBoxes.HandleBox**)b = _Ptr;
        return b;
    }

    /// <summary>
    /// count is an element count, not a byte count; each element is 8 bytes, so count=3 moves 24
    /// bytes. The flag argument is ignored.
    /// </summary>
    internal static unsafe void MoveMemory2(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, count * 8U);
    }

    internal static unsafe APIUnmanagedBoxes.HandleBox* GetBufferCursorBegin(BufferCursor* b)
    {
        return *(APIUnmanagedBoxes.HandleBox**)b;
    }

    internal static unsafe ManagedAPI.IExternalApplication GetManagedApplicationFromHandleBox(APIUnmanagedBoxes.HandleBox* b)
    {
        return GetManagedApplication((ManagedHandle*)b);
    }

    /// <summary>
    /// Allocates a normal GCHandle, which keeps pObject alive until the handle is freed, and stores
    /// its address in the box's first 8 bytes.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.HandleBox* AllocateManagedHandle(APIUnmanagedBoxes.HandleBox* b, ManagedAPI.IExternalApplication pObject)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)(pObject));
        *(void**)b = ptr.ToPointer();
        return b;
    }

    /// <summary>
    /// Always frees the GCHandle. Bit 0 of flags additionally frees the 8-byte box itself, so
    /// flags=1 deletes the box and flags=0 only empties it; b is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteHandleBox(APIUnmanagedBoxes.HandleBox* b, uint flags)
    {
        ReleaseGcHandle((ManagedHandle*)b);
        if ((flags & 1U) != 0U)
        {
            delete((void*)b, 8UL);
        }
        return b;
    }

    /// <summary>
    /// Copies through CopyAssignManagedHandle, so the destination gets its own handle rather than a
    /// shared one.
    /// </summary>
    internal static unsafe APIUnmanagedBoxes.HandleBox* CopyAssignHandleBox(APIUnmanagedBoxes.HandleBox* b, APIUnmanagedBoxes.HandleBox* _Right)
    {
        CopyAssignManagedHandle((ManagedHandle*)b, (ManagedHandle*)_Right);
        return b;
    }

    internal static unsafe APIUnmanagedBoxes.HandleBox* ConstructEmptyHandleBox(APIUnmanagedBoxes.HandleBox* b)
    {
        ConstructEmptyManagedHandle((ManagedHandle*)b);
        return b;
    }

    internal static unsafe std70.RawPointerAlt* IdentityRawPointerAlt(std70.RawPointerAlt* _Arg) => _Arg;

    internal static unsafe APIUnmanagedBoxes.HandleBox* IdentityHandleBox(APIUnmanagedBoxes.HandleBox* _Arg) => _Arg;

    /// <summary>
    /// Allocates a fresh GCHandle to the same target instead of copying the handle value. The two
    /// boxes can then be freed independently, and freeing one does not invalidate the other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ManagedHandle* CopyAssignManagedHandle(ManagedHandle* b, ManagedHandle* _Right)
    {
        IntPtr source = new IntPtr((void*)(*(long*)_Right));
        IntPtr copy = (IntPtr)GCHandle.Alloc(((GCHandle)source).Target);
        *(void**)b = copy.ToPointer();
        return b;
    }

    internal static unsafe ManagedHandle* ConstructManagedHandleFromApplication(ManagedHandle* b, ManagedAPI.IExternalApplication t)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)(t));
        *(void**)b = ptr.ToPointer();
        return b;
    }

    /// <summary>
    /// Allocates a handle whose target is null, so the slot holds a live handle that
    /// AssignManagedHandle or AssignManagedHandleRef can later retarget without allocating.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ManagedHandle* ConstructEmptyManagedHandle(ManagedHandle* b)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
        *(void**)b = ptr.ToPointer();
        return b;
    }

    internal static unsafe APIUnmanagedBoxes.HandleBox* GetRawPointerAltHandle(std70.RawPointerAlt* b)
    {
        return *(APIUnmanagedBoxes.HandleBox**)b;
    }

    internal static unsafe ManagedAPI.IExternalApplication GetApplicationFromHandleBox(APIUnmanagedBoxes.HandleBox* b)
    {
        return GetManagedApplication((ManagedHandle*)b);
    }

    internal static unsafe void PlacementDelete(void* pointer, void* place, PlacementScope3.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScope3.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Both GetIntMinValue and GetIntMinSentinel return int.MinValue; GetIntMaxValue returns
    /// int.MaxValue.
    /// </summary>
    internal static int GetIntMinValue() => int.MinValue;

    internal static int GetIntMinSentinel() => int.MinValue;

    internal static int GetIntMaxValue() => int.MaxValue;

    /// <summary>
    /// Maps native error-type values to WarningType values by a fixed table. The output is set to 0
    /// first, so any value without a case, such as 1 or 15, yields 0. For example, 0 maps to 7 and
    /// 9 maps to 1, while 10 through 14 map to themselves.
    /// </summary>
    internal static unsafe void ConvertErrorTypeToWarningType(AddInError.ErrorType* nativeObj, ref WarningType managedObj)
    {
        managedObj = (WarningType)0;
        switch (*(int*)nativeObj)
        {
            case 0:
                managedObj = (WarningType)7;
                break;
            case 2:
                managedObj = (WarningType)3;
                break;
            case 3:
                managedObj = (WarningType)5;
                break;
            case 4:
                managedObj = (WarningType)6;
                break;
            case 5:
                managedObj = (WarningType)8;
                break;
            case 6:
                managedObj = (WarningType)9;
                break;
            case 7:
                managedObj = (WarningType)4;
                break;
            case 8:
                managedObj = (WarningType)2;
                break;
            case 9:
                managedObj = (WarningType)1;
                break;
            case 10:
                managedObj = (WarningType)10;
                break;
            case 11:
                managedObj = (WarningType)11;
                break;
            case 12:
                managedObj = (WarningType)12;
                break;
            case 13:
                managedObj = (WarningType)13;
                break;
            case 14:
                managedObj = (WarningType)14;
                break;
        }
    }

    /// <summary>
    /// Converts the native command to a RevitAddInCommand proxy, then registers it for regression
    /// only when it is not an internal add-in and is reported as available for regression;
    /// otherwise nothing is added.
    /// </summary>
    internal static unsafe void addExternalCommandForRegression(ExternalCommand* externalCommand)
    {
        RevitAddInCommand externalCommandProxy = null;
        ConvertExternalCommand(externalCommand, ref externalCommandProxy);
        if (!AddInManagerUtils.getInstance().isInternalAddIn(externalCommandProxy)
           && AddInManagerUtils.getInstance().isAddInAvailableForRegression(externalCommandProxy))
        {
            AddInManagerUtils.getInstance().addAddInForRegression(externalCommandProxy);
        }
    }

    /// <summary>
    /// The converted value passes through local copies before reaching managedObj, so the caller's
    /// Guid is written only after ConvertGuidValue returns.
    /// </summary>
    internal static unsafe void ConvertNativeGuid(GUIDvalue* nativeObj, ref Guid managedObj)
    {
        Guid proxyObj = default(Guid);
        ConvertGuidValue(nativeObj, ref proxyObj);
        Guid guid = proxyObj;
        Guid proxyObj2 = guid;
        managedObj = proxyObj2;
    }

    /// <summary>
    /// Defined as the negation of EqualsItemKeyRecord, so the two helpers always give opposite
    /// answers for the same pair.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsItemKey(crs.ItemKey* b, crs.ItemRecord* x) => !EqualsItemKeyRecord(b, x);

    internal static unsafe void DestroyItemRecord(crs.ItemRecord* b)
    {
    }

    internal static unsafe void DestroyItemSlot(crs.ItemSlot* b)
    {
    }

    /// <summary>
    /// ReleaseItemNode is called only when the stored value is non-zero, so an empty box is
    /// skipped; the slot itself is not cleared here.
    /// </summary>
    internal static unsafe void ReleaseItemBoxPointer(crs.AllocatorRef* b)
    {
        ulong pVal = (ulong)(*(long*)b);
        if (pVal != 0ul)
        {
            ReleaseItemNode(pVal);
        }
    }

    /// <summary>
    /// Reads the GCHandle stored in the manifest slot and casts its target to RevitAddInManifest; a
    /// target of another type would make the cast throw.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe RevitAddInManifest GetRevitAddInManifest(ManifestHandle* b)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        return (RevitAddInManifest)((GCHandle)ptr).Target;
    }

    /// <summary>
    /// Frees the manifest's GCHandle and zeroes the slot, with the same release-once rule as
    /// ReleaseGcHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ReleaseManifestHandle(ManifestHandle* b)
    {
        IntPtr ptr = new IntPtr((void*)(*(long*)b));
        ((GCHandle)ptr).Free();
        *(long*)b = 0L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsFileRef(crs.FileRef* b, crs.FileEntry* x) => !EqualsFileRef(b, x);

    internal static unsafe void DestroyFileEntry(crs.FileEntry* b)
    {
    }

    /// <summary>
    /// This and the other Initialize* helpers below start a structure as empty by zeroing its first
    /// 8 bytes.
    /// </summary>
    internal static unsafe crs.ItemCollection* InitializeItemCollection(crs.ItemCollection* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe crs_impl.ImplHolder* InitializeImplHolder(crs_impl.ImplHolder* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe std.ChuHolder* InitializeChuHolder(std.ChuHolder* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe std.StorageSlot* InitializeChtHolder(std.StorageSlot* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe std.ValueHandle* InitializeListNodeHolder(std.ValueHandle* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe ElementId* IdentityElementIdPointer(ElementId* _Arg) => _Arg;

    /// <summary>
    /// Unlike ConvertNativeGuid, the caller supplies the proxy, which is left holding the converted
    /// value as well as managedObj.
    /// </summary>
    internal static unsafe void ConvertNativeGuidWithProxy(GUIDvalue* nativeObj, ref Guid proxyObj, ref Guid managedObj)
    {
        ConvertGuidValue(nativeObj, ref proxyObj);
        Guid guid = proxyObj;
        Guid proxyObj2 = guid;
        managedObj = proxyObj2;
    }

    internal static unsafe void DestroyItemWrapper(crs.ItemWrapper* b)
    {
    }

    internal static unsafe void DestroyItemKey(crs.ItemKey* b)
    {
    }

    internal static unsafe std.CiyHolder* InitializeCiyHolder(std.CiyHolder* b)
    {
        *(long*)b = 0L;
        return b;
    }

    /// <summary>
    /// The slot is reset by treating it as a CiyHolder, so both holder types share ResetCiyHolder.
    /// </summary>
    internal static unsafe std.StorageSlot* ResetChtHolder(std.StorageSlot* b)
    {
        ResetCiyHolder((std.CiyHolder*)b);
        return b;
    }

    /// <summary>
    /// Copies the node's first 8 bytes into e and returns e, not b.
    /// </summary>
    internal static unsafe std.ChuHolder* CopyCizToChuHolder(std.NodeBase* b, std.ChuHolder* e)
    {
        *(long*)e = *(long*)b;
        return e;
    }

    internal static unsafe std.NodeObject** CastItemBoxToNodePointer(crs.AllocatorRef* b)
    {
        return (std.NodeObject**)b;
    }

    /// <summary>
    /// Returns the stored node pointer; HasItemBoxNode below reports whether it is non-zero.
    /// </summary>
    internal static unsafe std.NodeObject* GetItemBoxNode(crs.AllocatorRef* b)
    {
        return *(std.NodeObject**)b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasItemBoxNode(crs.AllocatorRef* b)
    {
        return *(long*)b != 0L;
    }

    internal static unsafe crs.AllocatorRef* InitializeItemBox(crs.AllocatorRef* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe void DestroyFileRef(crs.FileRef* b)
    {
    }

    internal static unsafe std.ListHead* InitializeListHead(std.ListHead* b)
    {
        *(long*)b = 0L;
        return b;
    }

    /// <summary>
    /// The reset is delegated by treating the holder as a ListHead.
    /// </summary>
    internal static unsafe std.ValueHandle* ResetListNodeHolder(std.ValueHandle* b)
    {
        ResetListHead((std.ListHead*)b);
        return b;
    }

    /// <summary>
    /// Returns the address 32 bytes past the stored node pointer; for example, 0x1000 gives 0x1020.
    /// GetChtEndOffset applies the same offset.
    /// </summary>
    internal static unsafe ElementId* GetListNodeEndOffset(std.ValueHandle* b)
    {
        return (ElementId*)(*(long*)b + 32L);
    }

    internal static unsafe std.ValueHandle* CopyNodeStorageToListNode(std.PointerWrapper* b, std.ValueHandle* e)
    {
        *(long*)e = *(long*)b;
        return e;
    }

    /// <summary>
    /// Only the node pointer is stored; the _Plist argument is not kept. ConstructChtFromNode and
    /// ConstructCiyFromNode follow the same pattern.
    /// </summary>
    internal static unsafe std.ChuHolder* ConstructChuFromNode(std.ChuHolder* b, std.NodeLink* _Pnode, std.TreeNodeBase* _Plist)
    {
        *(std.NodeLink**)b = _Pnode;
        return b;
    }

    internal static unsafe std.StorageSlot* ConstructChtFromNode(std.StorageSlot* b, std.NodeLink* _Pnode, std.TreeNodeBase* _Plist)
    {
        *(std.NodeLink**)b = _Pnode;
        return b;
    }

    /// <summary>
    /// Converts straight into the caller's Guid with no intermediate copy.
    /// </summary>
    internal static unsafe void ConvertNativeGuidOut(GUIDvalue* nativeObj, ref Guid managedObj)
    {
        ConvertGuidValue(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The allocator handle is ignored; the node is released by DeleteNodeObject.
    /// </summary>
    internal static unsafe void DeallocateItemNode(crs.AllocatorHandle* _Al, std.NodeObject* _Ptr)
    {
        DeleteNodeObject(_Ptr);
    }

    /// <summary>
    /// The count and allocator are ignored, and the whole block is released by FreeMemory on its
    /// base address.
    /// </summary>
    internal static unsafe void DeallocateItemNodeArray(crs.AllocatorHandle* _Al, std.NodeObject* _Ptr, ulong _Count)
    {
        FreeMemory((void*)_Ptr);
    }

    /// <summary>
    /// Passes the element count to AllocateArray with 16 as the second argument and returns the
    /// block cast to a node pointer.
    /// </summary>
    internal static unsafe std.NodeObject* AllocateItemNodeArray(crs.AllocatorHandle* _Al, ulong _Count)
    {
        return (std.NodeObject*)AllocateArray(_Count, 16UL);
    }

    internal static unsafe void DestroyItemGroup(crs.ItemGroup* b)
    {
    }

    internal static unsafe crs.ItemGroup* InitializeItemGroup(crs.ItemGroup* b)
    {
        *(long*)b = 0L;
        return b;
    }

    internal static unsafe std.CiyHolder* ConstructCiyFromNode(std.CiyHolder* b, std.NodeLink* _Pnode, std.TreeNodeBase* _Plist)
    {
        *(std.NodeLink**)b = _Pnode;
        return b;
    }

    /// <summary>
    /// Two holders are equal when their stored 8-byte values match, so two empty (zeroed) holders
    /// compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsChtHolder(std.StorageSlot* b, std.StorageSlot* _Right) => (*(long*)b == *(long*)_Right);

    internal static unsafe std.StringSource* GetChtEndOffset(std.StorageSlot* b)
    {
        return (std.StringSource*)(*(long*)b + 32L);
    }

    internal static unsafe void NoOpDestroyListTag(std.TreeNodeBase* b, std.NodeLink* _Ptr)
    {
    }

    /// <summary>
    /// This and CastCizToCjeValue reinterpret the same address as another type; no data is read or
    /// converted.
    /// </summary>
    internal static unsafe std.TreeNodeBase* CastCizToListTag(std.NodeBase* b)
    {
        return (std.TreeNodeBase*)b;
    }

    internal static unsafe IteratorState* CastCizToCjeValue(std.NodeBase* b)
    {
        return (IteratorState*)b;
    }

}
