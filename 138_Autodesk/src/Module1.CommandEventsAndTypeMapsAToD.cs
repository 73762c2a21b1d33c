/*
 * Holds low-level pointer helpers and managed glue for the add-in and UI layer. The unsafe helpers
 * treat each handle, holder or slot as one 8-byte word. They read it, overwrite it, swap it, or
 * take it and zero the source. FreeIfAllocated and DestroyAndFreeNode both run DestroyTreeNode
 * before the block is released. The managed half maps add-in error codes to warning types,
 * forwards command events and observer registration, and turns proxy objects into public API
 * objects through a creator looked up in PublicAPIRuntimeMap. The Register...Map methods pair each
 * public type with its proxy type in PublicAPITypeMap, and each ..._Creator method builds a public
 * object around a proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal partial class Module1
{
    /// <summary>
    /// Copies only the first 8-byte word of source into target as one long, so a pointer-sized
    /// value moves and nothing it points to is copied. Returns target so the call can be used
    /// inside an expression.
    /// </summary>
    internal static unsafe std.StorageSlot* CopyValueTo(std.NodeBase* source, std.StorageSlot* target) {
            *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Returns the same address typed as AllocatorHandle*; nothing is read or written.
    /// </summary>
    internal static unsafe crs.AllocatorHandle* AsAllocatorHandle(crs.AllocatorRef* allocator) {
            return (crs.AllocatorHandle*)allocator;
    }

    /// <summary>
    /// Returns the same address typed as NodeObject**. This matches FreeIfAllocated, which also
    /// reads the allocator's first word as a node address.
    /// </summary>
    internal static unsafe std.NodeObject** AsNodeObjectArray(crs.AllocatorRef* allocator) {
            return (std.NodeObject**)allocator;
    }

    /// <summary>
    /// Reads the allocator's first 8-byte word as a node address. A zero word means nothing is
    /// held, and the method returns without touching anything.
    /// </summary>
    internal static unsafe void FreeIfAllocated(crs.AllocatorRef* allocator) {
            ulong address = (ulong)(*(long*)allocator);
            int allocated;
            if ((address == 0uL)) {
                allocated = 0;
            }
            else {
                allocated = 1;
            }
            // For a non-zero address the node is destroyed first, then the same pointer goes to
            // qbt, and only then is the word set to 0. A second call on the same allocator
            // therefore finds zero and does nothing.
            if ((0 != ((byte)(allocated)))) {
                long node = (long)(address);
                DestroyTreeNode((std.NodeBase*)node);
                qbt((void*)*(long*)allocator);
                *(long*)allocator = 0L;
            }
    }

    /// <summary>
    /// U1 marshals the result as a one-byte bool. The handles are equal only when their first
    /// 8-byte words match, so this compares stored addresses, not the values behind them.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ValuesEqual(std.ValueHandle* left, std.ValueHandle* _Right) {
            return (0 != ((byte)(((*(long*)left == *(long*)_Right) ? 1 : 0))));
    }

    /// <summary>
    /// Copies the wrapper's first word into the handle and returns the handle; the source keeps its
    /// value, so both now hold the same pointer.
    /// </summary>
    internal static unsafe std.ValueHandle* CopyValueSource(std.PointerWrapper* source, std.ValueHandle* target) {
              *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// The allocator argument is not read; only the node pointer is passed on, to oms.
    /// </summary>
    internal static unsafe void ReleaseNode(crs.AllocatorHandle* allocator, std.NodeObject* node) {
            oms(node);
    }

    /// <summary>
    /// Stores *_New_val into *_Val and returns what *_Val held before. *_New_val is left as it was.
    /// Example: *_Val = A and *_New_val = B leave both slots at B and return A.
    /// </summary>
    internal static unsafe std.NodeLink* ExchangeLink(std.NodeLink** _Val, std.NodeLink** _New_val) {
              long previous = *(long*)_Val;
              *(long*)_Val = *(long*)_New_val;
              return (std.NodeLink*)previous;
    }

    /// <summary>
    /// Writes the address of value into the handle's first word. The string itself is not copied,
    /// so the handle refers to value's storage.
    /// </summary>
    internal static unsafe std.StringHandle* AssignStringHandle(std.StringHandle* handle, AString* value) {
              *(long*)handle = (long)value;
              return handle;
    }

    /// <summary>
    /// Returns its argument unchanged; nothing is read or written.
    /// </summary>
    internal static unsafe std.TreeNodeBase* PassThroughTreeNode(std.TreeNodeBase* _Val) {
            return _Val;
    }

    /// <summary>
    /// The allocator is ignored, so this does exactly what DestroyTreeNode does for the node.
    /// </summary>
    internal static unsafe void DestroyNode(crs.AllocatorHandle* _Al, std.NodeObject* _Ptr) {
            DestroyTreeNode((std.NodeBase*)_Ptr);
    }

    /// <summary>
    /// Reinterprets the address as IteratorState*; AsIteratorProxy below does the same.
    /// </summary>
    internal static unsafe IteratorState* AsIteratorState(std.IteratorSource* source) {
            return (IteratorState*)source;
    }

    internal static unsafe std.TreeNodeBase* AsTreeNodeBase(std.NodeBase* node) {
            return (std.TreeNodeBase*)node;
    }

    /// <summary>
    /// Only p reaches qbt. The allocator and count arguments are ignored, so the block is released
    /// the same way whatever count the caller passes.
    /// </summary>
    internal static unsafe void DeallocateBlock(crs.AllocatorHandle* allocator, void* p, ulong count) {
            qbt(p);
    }

    /// <summary>
    /// Passes nObjects and the element size 16 to qbu, the same 16 that DestroyAndFreeNode hands to
    /// delete for one node. Returns the result typed as NodeObject*; the allocator argument is
    /// ignored.
    /// </summary>
    internal static unsafe std.NodeObject* AllocateNodes(crs.AllocatorHandle* allocator, ulong nObjects) {
            return (std.NodeObject*)qbu(nObjects, (ulong)(16));
    }

    internal static unsafe std.StringSource* PassThroughStringSource(std.StringSource* _Val) {
            return _Val;
    }

    /// <summary>
    /// Reinterprets the source address as AString* without reading it.
    /// </summary>
    internal static unsafe AString* AsStringValue(std.StringSource* _Val) {
            return (AString*)_Val;
    }

    internal static unsafe std.NodeLink** PassThroughLinkRef(std.NodeLink** _Arg) {
            return _Arg;
    }

    /// <summary>
    /// Does the same store as AssignStringHandle: only the address of _This_arg goes into the
    /// handle.
    /// </summary>
    internal static unsafe std.StringHandle* SetStringHandle(std.StringHandle* handle, AString* _This_arg) {
              *(long*)handle = (long)_This_arg;
              return handle;
    }

    internal static unsafe std.StringHandle* PassThroughStringHandle(std.StringHandle* _Arg) {
            return _Arg;
    }

    /// <summary>
    /// Overwrites *_Obj with *source. Any pointer _Obj held before is dropped without being
    /// released.
    /// </summary>
    internal static unsafe void CopyLinkRef(std.NodeLink** _Obj, std.NodeLink** source) {
            *(long*)_Obj = *(long*)source;
    }

    internal static unsafe std.NodeLink** PassThroughLinkSlot(std.NodeLink** _Arg) {
            return _Arg;
    }

    /// <summary>
    /// The allocator is ignored; this is the same call as DestroyNode.
    /// </summary>
    internal static unsafe void DestroyNodeOfAllocator(crs.AllocatorHandle* allocator, std.NodeObject* node) {
            DestroyTreeNode((std.NodeBase*)node);
    }

    /// <summary>
    /// Works like ExchangeLink, but the new value is read from a void* slot. It returns the old
    /// link and leaves *_New_val untouched.
    /// </summary>
    internal static unsafe std.NodeLink* ExchangeLinkPointer(std.NodeLink** _Val, void** _New_val) {
              long previous = *(long*)_Val;
              *(long*)_Val = *(long*)_New_val;
              return (std.NodeLink*)previous;
    }

    /// <summary>
    /// Does nothing; the link slot keeps its value.
    /// </summary>
    internal static unsafe void NoOpLinkRelease(std.NodeLink** _Obj) {
    }

    internal static unsafe std.TreeNodeBase* PassThroughTreeNodeRef(std.TreeNodeBase* _Val) {
            return _Val;
    }

    /// <summary>
    /// Returns the node's address typed as ListHandle*; AsListSource does the same for a
    /// ListSource.
    /// </summary>
    internal static unsafe std.ListHandle* AsListHandle(std.NodeBase* node) {
            return (std.ListHandle*)node;
    }

    /// <summary>
    /// Destroys the node through DestroyTreeNode, then releases its 16-byte block only when bit 0
    /// of flags is set. Flags 1 or 3 free it; 0 or 2 leave the storage in place. The same address
    /// is returned either way, and once freed it must not be used again.
    /// </summary>
    internal static unsafe void* DestroyAndFreeNode(std.NodeObject* node, uint flags) {
            DestroyTreeNode((std.NodeBase*)node);
            if ((0u != (flags & 1))) {
                delete((void*)node, (ulong)(16));
            }
            return (void*)node;
    }

    /// <summary>
    /// Destroys the node's contents but never releases its storage, unlike DestroyAndFreeNode with
    /// bit 0 set.
    /// </summary>
    internal static unsafe void DestroyNodeValue(std.NodeObject* node) {
            DestroyTreeNode((std.NodeBase*)node);
    }

    /// <summary>
    /// exactArgs is never read; it only selects this overload. The store is the same as in
    /// SetStringHandle.
    /// </summary>
    internal static unsafe std.StringHandle* SetStringHandleExact(std.StringHandle* handle, std._Exact_args_t exactArgs, AString* _This_arg) {
              *(long*)handle = (long)_This_arg;
              return handle;
    }

    internal static unsafe std.NodeLink** PassThroughLinkValue(std.NodeLink** _Val) {
            return _Val;
    }

    internal static unsafe std.NodeLink** PassThroughLinkArg(std.NodeLink** _Arg) {
            return _Arg;
    }

    internal static unsafe std.ListHandle* AsListSource(std.ListSource* source) {
            return (std.ListHandle*)source;
    }

    /// <summary>
    /// Returns whatever onr yields for the state, typed as uint; no logic is added here.
    /// </summary>
    internal static unsafe uint GetIteratorCount(IteratorState* _Al) {
            return onr(_Al);
    }

    /// <summary>
    /// Gives a node address the IteratorState* type that onr, onp and ony take.
    /// </summary>
    internal static unsafe IteratorState* AsIteratorState(std.NodeBase* node) {
            return (IteratorState*)node;
    }

    /// <summary>
    /// DestroyNode, DestroyNodeOfAllocator, DestroyNodeValue, DestroyAndFreeNode and
    /// FreeIfAllocated all end here. The one node address is passed to onp twice, typed once as
    /// TreeNodeBase* and once as IteratorState*.
    /// </summary>
    internal static unsafe void DestroyTreeNode(std.NodeBase* node) {
            onp((std.TreeNodeBase*)node, (IteratorState*)node);
    }

    /// <summary>
    /// Stores the string's address in the slot's first word and returns the slot.
    /// </summary>
    internal static unsafe std.StringSlot* SetStringSlot(std.StringSlot* slot, AString* _Arg) {
              *(long*)slot = (long)_Arg;
              return slot;
    }

    internal static unsafe IteratorState* AsIteratorProxy(std.IteratorSource* source) {
            return (IteratorState*)source;
    }

    /// <summary>
    /// Overwrites the node's first 8-byte word with the value ony returns for the same address.
    /// Whatever the word held before is discarded.
    /// </summary>
    internal static unsafe void ResetToSentinel(std.NodeBase* node) {
            *(long*)node = ony((IteratorState*)node);
    }

    /// <summary>
    /// Reads the handle's first word back as AString*, the reverse of the store done by
    /// SetStringHandle and AssignStringHandle.
    /// </summary>
    internal static unsafe AString* GetStringFromHandle(std.StringHandle* _Tuple) {
            return (AString*)*(long*)_Tuple;
    }

    internal static unsafe std.StringHandle* PassThroughStringHandleRef(std.StringHandle* _Arg) {
            return _Arg;
    }

    /// <summary>
    /// Same word copy as CopyLinkRef; *_Obj's previous value is overwritten without release.
    /// </summary>
    internal static unsafe void CopyLinkSlot(std.NodeLink** _Obj, std.NodeLink** source) {
            *(long*)_Obj = *(long*)source;
    }
    
    internal static unsafe IteratorState* PassThroughIteratorState(IteratorState* state) {
            return state;
    }

    /// <summary>
    /// This placement delete does nothing. The tag type is the only thing that tells the overloads
    /// of this file apart.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, bi.__clr_placement_new_t tag) {
    }
    
    /// <summary>
    /// Placement form: size is ignored and _Where is returned as given, so an object built this way
    /// lives in caller-owned memory and no allocation happens.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bi.__clr_placement_new_t tag) {
            return _Where;
    }
    /// <summary>
    /// Each listed error code returns one fixed warning. Not every pairing shares a name:
    /// AIE_MissingSection gives WT_MissingAssemblyName, and AIE_InvocationTargetException gives
    /// WT_ClassNotRegisteredForAPI.
    /// </summary>
    internal static Autodesk.RevitAddIns.WarningType ToWarningType(AddInError.ErrorType errorType) {
            switch (errorType) {
            case AddInError.ErrorType.AIE_MissingSection:
                return Autodesk.RevitAddIns.WarningType.WT_MissingAssemblyName;

            case AddInError.ErrorType.AIE_MissingField:
                return Autodesk.RevitAddIns.WarningType.WT_UnknownWarning;

            case AddInError.ErrorType.AIE_DuplicateId:
                return Autodesk.RevitAddIns.WarningType.WT_DuplicateId;

            case AddInError.ErrorType.AIE_ClassCastException:
                return Autodesk.RevitAddIns.WarningType.WT_ExceptionThrown;

            case AddInError.ErrorType.AIE_ClassNotFoundException:
                return Autodesk.RevitAddIns.WarningType.WT_AssemblyNotFound;

            case AddInError.ErrorType.AIE_IllegalAccessException:
                return Autodesk.RevitAddIns.WarningType.WT_AssemblyLoadError;

            case AddInError.ErrorType.AIE_InstantiationException:
                return Autodesk.RevitAddIns.WarningType.WT_InstantiationException;

            case AddInError.ErrorType.AIE_InvocationTargetException:
                return Autodesk.RevitAddIns.WarningType.WT_ClassNotRegisteredForAPI;

            case AddInError.ErrorType.AIE_BadClassName:
                return Autodesk.RevitAddIns.WarningType.WT_MissingClassName;

            case AddInError.ErrorType.AIE_NoException:
                return Autodesk.RevitAddIns.WarningType.WT_NoWarning;

            case AddInError.ErrorType.AIE_NoManifestFile:
                return Autodesk.RevitAddIns.WarningType.WT_MissingManifestFile;

            case AddInError.ErrorType.AIE_BadCancelHandling:
                return Autodesk.RevitAddIns.WarningType.WT_BadCancelHandling;

            case AddInError.ErrorType.AIE_MissingAssemblyWithinFolder:
                return Autodesk.RevitAddIns.WarningType.WT_MissingAssemblyWithinFolder;

            case AddInError.ErrorType.AIE_PossibleTextEncodingError:
                return Autodesk.RevitAddIns.WarningType.WT_PossibleTextEncodingError;

            case AddInError.ErrorType.AIE_UnsupportedAddIn:
                return Autodesk.RevitAddIns.WarningType.WT_UnsupportedAddIn;

            // Any code without a case returns WT_UnknownWarning, the same result as
            // AIE_MissingField, so every input yields a valid warning.
            default:
                return Autodesk.RevitAddIns.WarningType.WT_UnknownWarning;
            }
    }

    internal static unsafe void addExternalApplicationForRegression(ExternalApplication* externalApplication) {
        // Starts as default and is passed by reference to ooi together with the native
        // application. The checks below use whatever value it holds afterward.
        Autodesk.RevitAddIns.RevitAddInApplication revitAddInApplication = default;
        ooi(externalApplication, ref revitAddInApplication);
        // The add-in is added for regression only when it is not internal and
        // isAddInAvailableForRegression also accepts it; otherwise nothing happens. Each check
        // fetches the AddInManagerUtils instance again.
        if (!AddInManagerUtils.getInstance().isInternalAddIn(revitAddInApplication)) {
            if (AddInManagerUtils.getInstance().isAddInAvailableForRegression(revitAddInApplication)) {
                AddInManagerUtils.getInstance().addAddInForRegression(revitAddInApplication);
            }
        }
    }

    /// <summary>
    /// Divides the stored count by 10000 with integer division, truncating toward zero. Example:
    /// 25,000 becomes 2 and -25,000 becomes -2.
    /// </summary>
    internal static unsafe std.chrono.MillisecondsValue* ToMilliseconds(std.chrono.MillisecondsValue* result, std.chrono.DurationTicks* _Dur) {
              *(long*)result = *(long*)_Dur / (long)(10000);
              return result;
    }

    internal static unsafe FixedRecord18* PassThroughManifestRef(FixedRecord18* _Arg) {
            return _Arg;
    }

    /// <summary>
    /// The first word of entries is the base address, and each element is one 8-byte pointer slot,
    /// so n = 3 gives base + 24. There is no range check, so n must index an existing slot.
    /// </summary>
    internal static unsafe FixedRecord18* GetEntryAddress(EntryArray* entries, int n) {
            return (FixedRecord18*)((n * (long)(8)) + *(long*)entries);
    }
    
    /// <summary>
    /// Same arithmetic as GetEntryAddress over an ItemArray: slot n sits at base + n * 8.
    /// </summary>
    internal static unsafe FixedRecord58* GetItemAddress(ItemArray* items, int n) {
            return (FixedRecord58*)((n * (long)(8)) + *(long*)items);
    }

    /// <summary>
    /// Dereferences the slot to the stored ExternalApplication pointer. GetExternalApplicationSlot
    /// does exactly the same.
    /// </summary>
    internal static unsafe ExternalApplication* GetExternalApplication(FixedRecord58* slot) {
            return (ExternalApplication*)*(long*)slot;
    }

    internal static unsafe ExternalApplication* GetExternalApplicationSlot(FixedRecord58* slot) {
            return (ExternalApplication*)*(long*)slot;
    }

    /// <summary>
    /// Reads the slot's first word as the ExternalCommand pointer.
    /// </summary>
    internal static unsafe ExternalCommand* GetExternalCommand(FixedRecord59* slot) {
            return (ExternalCommand*)*(long*)slot;
    }
    
    /// <summary>
    /// Reads the handle's first word as the ContextDependency pointer; the handle keeps ownership.
    /// </summary>
    internal static unsafe ContextDependency* GetContextDependency(std.ContextDependencyHandle* handle) {
            return (ContextDependency*)*(long*)handle;
    }

    internal static unsafe AString* GetStringValue(std.StringBox* box) {
            return (AString*)*(long*)box;
    }

    /// <summary>
    /// Reads the holder's pointer without clearing it, unlike TakeManifest, so the holder still
    /// owns the manifest.
    /// </summary>
    internal static unsafe AddInManifest* GetAddInManifest(FixedRecord18* holder) {
            return (AddInManifest*)*(long*)holder;
    }

    /// <summary>
    /// Returns the raw stored count; ToMilliseconds and SetTicks write this same word.
    /// </summary>
    internal static unsafe long GetTicks(std.chrono.MillisecondsValue* value) {
            return *(long*)value;
    }

    /// <summary>
    /// Each char* argument is reinterpreted as ushort*, which has the same 16-bit width. All six go
    /// to pxf with target and fmt, with no checks or counting here.
    /// </summary>
    internal static unsafe void FormatStringWithArgs(AString* target, char* fmt, char* arg1, char* arg2, char* arg3, char* arg4, char* arg5, char* arg6) {
            pxf(target, fmt, (ushort*)arg1, (ushort*)arg2, (ushort*)arg3, (ushort*)arg4, (ushort*)arg5, (ushort*)arg6);
    }

    /// <summary>
    /// Subtracts the right word from the left and stores the difference in result. Example: 50,000
    /// minus 20,000 gives 30,000, which ToMilliseconds turns into 3.
    /// </summary>
    internal static unsafe std.chrono.DurationTicks* SubtractDurations(std.chrono.DurationTicks* result, std.chrono.DurationTicks* _Left, std.chrono.DurationTicks* _Right) {
              *(long*)result = *(long*)_Left - *(long*)_Right;
              return result;
    }

    /// <summary>
    /// Copies the long pointed to by _Val into the value's word and returns the value.
    /// </summary>
    internal static unsafe std.chrono.MillisecondsValue* SetTicks(std.chrono.MillisecondsValue* value, long* _Val) {
              *(long*)value = *_Val;
              return value;
    }

    internal static unsafe ContextDependency* PassThroughContextDependency2(ContextDependency* _Ptr) {
            return _Ptr;
    }

    internal static unsafe AString* PassThroughString(AString* _Ptr) {
            return _Ptr;
    }

    /// <summary>
    /// count is in 8-byte elements: count 4 moves 32 bytes. memmove handles overlapping ranges, and
    /// the trivial flag does not change the path.
    /// </summary>
    internal static unsafe void MoveMemory(void* toObj, void* fromObj, ulong count, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool trivial) {
            memmove(toObj, fromObj, count * (ulong)(8));
    }

    /// <summary>
    /// Returns the array's base address, the same result as GetEntryAddress(entries, 0).
    /// </summary>
    internal static unsafe FixedRecord18* GetEntryValue(EntryArray* entries) {
            return (FixedRecord18*)*(long*)entries;
    }

    /// <summary>
    /// Returns the item array's base address, the same as GetItemAddress(items, 0).
    /// </summary>
    internal static unsafe FixedRecord58* GetItemValue(ItemArray* items) {
            return (FixedRecord58*)*(long*)items;
    }

    /// <summary>
    /// Transfers ownership: the pointer is read first, then source is zeroed, then target is
    /// written. With target equal to source the holder ends up keeping the manifest, because the
    /// write comes after the clear.
    /// </summary>
    internal static unsafe FixedRecord18* MoveManifest(FixedRecord18* target, FixedRecord18* source) {
            AddInManifest* manifest; manifest = (AddInManifest*)*(long*)source;
            *(long*)source = 0L;
              *(long*)target = (long)manifest;
              return target;
    }

    /// <summary>
    /// Hands the manifest to the caller and leaves the holder at 0, so the holder no longer refers
    /// to it.
    /// </summary>
    internal static unsafe AddInManifest* TakeManifest(FixedRecord18* holder) {
              long manifest; manifest = (*(long*)holder);
              *(long*)holder = 0L;
              return (AddInManifest*)manifest;
    }
    internal static unsafe void delete(void* pointer, void* place, v.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// Returns the raw count stored in the duration's first word.
    /// </summary>
    internal static unsafe long GetDurationTicks(std.chrono.DurationTicks* duration) {
            return *(long*)duration;
    }

    /// <summary>
    /// Copies *_Val into the duration's word and returns the duration for chaining.
    /// </summary>
    internal static unsafe std.chrono.DurationTicks* SetDurationTicks(std.chrono.DurationTicks* duration, long* _Val) {
              *(long*)duration = *_Val;
              return duration;
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, v.__clr_placement_new_t tag) {
            return _Where;
    }
    internal static unsafe void delete(void* pointer, void* place, al.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, al.__clr_placement_new_t tag) {
            return _Where;
    }
    internal static unsafe void delete(void* pointer, void* place, bf.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bf.__clr_placement_new_t tag) {
            return _Where;
    }
    
    internal static unsafe void delete(void* pointer, void* place, bn.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bn.__clr_placement_new_t tag) {
            return _Where;
    }

    /// <summary>
    /// Forwards the journal string unchanged to ExternalCommandHelper.onJournalPlayback.
    /// </summary>
    internal static void onCustomRibbonButtonPlayBack(string journalStr) {
        UIFrameworkServices.ExternalCommandHelper.onJournalPlayback(journalStr);
    }
    internal static unsafe void delete(void* pointer, void* place, bt.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bt.__clr_placement_new_t tag) {
            return _Where;
    }
    internal static unsafe void delete(void* pointer, void* place, ae.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ae.__clr_placement_new_t tag) {
            return _Where;
    }
    internal static unsafe void delete(void* pointer, void* place, bs.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bs.__clr_placement_new_t tag) {
            return _Where;
    }

    /// <summary>
    /// Passes the wrapper's address, reinterpreted as ATaskDialog* without any offset, to qof.
    /// </summary>
    internal static unsafe void DisposeTaskDialog(az.APITaskDialogWrapper* dialog) {
            qof((ATaskDialog*)dialog);
    }

    /// <summary>
    /// Returns the observer and zeroes the holder, so from then on the caller, not the holder,
    /// refers to it.
    /// </summary>
    internal static unsafe ATaskDialogObserver* TakeTaskDialogObserver(FixedRecord12* holder) {
            long observer; observer = (*(long*)holder);
            *(long*)holder = 0L;
              return (ATaskDialogObserver*)observer;
    }

    /// <summary>
    /// Stores p in the holder. A pointer already there is overwritten without being released.
    /// </summary>
    internal static unsafe FixedRecord12* SetTaskDialogObserver(FixedRecord12* holder, ATaskDialogObserver* p) {
              *(long*)holder = (long)p;
              return holder;
    }

    /// <summary>
    /// Reads the holder's first word as the ATaskDialogImpl pointer.
    /// </summary>
    internal static unsafe ATaskDialogImpl* GetTaskDialogImpl(FixedRecord11* holder) {
            return (ATaskDialogImpl*)*(long*)holder;
    }

    /// <summary>
    /// Writes the 16-bit condition into the first 2 bytes of target; U2 marshals the char as a
    /// 2-byte value.
    /// </summary>
    internal static unsafe BlockTimerCondition* SetBlockTimerCondition(BlockTimerCondition* target, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char condition) {
              *(char*)target = condition;
              return target;
    }

    /// <summary>
    /// Passes sender, the native args, the managed args and the handler delegate unchanged to osc
    /// and returns its code. RaiseExecuted and RaiseBeforeExecuted do the same through ose and osf.
    /// </summary>
    internal static unsafe EventReturnCode.Enum RaiseCanExecute(object sender, CanExecuteEventArgs* eventArgs, Autodesk.Revit.UI.Events.CanExecuteEventArgs pManagedArgs, System.Delegate handlers) {
            return osc(sender, eventArgs, pManagedArgs, handlers);
    }

    internal static unsafe EventReturnCode.Enum RaiseExecuted(object sender, ExecutedEventArgs* eventArgs, Autodesk.Revit.UI.Events.ExecutedEventArgs pManagedArgs, System.Delegate handlers) {
            return ose(sender, eventArgs, pManagedArgs, handlers);
    }

    internal static unsafe EventReturnCode.Enum RaiseBeforeExecuted(object sender, BeforeExecutedEventArgs* eventArgs, Autodesk.Revit.UI.Events.BeforeExecutedEventArgs pManagedArgs, System.Delegate handlers) {
            return osf(sender, eventArgs, pManagedArgs, handlers);
    }

    /// <summary>
    /// Register and Unregister for the root both take their first argument from qpr. qpn is called
    /// to register and qpm to unregister, each with the same id and observer.
    /// </summary>
    internal static unsafe void RegisterObserverForRoot(ObserverId id, ObserverHandle* pObserver) {
            qpn(qpr(), id, pObserver);
    }

    internal static unsafe void UnregisterObserverForRoot(ObserverId id, ObserverHandle* pObserver) {
            qpm(qpr(), id, pObserver);
    }

    /// <summary>
    /// Same pair as above, with qpq supplying the first argument.
    /// </summary>
    internal static unsafe void RegisterObserverForSecondary(ObserverId id, ObserverHandle* pObserver) {
            qpn(qpq(), id, pObserver);
    }

    internal static unsafe void UnregisterObserverForSecondary(ObserverId id, ObserverHandle* pObserver) {
            qpm(qpq(), id, pObserver);
    }

    /// <summary>
    /// Same pair, with qps supplying the first argument.
    /// </summary>
    internal static unsafe void RegisterObserverForTertiary(ObserverId id, ObserverHandle* pObserver) {
            qpn(qps(), id, pObserver);
    }

    internal static unsafe void UnregisterObserverForTertiary(ObserverId id, ObserverHandle* pObserver) {
            qpm(qps(), id, pObserver);
    }

    /// <summary>
    /// Zeroes the holder's word. Any BlockTimer it referred to is not released here.
    /// </summary>
    internal static unsafe FixedRecord22* ClearBlockTimerHandle(FixedRecord22* holder) {
              *(long*)holder = 0L;
              return holder;
    }

    /// <summary>
    /// Reads the holder's pointer without clearing it; GetBlockTimerSlot is identical.
    /// </summary>
    internal static unsafe BlockTimer* GetBlockTimer(FixedRecord22* holder) {
            return (BlockTimer*)*(long*)holder;
    }

    internal static unsafe BlockTimer* GetBlockTimerSlot(FixedRecord22* holder) {
            return (BlockTimer*)*(long*)holder;
    }
    internal static unsafe void delete(void* pointer, void* place, bk.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bk.__clr_placement_new_t tag) {
            return _Where;
    }

    /// <summary>
    /// Registers creator for proxyType in the runtime map and returns initializer unchanged, so
    /// several registrations can be written on one initializer.
    /// </summary>
    internal static unsafe PublicAPIMapsInitializer* RegisterRuntimeMap(PublicAPIMapsInitializer* initializer, System.Type proxyType, PublicAPICreator creator) {
            PublicAPIRuntimeMap.registerPublicRuntimeMap(proxyType, creator);
            return initializer;
    }

    /// <summary>
    /// Pairs publicType with proxyType in the type map and returns the same initializer.
    /// </summary>
    internal static unsafe PublicAPIMapsInitializer* RegisterTypeMap(PublicAPIMapsInitializer* initializer, System.Type publicType, System.Type proxyType) {
            PublicAPITypeMap.registerPublicTypeMap(publicType, proxyType);
            return initializer;
    }

    /// <summary>
    /// Receives the proxy as object and wraps it in a new public UIControlledApplication; each call
    /// makes a fresh wrapper.
    /// </summary>
    internal static object UIControlledApplication_UIControlledApplicationProxy_Creator(object pProxy) {
            return new Autodesk.Revit.UI.UIControlledApplication(pProxy);
    }

    /// <summary>
    /// Pairs the UIControlledApplication proxy type with the public UIControlledApplication type in
    /// the type map.
    /// </summary>
    internal static void RegisterUIControlledApplicationMap() {
            System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIControlledApplicationProxy);
            // The public type goes first and the proxy type second, the same order as every
            // Register...Map below.
            PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIControlledApplication), proxyType);
    }

    internal static void ConvertUIApplicationToPublic(Autodesk.Revit.Proxy.UI.UIApplicationProxy pProxyObj, ref Autodesk.Revit.UI.UIApplication pPublicObj) {
            ConvertUIApplicationProxy(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// The tag is never read; it only selects this overload, which behaves like the one above.
    /// </summary>
    internal static void ConvertUIApplicationToPublic(Autodesk.Revit.Proxy.UI.UIApplicationProxy pProxyObj, ref Autodesk.Revit.UI.UIApplication pPublicObj, _api_publictype_tag_commontype tag) {
            ConvertUIApplicationProxy(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// A null proxy gives a null result. If no creator is registered, pPublicObj is left at
    /// whatever the caller passed in.
    /// </summary>
    internal static void ConvertUIApplicationProxy(Autodesk.Revit.Proxy.UI.UIApplicationProxy pProxyObj, ref Autodesk.Revit.UI.UIApplication pPublicObj) {
            if (null == pProxyObj) {
                pPublicObj = null;
            }
            else {
                PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
                if (null != creator) {
                    // The as-cast yields null when the creator returns something other than a
                    // UIApplication.
                    pPublicObj = (creator(pProxyObj) as Autodesk.Revit.UI.UIApplication);
                }
            }
    }

    internal static unsafe void apiUIManagedDocumentRaiseOnEvent(RevitEventArgs* eventArgs) {
    }

    /// <summary>
    /// Forwards to ConvertDocumentProxyToPublic, which does the null and creator handling.
    /// </summary>
    internal static void ConvertDocumentToPublic(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj) {
            ConvertDocumentProxyToPublic(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertRevitCommandIdToPublic(Autodesk.Revit.Proxy.UI.RevitCommandIdProxy pProxyObj, ref Autodesk.Revit.UI.RevitCommandId pPublicObj) {
            ConvertRevitCommandIdProxyToPublic(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Forwards to the tagged overload with a default tag; the value is copied as is.
    /// </summary>
    internal static void ConvertBoolToPublic([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pProxyObj, ref bool pPublicObj) {
            ConvertBoolToPublic(pProxyObj, ref pPublicObj, default (_api_publictype_tag_implicit));
    }

    internal static void ConvertBoolToProxy([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pPublicObj, ref bool pProxyObj) {
            ConvertBoolToProxy(pPublicObj, ref pProxyObj, default (_api_publictype_tag_implicit));
    }

    /// <summary>
    /// Forwards to the core converter with a default ICollection tag.
    /// </summary>
    internal static void ConvertElementIdCollectionToPublic(System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj, ref System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> pPublicObj) {
            ConvertElementIdCollectionToPublicCore(pProxyObj, ref pPublicObj, default (_api_publictype_tag_icollection));
    }

    internal static void ConvertDocumentToPublic(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj, _api_publictype_tag_commontype tag) {
            ConvertDocumentProxyToPublic(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertRevitCommandIdToPublic(Autodesk.Revit.Proxy.UI.RevitCommandIdProxy pProxyObj, ref Autodesk.Revit.UI.RevitCommandId pPublicObj, _api_publictype_tag_commontype tag) {
            ConvertRevitCommandIdProxyToPublic(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// A bool needs no mapping, so the value is copied straight across.
    /// </summary>
    internal static void ConvertBoolToPublic([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool proxyObj, ref bool publicObj, _api_publictype_tag_implicit tag) {
            publicObj = proxyObj;
    }

    /// <summary>
    /// Same direct copy, from public to proxy.
    /// </summary>
    internal static void ConvertBoolToProxy([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool publicObj, ref bool proxyObj, _api_publictype_tag_implicit tag) {
            proxyObj = publicObj;
    }

    internal static void ConvertElementIdCollectionToPublicCore(System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyCollection, ref System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> publicCollection, _api_publictype_tag_icollection tag) {
            Autodesk.Revit.DB.ElementId elementId = default (Autodesk.Revit.DB.ElementId);
            // A null collection gives null, while an empty one gives a new empty List.
            if (null == proxyCollection) {
                publicCollection = null;
            }
            else {
                // Preallocates to the proxy count and keeps the source's enumeration order.
                publicCollection = new System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>(proxyCollection.Count);
                System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.DB.ElementIdProxy> itr = proxyCollection.GetEnumerator();
                // The using disposes the enumerator even if llc throws partway through.
                using (itr) 
                while (itr.MoveNext()) {
                    Autodesk.Revit.Proxy.DB.ElementIdProxy curr = itr.Current;
                    // Reset before each call, so an element that llc leaves unset is added as null
                    // rather than as the previous id.
                    elementId = null;
                    llc(curr, ref elementId);
                    publicCollection.Add(elementId);
                }
            }
        }

    /// <summary>
    /// Same pattern as ConvertUIApplicationProxy: null maps to null, a missing creator leaves the
    /// ref unchanged, and a result of the wrong type becomes null.
    /// </summary>
    internal static void ConvertDocumentProxyToPublic(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj) {
            if (null == pProxyObj) {
                pPublicObj = null;
            }
            else {
                PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
                if (null != creator) {
                    pPublicObj = (creator(pProxyObj) as Autodesk.Revit.DB.Document);
                }
            }
        }

    /// <summary>
    /// Same creator lookup, cast to RevitCommandId.
    /// </summary>
    internal static void ConvertRevitCommandIdProxyToPublic(Autodesk.Revit.Proxy.UI.RevitCommandIdProxy pProxyObj, ref Autodesk.Revit.UI.RevitCommandId pPublicObj) {
            if (null == pProxyObj) {
                pPublicObj = null;
            }
            else {
                PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
                if (null != creator) {
                    pPublicObj = (creator(pProxyObj) as Autodesk.Revit.UI.RevitCommandId);
                }
            }
        }
    internal static unsafe void delete(void* pointer, void* place, aw.__clr_placement_new_t tag) {
    }
    
    internal static unsafe void* PlacementNew(ulong size, void* _Where, aw.__clr_placement_new_t tag) {
            return _Where;
    }

    /// <summary>
    /// Wraps the proxy object in a new public AToastNotification.
    /// </summary>
    internal static object AToastNotification_AToastNotificationProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.AToastNotification(pProxy);
    }

    /// <summary>
    /// Pairs AToastNotification with its proxy type; the other Register...Map methods below follow
    /// the same shape.
    /// </summary>
    internal static void RegisterAToastNotificationMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.AToastNotificationProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.AToastNotification), proxyType);
    }

    internal static object AddLinkDialog_AddLinkDialogProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.AddLinkDialog(pProxy);
    }

    internal static void RegisterAddLinkDialogMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.AddLinkDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.AddLinkDialog), proxyType);
    }

    /// <summary>
    /// Registers only the type pair for UIThemeManager.
    /// </summary>
    internal static void RegisterUIThemeManagerMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIThemeManagerProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIThemeManager), proxyType);
    }

    internal static object ApplicationClosingEventArgs_ApplicationClosingEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.ApplicationClosingEventArgs(pProxy);
    }

    internal static void RegisterApplicationClosingEventArgsMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ApplicationClosingEventArgs), proxyType);
    }

    internal static object ColorSelectionDialog_ColorSelectionDialogProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.ColorSelectionDialog(pProxy);
    }

    internal static void RegisterColorSelectionDialogMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ColorSelectionDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ColorSelectionDialog), proxyType);
    }

    internal static object MenuItem_MenuItemProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.MenuItem(pProxy);
    }

    internal static void RegisterMenuItemMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.MenuItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.MenuItem), proxyType);
    }

    internal static object CommandMenuItem_CommandMenuItemProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.CommandMenuItem(pProxy);
    }

    internal static void RegisterCommandMenuItemMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.CommandMenuItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.CommandMenuItem), proxyType);
    }

    internal static object SubMenuItem_SubMenuItemProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.SubMenuItem(pProxy);
    }

    internal static void RegisterSubMenuItemMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SubMenuItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SubMenuItem), proxyType);
    }

    internal static object SeparatorItem_SeparatorItemProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.SeparatorItem(pProxy);
    }

    internal static void RegisterSeparatorItemMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SeparatorItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SeparatorItem), proxyType);
    }

    internal static object ContextMenu_ContextMenuProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.ContextMenu(pProxy);
    }

    internal static void RegisterContextMenuMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ContextMenuProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ContextMenu), proxyType);
    }

    /// <summary>
    /// Converts in the public-to-proxy direction. A null input gives a null proxy.
    /// </summary>
    internal static void ConvertContextMenuCreatorToProxy(Autodesk.Revit.UI.IContextMenuCreator pPublic, ref Autodesk.Revit.Proxy.UI.IContextMenuCreatorBase pProxy) {
        if (pPublic == null) {
            pProxy = null;
        }
        else {
            // An object that already implements IContextMenuCreatorProxy supplies its own proxy,
            // so it is not wrapped a second time.
            Autodesk.Revit.UI.IContextMenuCreatorProxy internalObj = (pPublic as Autodesk.Revit.UI.IContextMenuCreatorProxy);
            if (null != internalObj) {
                pProxy = internalObj.getProxyAsIContextMenuCreatorBase();
            }
            else {
                // Any other implementation is wrapped by MapOfManagedWrapperCreators against the
                // IContextMenuCreator interface. The as-cast makes pProxy null if the wrapper is
                // not an IContextMenuCreatorBase.
                var proxyInterface = typeof(Autodesk.Revit.UI.IContextMenuCreator);
                pProxy = (MapOfManagedWrapperCreators.createManagedWrapper(pPublic, proxyInterface) as Autodesk.Revit.Proxy.UI.IContextMenuCreatorBase);
            }
        }
    }

    internal static object ContextMenuManager_ContextMenuManagerProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.ContextMenuManager(pProxy);
    }

    internal static void RegisterContextMenuManagerMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ContextMenuManagerProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ContextMenuManager), proxyType);
    }

    internal static object DialogBoxShowingEventArgs_DialogBoxShowingEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs(pProxy);
    }

    internal static void RegisterDialogBoxShowingMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs), proxyType);
    }

    internal static object MessageBoxShowingEventArgs_MessageBoxShowingEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.MessageBoxShowingEventArgs(pProxy);
    }

    internal static void RegisterMessageBoxShowingMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.MessageBoxShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.MessageBoxShowingEventArgs), proxyType);
    }

    internal static object TaskDialogShowingEventArgs_TaskDialogShowingEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs(pProxy);
    }

    internal static void RegisterTaskDialogShowingMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.TaskDialogShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs), proxyType);
    }

    /// <summary>
    /// The DialogOptionsBase pair lives under DB.DialogOptions rather than UI, but it is registered
    /// the same way.
    /// </summary>
    internal static object DialogOptionsBase_DialogOptionsBaseProxy_Creator(object pProxy) {
        return new Autodesk.Revit.DB.DialogOptions.DialogOptionsBase(pProxy);
    }

    internal static void RegisterDialogOptionsBaseMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.DialogOptionsBase), proxyType);
    }

    internal static object DisplayingOptionsDialogEventArgs_DisplayingOptionsDialogEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs(pProxy);
    }

    internal static void RegisterDisplayingOptionsDialogMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs), proxyType);
    }

    /// <summary>
    /// Registers the DocTestHandlersUtil type pair only.
    /// </summary>
    internal static void RegisterDocTestHandlersUtilMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.DocTestHandlersUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DocTestHandlersUtil), proxyType);
    }

    internal static void RegisterDocTranslateUIUtilMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.DocTranslateUIUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DocTranslateUIUtil), proxyType);
    }

    internal static object DockableFrameFocusChangedEventArgs_DockableFrameFocusChangedEventArgsProxy_Creator(object pProxy) {
        return new Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs(pProxy);
    }

    internal static void RegisterDockableFrameFocusChangedMap() {
        System.Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs), proxyType);
    }
}
