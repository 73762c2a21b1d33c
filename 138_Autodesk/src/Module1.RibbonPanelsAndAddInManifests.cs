/*
 * Lists the ribbon panels that the Revit API has registered for a given ribbon tab, and supplies a
 * large set of small static wrappers over native memory. Many wrappers treat the first eight bytes
 * at a pointer as a stored address: they read it, overwrite it and return the same pointer for
 * chaining, or hand it to a release routine and then zero it. The array allocators work in three
 * steps. They check a count against a per-type bound, multiply it by a fixed element size, and
 * then use lgb for 4096 bytes or more, @new for smaller sizes, and null for zero bytes. GUID and
 * string-collection helpers move values between native structures and managed Guid or
 * ICollection<string> objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
  #region Helpers
  // Returns list of ribbon panels available via Revit API in the given ribbon tab
  internal static List<Autodesk.Revit.UI.RibbonPanel> GetPanelsForTab(Autodesk.Windows.RibbonTab targetTab)
  {
    // A null tab gives null, not an empty list, so callers must handle both null and an empty
    // result.
    if (targetTab == null)
      return null;

    var panelList = new List<Autodesk.Revit.UI.RibbonPanel>();
    // The dictionary is keyed by tab Id. The entry for a key is a keyed collection whose Values
    // are the RibbonPanel objects registered for that tab.
    var tabItemsDict = Autodesk.Revit.UI.UIApplication.RibbonItemDictionary;
    // A tab whose Id has no entry has no panels registered through the Revit API, so the list
    // stays empty.
    if (!tabItemsDict.ContainsKey(targetTab.Id))
      return panelList;
    // The panels are copied into a new List, so adding or removing entries in the returned list
    // leaves the application's dictionary unchanged.
    foreach (var ribbonPanel in tabItemsDict[targetTab.Id].Values)
    {
      panelList.Add(ribbonPanel);
    }
    return panelList;
  }
  #endregion helpers

  /// <summary>
  /// The pointer is reinterpreted as IPostCommandHandler* with no adjustment before qdc receives
  /// it.
  /// </summary>
  internal unsafe static void ReleaseNativePostCommandHandler(bv.PostCommandHandler* from) => qdc((IPostCommandHandler*)from);

  internal unsafe static AString* CopyNativeString(std.StringBox* pThis, AString* t) => meu(pThis, t);

  internal unsafe static ContextDependency* CopyNativeContextDependency(std.ContextDependencyHandle* pThis, ContextDependency* t) => mew(pThis, t);

  /// <summary>
  /// mbq writes into a local first, and the result is assigned to managedObj afterwards, so
  /// managedObj keeps its old value if mbq does not return normally.
  /// </summary>
  internal unsafe static void GuidFromNative(GUIDvalue* nativeObj, ref Guid managedObj)
  {
    Guid value = default(Guid);
    mbq(nativeObj, ref value);
    Guid value2 = value;
    managedObj = value2;
  }

  internal unsafe static void StringCollectionToNative(ICollection<string> managedObj, crs_impl.azo* nativeObj, AString* nullNotAllowedParamName, FunctionIdProxy functionIdProxy)
  {
    // mfb is handed a fresh local that is dropped when the method returns, so nothing written to
    // it reaches the caller.
    ICollection<string> proxyCollection = null;
    mfb(managedObj, ref proxyCollection, nativeObj, nullNotAllowedParamName, functionIdProxy);
  }

  internal unsafe static KeyboardShortcut* ReadKeyboardShortcut(FixedRecord124* pThis)
  {
    // The first eight bytes of the record are read as the address of the KeyboardShortcut.
    // WriteKeyboardShortcut stores that same address.
    return (KeyboardShortcut*)*(ulong*)pThis;
  }

  internal unsafe static FixedRecord124* WriteKeyboardShortcut(FixedRecord124* pThis, KeyboardShortcut* p)
  {
    *(ulong*)pThis = (ulong)p;
    // Only the address is stored, with no copy of the shortcut. The record's pointer is returned
    // so calls can be chained.
    return pThis;
  }

  internal unsafe static FixedRecord116* WritePostCommandHandler(FixedRecord116* pThis, IPostCommandHandler* p)
  {
    *(ulong*)pThis = (ulong)p;
    return pThis;
  }

  internal unsafe static FixedRecord112* WriteDropHandler(FixedRecord112* pThis, IDropHandler* p)
  {
    *(ulong*)pThis = (ulong)p;
    return pThis;
  }

  internal unsafe static void ReleaseReadHandle(bab* pThis)
  {
    // The stored address is passed to mfo, and the slot is then zeroed so that later reads through
    // GetReadSlog return null instead of the released address.
    mfo((SlogRL.Read*)*(ulong*)pThis);
    *(ulong*)pThis = 0uL;
  }

  internal unsafe static void ReleaseDpHandle(bac* pThis)
  {
    // Same pattern as ReleaseReadHandle: mfq receives the stored address, then the slot is cleared
    // to zero.
    mfq((SlogRL.DP*)*(ulong*)pThis);
    *(ulong*)pThis = 0uL;
  }

  internal unsafe static crs_impl.azo* ClearNativeStringCollection(crs_impl.azo* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  internal unsafe static AddInManifest* GetManifestHandle(FixedRecord18* pThis)
  {
    // GetManifestHandle and PeekManifestHandle read the same eight bytes and return the same
    // value. Neither changes the record.
    return (AddInManifest*)*(ulong*)pThis;
  }

  internal unsafe static AddInManifest* PeekManifestHandle(FixedRecord18* pThis)
  {
    return (AddInManifest*)*(ulong*)pThis;
  }

  internal unsafe static void DeleteAddInManifest(FixedRecord18* pThis)
  {
    AddInManifest* ptr = (AddInManifest*)*(ulong*)pThis;
    // An empty record (zero address) skips the teardown, but the slot is still zeroed on both
    // paths.
    if (ptr != null)
    {
      qcq(ptr);
      // qcq runs before the block is freed, and the free is given a size of 112 bytes, the same
      // size DestroyAddInManifest uses.
      delete(ptr, 112uL);
    }
    *(ulong*)pThis = 0uL;
  }

  internal unsafe static FixedRecord18* SetAddInManifest(FixedRecord18* pThis, AddInManifest* p)
  {
    *(ulong*)pThis = (ulong)p;
    return pThis;
  }

  internal unsafe static FixedRecord59* OffsetCommandSlot(bai* pThis, int n)
  {
    // The base address is read from the first eight bytes of the bai record, and n selects an
    // 8-byte slot from it. Example: base 0x2000 and n = 3 give 0x2018. A negative n lands before
    // the base.
    return (FixedRecord59*)(n * 8L + *(long*)pThis);
  }

  internal unsafe static ExternalCommand* ReadExternalCommand(FixedRecord59* pThis)
  {
    return (ExternalCommand*)*(ulong*)pThis;
  }

  internal unsafe static void ReleaseContextDependencies(std.ContextDependencyHandle* pThis)
  {
    mfw(pThis);
  }

  internal unsafe static void ReleaseAStrings(std.StringBox* pThis)
  {
    mfz(pThis);
  }

  internal unsafe static crs.zd* NullifyZdHandle(crs.zd* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  internal unsafe static std.ban* InitIteratorNode(std.ban* pThis, std.bao* A_0, std.bap* A_1)
  {
    *(ulong*)pThis = (ulong)A_0;
    return pThis;
  }

  internal unsafe static void* DestroyAddInManifest(AddInManifest* p, uint flags)
  {
    // qcq always runs. Bit 0 of flags decides whether the 112-byte block is also freed. Example:
    // flags 0 tears down in place, while flags 1 (or 3) also deletes. The original pointer is
    // returned either way.
    qcq(p);
    if ((flags & 1) != 0)
    {
      delete(p, 112uL);
    }
    return p;
  }

  internal unsafe static std.bar* InitListNodeIterator(std.bar* pThis, std.bao* A_0, std.bap* A_1)
  {
    *(ulong*)pThis = (ulong)A_0;
    return pThis;
  }

  internal unsafe static AString* IdentityAString(AString* _Arg)
  {
    return _Arg;
  }

  internal unsafe static void FormatNativeStringEight(AString* target, char* fmt, uint p1, char* p2, char* p3, char* p4, char* p5, char* p6, char* p7)
  {
    // The char* arguments are reinterpreted as ushort* for pxf, and p1 is passed as an unsigned
    // integer, so fmt must expect a number in that position.
    pxf(target, fmt, p1, (ushort*)p2, (ushort*)p3, (ushort*)p4, (ushort*)p5, (ushort*)p6, (ushort*)p7);
  }

  internal unsafe static AString* PassThroughAString(AString* _Arg)
  {
    return _Arg;
  }

  internal unsafe static ContextDependency* PassThroughContextDependency(ContextDependency* _Arg)
  {
    return _Arg;
  }

  internal unsafe static void FormatNativeStringThree(AString* target, char* fmt, char* p1, char* p2)
  {
    pxf(target, fmt, (ushort*)p1, (ushort*)p2);
  }

  internal unsafe static void ConvertGuidViaProxy(GUIDvalue* pNativeObj, ref Guid pProxyObj, ref Guid pPublicObj)
  {
    // mbq fills pProxyObj, and its value is then copied into pPublicObj, so both references end up
    // holding the same Guid.
    mbq(pNativeObj, ref pProxyObj);
    Guid pPublicObj2 = pProxyObj;
    pPublicObj = pPublicObj2;
  }

  internal unsafe static void FormatNativeStringFour(AString* target, char* fmt, char* p1, char* p2, char* p3)
  {
    pxf(target, fmt, (ushort*)p1, (ushort*)p2, (ushort*)p3);
  }

  internal unsafe static void FormatNativeStringTwo(AString* target, char* fmt, char* p)
  {
    pxf(target, fmt, (ushort*)p);
  }

  internal unsafe static std.bbf** GetHandlePointerRef(crs.bbe* pThis)
  {
    return (std.bbf**)pThis;
  }

  internal unsafe static std.bbf* ReadHandleValue(crs.bbe* pThis)
  {
    return (std.bbf*)*(ulong*)pThis;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool HasHandleValue(crs.bbe* pThis)
  {
    int value;
    // Returns true for any nonzero stored address and false for zero. The value goes to callers as
    // a one-byte boolean, as the MarshalAs attribute sets.
    if (*(ulong*)pThis != 0)
    {
      int num = 1;
      value = num;
    }
    else
    {
      value = 0;
    }
    return (byte)value != 0;
  }

  internal unsafe static crs.bbe* ClearHandle(crs.bbe* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  internal unsafe static SlogRL.Read* GetReadSlog(bab* pThis)
  {
    return (SlogRL.Read*)*(ulong*)pThis;
  }

  internal unsafe static SlogRL.DP* GetDpPointer(bac* pThis)
  {
    return (SlogRL.DP*)*(ulong*)pThis;
  }

  internal unsafe static std.bbr* InitNodeList(std.bbr* pThis, std.bao* _Pnode, std.bap* _Plist)
  {
    *(ulong*)pThis = (ulong)_Pnode;
    return pThis;
  }

  internal unsafe static FixedRecord59* ReadCommandSlot(bai* pThis)
  {
    return (FixedRecord59*)*(ulong*)pThis;
  }

  internal unsafe static std.bbg* CastToContextDependencyBase(std.ContextDependencyHandle* pThis)
  {
    return (std.bbg*)pThis;
  }

  internal unsafe static std.bbg* AsContextDependencyBase(std.ContextDependencyHandle* pThis)
  {
    return (std.bbg*)pThis;
  }

  internal unsafe static std.bbi* ReturnFirstAllocator(std.bbi* pThis, std.bbi* _Al)
  {
    // _Al is ignored and the first allocator pointer is returned unchanged.
    return pThis;
  }

  internal unsafe static std.bbi* CastToStringAllocator(std.StringBox* pThis)
  {
    return (std.bbi*)pThis;
  }

  internal unsafe static std.bbi* AsStringAllocator(std.StringBox* pThis)
  {
    return (std.bbi*)pThis;
  }

  internal unsafe static std.ln** GetLinkPointerRef(crs.js* pThis)
  {
    return (std.ln**)pThis;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool HasLinkValue(crs.js* pThis)
  {
    int value;
    if (*(ulong*)pThis != 0)
    {
      int num = 1;
      value = num;
    }
    else
    {
      value = 0;
    }
    // Same test as HasHandleValue, applied to a crs.js record: a nonzero first eight bytes gives
    // true.
    return (byte)value != 0;
  }

  internal unsafe static crs.js* ClearLinkValue(crs.js* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  [SpecialName]
  internal unsafe static std.bbi* AssignAllocator(std.bbi* pThis, std.bbi* other)
  {
    // Nothing is copied from other. The call only returns pThis.
    return pThis;
  }

  [SpecialName]
  internal unsafe static std.azs* AssignAzs(std.azs* pThis, std.azs* other)
  {
    return pThis;
  }

  [SpecialName]
  internal unsafe static std.azr* AssignAzr(std.azr* pThis, std.azr* other)
  {
    return pThis;
  }

  internal unsafe static bool* IdentityBoolPointer(bool* _Arg)
  {
    return _Arg;
  }

  internal unsafe static ExternalCommand** IdentityExternalCommandPointer(ExternalCommand** _Arg)
  {
    return _Arg;
  }

  internal unsafe static ExternalApplication** IdentityExternalApplicationPointer(ExternalApplication** _Arg)
  {
    return _Arg;
  }

  internal unsafe static void GuidFromNativeDirect(GUIDvalue* pProxyObj, ref Guid pPublicObj)
  {
    // Unlike GuidFromNative, mbq writes straight into the caller's Guid, with no intermediate
    // local.
    mbq(pProxyObj, ref pPublicObj);
  }

  internal static void CopyGuidToPublic(Guid pProxyObj, ref Guid pPublicObj)
  {
    // Guid is a value type, so the assignment copies the whole value and later changes to either
    // variable do not affect the other.
    Guid pPublicObj2 = pProxyObj;
    pPublicObj = pPublicObj2;
  }

  internal unsafe static std.ban* IdentityIteratorNode(std.ban* t)
  {
    return t;
  }

  internal static void CopyCollectionToProxy(ICollection<string> pPublicObj, ref ICollection<string> pProxyObj)
  {
    // The default tag value only selects the ICollection overload. All the work happens in
    // CopyStringCollectionToProxy.
    CopyStringCollectionToProxy(pPublicObj, ref pProxyObj, default(_api_publictype_tag_icollection));
  }

  internal unsafe static void StringCollectionToNativeWithParam(ref ICollection<string> managedObj, crs_impl.azo* nativeObj, ManagedProxyToNativeParameter convParam)
  {
    // The default set tag is passed to mjo together with the caller's conversion parameter.
    // managedObj is passed by reference, so mjo may replace it.
    mjo(ref managedObj, nativeObj, convParam, default(_api_proxytype_tag_set));
  }

  internal unsafe static std.bbf* IdentityBbfPointer(std.bbf* _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bcj* SetStringPointer(std.bcj* pThis, AString* _This_arg)
  {
    *(ulong*)pThis = (ulong)_This_arg;
    return pThis;
  }

  internal unsafe static ContextDependency** IdentityContextDependencyPointer(ContextDependency** _Arg)
  {
    return _Arg;
  }

  internal unsafe static ContextDependency* ReadContextDependencyAt(ContextDependency** _It)
  {
    return (ContextDependency*)*(ulong*)_It;
  }

  internal unsafe static AString** IdentityAStringPointer(AString** _Arg)
  {
    return _Arg;
  }

  internal unsafe static AString* ReadAStringAt(AString** _It)
  {
    return (AString*)*(ulong*)_It;
  }

  internal unsafe static std.bbi* IdentityAllocator(std.bbi* _Arg)
  {
    return _Arg;
  }

  internal unsafe static AString** IdentityAStringIterator(AString** _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bap* IdentityListOperand(std.bap* _Val)
  {
    return _Val;
  }

  internal unsafe static void FreeBufferBlock(crs.bci* _Al, std.bbf* _Ptr, ulong _Count)
  {
    // _Al and _Count are ignored. Only the block address reaches qbt.
    qbt(_Ptr);
  }

  internal unsafe static std.bbf* AllocateBufferBlock(crs.bci* _Al, ulong _Count)
  {
    // The element count goes to qbu together with a size of 16, the same call AllocateBbfBlock
    // makes.
    return (std.bbf*)qbu(_Count, 16uL);
  }

  internal unsafe static void NoOpReleaseBcm(crs.bcm* pThis)
  {
  }

  internal unsafe static crs.bcm* ClearBcmHandle(crs.bcm* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  internal unsafe static crs.bci* CastToBciHandle(crs.bbe* pThis)
  {
    return (crs.bci*)pThis;
  }

  internal unsafe static std.bbf** AsBbfPointerPointer(crs.bbe* pThis)
  {
    return (std.bbf**)pThis;
  }

  internal unsafe static void ReleaseHandleBuffer(crs.bbe* pThis)
  {
    ulong num = *(ulong*)pThis;
    // A zero slot is left alone. Otherwise the contents are destroyed before the block itself is
    // freed with qbt, and only then is the slot zeroed.
    if (num != 0)
    {
      DestroyBdnContents((std.bdn*)num);
      qbt((void*)*(ulong*)pThis);
      *(ulong*)pThis = 0uL;
    }
  }

  internal unsafe static FixedRecord58* ReadStd70Bah(std70.bcc* pThis)
  {
    return (FixedRecord58*)*(ulong*)pThis;
  }

  internal unsafe static std70.axu* CopyBagToAxu(ItemArray* pThis, std70.axu* t)
  {
    *(long*)t = qao(*(long*)pThis);
    return t;
  }

  internal unsafe static FixedRecord59* ReadStd70Baj(std70.bcb* pThis)
  {
    return (FixedRecord59*)*(ulong*)pThis;
  }

  internal unsafe static std70.axt* CopyBaiToAxt(bai* pThis, std70.axt* t)
  {
    *(long*)t = qao(*(long*)pThis);
    return t;
  }

  internal unsafe static std.bbg* CastToBbgBase(std.bbh* pThis)
  {
    return (std.bbg*)pThis;
  }

  internal unsafe static std.bbg* AsBbgBase(std.bbh* pThis)
  {
    return (std.bbg*)pThis;
  }

  internal unsafe static std.bbg* IdentityBbg(std.bbg* pThis)
  {
    return pThis;
  }

  internal unsafe static std.bbi* CastToBbiBase(std.bbj* pThis)
  {
    return (std.bbi*)pThis;
  }

  internal unsafe static std.bbi* AsBbiBase(std.bbj* pThis)
  {
    return (std.bbi*)pThis;
  }

  internal unsafe static void ReleaseBcrBuffer(std.bcr* pThisDeallocate)
  {
    ulong ptr = *(ulong*)pThisDeallocate;
    if (ptr != 0)
    {
      // A nonzero address is handed to mfz, but unlike ReleaseHandleBuffer this method does not
      // zero the slot afterwards.
      mfz((std.StringBox*)ptr);
    }
  }

  internal unsafe static void ReserveStringCapacity(std.StringBox* pThis, ulong proposedValue)
  {
    // Requests above the GetStringMaxSize bound call mlk first. mlm is then called with the
    // requested value on both paths.
    if (proposedValue > GetStringMaxSize(pThis))
    {
      mlk();
    }
    mlm(pThis, proposedValue);
  }

  internal unsafe static std.bbi* AllocatorSelf(std.bbi* pLp)
  {
    return pLp;
  }

  internal unsafe static void NoOpReleaseBcs(crs.bcs* pThis)
  {
  }

  internal unsafe static crs.bcs* ClearBcsHandle(crs.bcs* pThis)
  {
    *(ulong*)pThis = 0uL;
    return pThis;
  }

  internal unsafe static void ReleaseLinkBuffer(crs.js* pThis)
  {
    ulong num = *(ulong*)pThis;
    if (num != 0)
    {
      // Mirrors ReleaseHandleBuffer for link records: destroy the contents, free the block with
      // qbt, then zero the slot, all skipped when the slot is zero.
      DestroyLqContents((std.lq*)num);
      qbt((void*)*(ulong*)pThis);
      *(ulong*)pThis = 0uL;
    }
  }

  internal unsafe static void ReleaseBckNode(std.bct* pThis)
  {
    mkj((std.bck*)pThis);
  }

  internal unsafe static AString* PassThroughAStringPointer(AString* _Ptr)
  {
    return _Ptr;
  }

  internal unsafe static void AssignAStringValue(std.bbi* __unnamed000, AString* _Ptr, AString* _Vals)
  {
    wtr(_Ptr, _Vals);
  }

  internal unsafe static AString* AllocateAStrings(std.bbi* _Al, ulong* _Count)
  {
    // The count is read through the pointer and then handled by AllocateAStringArray's bound check
    // and size rules.
    return AllocateAStringArray(_Al, *_Count);
  }

  internal unsafe static AString* ReadAStringPointerAt(AString** _It)
  {
    return (AString*)*(ulong*)_It;
  }

  internal unsafe static ContextDependency* PassThroughContextDependencyPointer(ContextDependency* _Ptr)
  {
    return _Ptr;
  }

  internal unsafe static ContextDependency* AllocateContextDependencies(std.bbg* _Al, ulong* _Count)
  {
    return AllocateContextDependencyArray(_Al, *_Count);
  }

  internal unsafe static ContextDependency* ReadContextDependencyPointerAt(ContextDependency** _It)
  {
    return (ContextDependency*)*(ulong*)_It;
  }

  internal unsafe static void GuidFromNativeTagged(GUIDvalue* nativeObj, ref Guid managedObj, _api_proxytype_tag_guidvalue __unnamed002)
  {
    mbq(nativeObj, ref managedObj);
  }

  internal static void CopyGuidToPublicImplicit(Guid proxyObj, ref Guid publicObj, _api_publictype_tag_implicit __unnamed002)
  {
    Guid publicObj2 = proxyObj;
    publicObj = publicObj2;
  }

  internal unsafe static AString* CastToAString(std.bcz* original)
  {
    return (AString*)original;
  }

  internal unsafe static std.bao** IdentityIteratorPointer(std.bao** _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bcz* IdentityBczPointer(std.bcz* t)
  {
    return t;
  }

  internal unsafe static void AssignIteratorPointer(std.bao** p1, std.bao** p2)
  {
    *(long*)p1 = *(long*)p2;
  }

  internal unsafe static std.bao** IdentityIteratorPointerAlt(std.bao** _Arg)
  {
    return _Arg;
  }

  internal static void CopyStringCollectionToProxy(ICollection<string> publicCollection, ref ICollection<string> proxyCollection, _api_publictype_tag_icollection __unnamed002)
  {
    // A null input gives a null output, not an empty list.
    if (publicCollection == null)
    {
      proxyCollection = null;
      return;
    }
    // Capacity is set from Count, so the list does not grow while it is filled. Strings are added
    // in enumeration order, and duplicates and null entries are kept. Example: {"a","b","a"}
    // yields a three-element list.
    proxyCollection = new List<string>(publicCollection.Count);
    IEnumerator<string> enumerator = publicCollection.GetEnumerator();
    try
    {
      while (enumerator.MoveNext())
      {
        string text = enumerator.Current;
        proxyCollection.Add(text);
      }
    }
    finally
    {
      // The enumerator is disposed in the finally block even if MoveNext or Add throws partway
      // through.
      enumerator?.Dispose();
    }
  }

  internal unsafe static std.bcj* SetStringPointerThis(std.bcj* pThis, AString* _This_arg)
  {
    *(ulong*)pThis = (ulong)_This_arg;
    return pThis;
  }

  internal unsafe static std.bcj* IdentityBcj(std.bcj* t)
  {
    return t;
  }

  internal unsafe static void FreeAString(std.bbi* __unnamed000, AString* p)
  {
    // pwl receives the string. The allocator argument is ignored.
    pwl(p);
  }

  internal unsafe static std.bao* ExchangeIteratorPointer(std.bao** _Val, void** _New_val)
  {
    // The old address is saved, the new one is written, and the old one is returned. Example: a
    // slot holding A and a new value B leaves B in the slot and returns A.
    ulong num = *(ulong*)_Val;
    *(ulong*)_Val = *(ulong*)_New_val;
    return (std.bao*)num;
  }

  internal unsafe static void NoOpIteratorRelease(std.bao** _Obj)
  {
  }

  internal unsafe static void FreeAStringBlock(std.bcf* __unnamed000, std.bcz* p)
  {
    pwl((AString*)p);
  }

  internal unsafe static void FreeBbfBlock(crs.bci* _Al, std.bbf* _Ptr)
  {
    // Only the contents are destroyed here. The block itself is not freed, unlike
    // ReleaseHandleBuffer, which also calls qbt.
    DestroyBdnContents((std.bdn*)_Ptr);
  }

  internal unsafe static void FreeLnBlock(crs.bdc* _Al, std.ln* _Ptr)
  {
    DestroyLqContents((std.lq*)_Ptr);
  }

  internal unsafe static void FreeLnArray(crs.bdc* _Al, std.ln* _Ptr, ulong _Count)
  {
    qbt(_Ptr);
  }

  internal unsafe static void FreeRawBlock(crs.bci* pThis, void* p, ulong __unnamed001)
  {
    qbt(p);
  }

  internal unsafe static std.bbf* AllocateBbfBlock(crs.bci* pThis, ulong nObjects)
  {
    // Same allocation as AllocateBufferBlock: qbu with the object count and a size of 16.
    return (std.bbf*)qbu(nObjects, 16uL);
  }

  internal unsafe static std.bcf* CastToBcf(std.bdd* t)
  {
    return (std.bcf*)t;
  }

  internal unsafe static AStringLessWithCase* CastToAStringLessWithCase(std.bbs* t)
  {
    return (AStringLessWithCase*)t;
  }

  internal unsafe static ulong GetBbsMaxSize(std.bbs* pThis)
  {
    // Returns the same bound that AllocateBaoArray checks and that GetBcfMaxSize returns.
    return 384307168202282325uL;
  }

  internal unsafe static std70.axu* SetAxuPointer(std70.axu* t, FixedRecord58* p2)
  {
    *(ulong*)t = (ulong)(void*)p2;
    return t;
  }

  internal unsafe static std70.bcc* SetBccPointer(std70.bcc* t, FixedRecord58* p2)
  {
    *(ulong*)t = (ulong)(void*)p2;
    return t;
  }

  internal unsafe static void MoveMemoryQwords(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool contains0main_element)
  {
    // count is measured in 8-byte elements, so count 5 moves 40 bytes. memmove copes with
    // overlapping source and destination. The boolean flag is not used.
    memmove(toObj, fromObj, count * 8);
  }

  internal unsafe static std70.axu* CopyBagValueToAxu(ItemArray* pThis, std70.axu* t)
  {
    *(ulong*)t = *(ulong*)pThis;
    return t;
  }

  internal unsafe static FixedRecord58* SetBahExternalApplication(FixedRecord58* pThis, ExternalApplication* p)
  {
    *(ulong*)pThis = (ulong)p;
    return pThis;
  }

  internal unsafe static std70.axt* SetAxtPointer(std70.axt* t, FixedRecord59* p2)
  {
    *(ulong*)t = (ulong)(void*)p2;
    return t;
  }

  internal unsafe static std70.bcb* SetBcbPointer(std70.bcb* t, FixedRecord59* p2)
  {
    *(ulong*)t = (ulong)(void*)p2;
    return t;
  }

  internal unsafe static void MoveMemoryQwordsAlt(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool contains0main_element)
  {
    // Behaves exactly like MoveMemoryQwords: count times eight bytes are moved, and the flag is
    // ignored.
    memmove(toObj, fromObj, count * 8);
  }

  internal unsafe static std70.axt* CopyBaiValueToAxt(bai* pThis, std70.axt* t)
  {
    *(ulong*)t = *(ulong*)pThis;
    return t;
  }

  internal unsafe static FixedRecord59* SetBajExternalCommand(FixedRecord59* pThis, ExternalCommand* p)
  {
    *(ulong*)pThis = (ulong)p;
    return pThis;
  }

  internal unsafe static void NoOpContextDependencyAssign(std.ContextDependencyHandle* pThis, ContextDependency* A_0, ContextDependency* A_1)
  {
  }

  internal unsafe static ulong GetContextDependencyMaxSize(std.ContextDependencyHandle* pThis)
  {
    // Returns the same bound that AllocateContextDependencyArray and ComputeContextDependencyBytes
    // check.
    return 461168601842738790uL;
  }

  internal unsafe static void NoOpStringAssign(std.StringBox* pThis, AString* A_0, AString* A_1)
  {
  }

  internal unsafe static ulong GetStringMaxSize(std.StringBox* pThis)
  {
    // ReserveStringCapacity compares requests against this bound, and AllocateAStringArray and
    // ComputeAStringBytes use the same one.
    return 2305843009213693951uL;
  }

  internal unsafe static crs.bdc* CastToBdc(crs.js* pThis)
  {
    return (crs.bdc*)pThis;
  }

  internal unsafe static std.ln** AsLnPointerPointer(crs.js* pThis)
  {
    return (std.ln**)pThis;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool CompareAStrings(std.ListHandle* pThis, AString* _Left, AString* _Right)
  {
    // pThis is not used. The result comes entirely from qcr on the two strings.
    return qcr(_Left, _Right);
  }

  internal unsafe static void NoOpReleaseBdg(std.bdg* pThis)
  {
  }

  internal unsafe static void* DestroyAStringScalar(std.bcz* p, uint idelete)
  {
    // pwl always runs. Bit 0 of idelete also frees a 16-byte block at the same address, and the
    // pointer is returned in both cases.
    pwl((AString*)p);
    if ((idelete & 1) != 0)
    {
      delete(p, 16uL);
    }
    return p;
  }

  internal unsafe static void ReleaseAStringContents(std.bcz* p)
  {
    pwl((AString*)p);
  }

  internal unsafe static ContextDependency* IdentityContextDependency(ContextDependency* _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bao** PassIteratorPointer(std.bao** _Val)
  {
    return _Val;
  }

  internal unsafe static std.bao** PassIteratorPointerArg(std.bao** _Arg)
  {
    return _Arg;
  }

  internal unsafe static AString* PassAStringT(AString* t)
  {
    return t;
  }

  internal unsafe static std.bcj* ConstructBcjFromAString(std.bcj* pThis, std._Exact_args_t __unnamed000, AString* _This_arg)
  {
    *(ulong*)pThis = (ulong)_This_arg;
    return pThis;
  }

  internal unsafe static AString* PassAStringArg(AString* _Arg)
  {
    return _Arg;
  }

  internal unsafe static void AssignAStringCopy(std.bbi* __unnamed000, AString* _Ptr, AString* _Vals)
  {
    ofr(_Ptr, _Vals);
  }

  internal unsafe static void FreeBbfNode(crs.bci* pThis, std.bbf* p1)
  {
    DestroyBdnContents((std.bdn*)p1);
  }

  internal unsafe static void FreeLnNode(crs.bdc* pThis, std.ln* p1)
  {
    DestroyLqContents((std.lq*)p1);
  }

  internal unsafe static std.bap* PassListOperand(std.bap* _Val)
  {
    return _Val;
  }

  internal unsafe static void NoOpReleaseBdj(crs.bdj* pThis)
  {
  }

  internal unsafe static AStringLessWithCase* CastToAStringLessWithCaseAlt(std.bdk* t)
  {
    return (AStringLessWithCase*)t;
  }

  internal unsafe static ulong GetBcfMaxSize(std.bcf* pThis)
  {
    return 384307168202282325uL;
  }

  internal unsafe static long DiffAxuIterators(std70.axu* pThis, std70.axu* _Right)
  {
    // The stored addresses are subtracted and shifted right by three to count 8-byte elements.
    // Example: 0x1040 minus 0x1000 is 64 bytes, which gives 8. The shift is on a signed long, so a
    // reversed pair gives -8.
    return (*(long*)pThis - *(long*)_Right) >> 3;
  }

  internal unsafe static long DiffAxtIterators(std70.axt* pThis, std70.axt* _Right)
  {
    return (*(long*)pThis - *(long*)_Right) >> 3;
  }

  internal unsafe static ulong GetBbgMaxSize(std.bbg* pThis)
  {
    return 461168601842738790uL;
  }

  internal unsafe static ContextDependency* AllocateContextDependencyArray(std.bbg* __unnamed000, ulong _Count)
  {
    // A count above the bound calls lga before the size is computed.
    if (_Count > 461168601842738790)
    {
      lga();
    }
    // Each ContextDependency takes 40 bytes. Example: 100 elements make 4000 bytes and use @new,
    // while 103 make 4120 and use lgb.
    ulong num = _Count * 40;
    void* block;
    if (num == 0)
    {
      // A zero count returns null without allocating, so callers must accept a null array for an
      // empty request.
      block = null;
    }
    else if (num >= 4096)
    {
      block = lgb(num);
    }
    else
    {
      block = @new(num);
    }
    return (ContextDependency*)block;
  }

  internal unsafe static ulong GetBbiMaxSize(std.bbi* pThis)
  {
    return 2305843009213693951uL;
  }

  internal unsafe static AString* AllocateAStringArray(std.bbi* __unnamed000, ulong _Count)
  {
    // The bound here equals GetStringMaxSize and GetBbiMaxSize, so all three checks agree.
    if (_Count > 2305843009213693951)
    {
      lga();
    }
    // Elements are 8 bytes each. Example: 511 give 4088 bytes and use @new, while 512 reach 4096
    // and use lgb.
    ulong num = _Count * 8;
    void* block;
    if (num == 0)
    {
      block = null;
    }
    else if (num >= 4096)
    {
      block = lgb(num);
    }
    else
    {
      block = @new(num);
    }
    return (AString*)block;
  }

  internal unsafe static void FreeLnRaw(crs.bdc* pThis, void* p, ulong __unnamed001)
  {
    qbt(p);
  }

  internal unsafe static void* DestroyBbfScalar(std.bbf* pThis, uint idelete)
  {
    // Contents are destroyed first. Bit 0 of idelete also deletes the 16-byte node, and the
    // pointer is returned either way.
    DestroyBdnContents((std.bdn*)pThis);
    if ((idelete & 1) != 0)
    {
      delete(pThis, 16uL);
    }
    return pThis;
  }

  internal unsafe static void* DestroyLnScalar(std.ln* pThis, uint idelete)
  {
    // Same two-step teardown as DestroyBbfScalar, but through DestroyLqContents.
    DestroyLqContents((std.lq*)pThis);
    if ((idelete & 1) != 0)
    {
      delete(pThis, 16uL);
    }
    return pThis;
  }

  internal unsafe static void ReleaseBbfNode(std.bbf* pThis)
  {
    DestroyBdnContents((std.bdn*)pThis);
  }

  internal unsafe static void ReleaseLnNode(std.ln* pThis)
  {
    DestroyLqContents((std.lq*)pThis);
  }

  internal unsafe static ContextDependency* PassContextDependency(ContextDependency* _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bdm* SetBdmString(std.bdm* pThis, AString* _Arg)
  {
    *(ulong*)pThis = (ulong)_Arg;
    return pThis;
  }

  internal unsafe static AString* ReadBcjPointer(std.bcj* pThis)
  {
    return (AString*)*(ulong*)pThis;
  }

  internal static ulong ComputeAStringBytes(ulong count)
  {
    // Applies the same bound check and 8-byte size as AllocateAStringArray but allocates nothing.
    // Example: count 3 gives 24.
    if (count > 2305843009213693951)
    {
      lga();
    }
    return count * 8;
  }

  internal static ulong ComputeContextDependencyBytes(ulong count)
  {
    // Matches AllocateContextDependencyArray: the same bound, then 40 bytes per element. Example:
    // count 2 gives 80.
    if (count > 461168601842738790)
    {
      lga();
    }
    return count * 40;
  }

  internal unsafe static void NoOpReleaseBdq(crs.bdq* pThis)
  {
  }

  internal unsafe static bdo* ReturnBdoAllocator(bdo* pThis, bdo* _Al)
  {
    return pThis;
  }

  internal unsafe static bdo* CastToBdo(std.bdn* pThis)
  {
    return (bdo*)pThis;
  }

  internal unsafe static void DestroyBdnContents(std.bdn* pThis)
  {
    // The same address is passed to moh twice, typed once as std.bdt* and once as bdo*.
    moh((std.bdt*)pThis, (bdo*)pThis);
  }

  internal unsafe static std.bbf* ReadBbfHandle(crs.bbe* pThis)
  {
    return (std.bbf*)*(ulong*)pThis;
  }

  internal unsafe static std.bcf* AsBcf(std.bdd* pThis)
  {
    return (std.bcf*)pThis;
  }

  internal unsafe static std.bao* AllocateBaoArray(std.bcf* __unnamed000, ulong _Count)
  {
    // The bound here is the value that GetBbsMaxSize and GetBcfMaxSize return.
    if (_Count > 384307168202282325)
    {
      lga();
    }
    // Each std.bao takes 48 bytes. Example: 85 make 4080 bytes and use @new, while 86 make 4128
    // and use lgb. Zero bytes give null.
    ulong num = _Count * 48;
    void* block;
    if (num == 0)
    {
      block = null;
    }
    else if (num >= 4096)
    {
      block = lgb(num);
    }
    else
    {
      block = @new(num);
    }
    return (std.bao*)block;
  }

  internal unsafe static void DestroyLqContents(std.lq* pThis)
  {
    // Like DestroyBdnContents, one address goes to moi as two pointer types.
    moi((std.lv*)pThis, (bdx*)pThis);
  }

  internal unsafe static std.axz* InitAxzNode(std.axz* pThis, std.bds* A_0, std.bdt* A_1)
  {
    *(ulong*)pThis = (ulong)A_0;
    return pThis;
  }

  internal unsafe static std.bcj* PassBcj(std.bcj* t)
  {
    return t;
  }

  internal unsafe static bdo* PassBdo(bdo* t)
  {
    return t;
  }

  internal unsafe static void FreeBbfViaMmn(crs.bci* _Al, std.bbf* _Ptr)
  {
    // The allocator is ignored and only the node reaches mmn. FreeBbfViaMmnAlt does the same.
    mmn(_Ptr);
  }

  internal unsafe static crs.bdj* PassBdj(crs.bdj* t)
  {
    return t;
  }

  internal unsafe static bool* PassBoolPointer(bool* t)
  {
    return t;
  }

  internal unsafe static bdo* CastToBdoFromBdz(std.bdz* t)
  {
    return (bdo*)t;
  }

  internal unsafe static std.bea* InitBeaNode(std.bea* pThis, std.bds* _Pnode, std.bdt* _Plist)
  {
    *(ulong*)pThis = (ulong)_Pnode;
    return pThis;
  }

  [SpecialName]
  internal unsafe static bdo* AssignBdo(bdo* pLp, bdo* other)
  {
    return pLp;
  }

  internal unsafe static std.bdt* CastToBdt(std.bdn* pThis)
  {
    return (std.bdt*)pThis;
  }

  internal unsafe static bdo* AsBdo(std.bdn* pThis)
  {
    return (bdo*)pThis;
  }

  internal unsafe static std.ListHandle* PassLs(std.bdn* pThis, std.ListHandle* p2)
  {
    // pThis is ignored and the second argument is returned unchanged.
    return p2;
  }

  internal unsafe static std.lv* CastToLv(std.lq* pThis)
  {
    return (std.lv*)pThis;
  }

  internal unsafe static bdx* CastToBdx(std.lq* pThis)
  {
    return (bdx*)pThis;
  }

  internal unsafe static std.ListHandle* PassLsArg(std.ListHandle* t)
  {
    return t;
  }

  internal unsafe static void FreeBbfViaMmnAlt(crs.bci* _Al, std.bbf* _Ptr)
  {
    mmn(_Ptr);
  }

  internal unsafe static std.axz* PassAxz(std.axz* t)
  {
    return t;
  }

  internal unsafe static std.bdt* PassBdt(std.bdt* _Val)
  {
    return _Val;
  }

  internal unsafe static std.bbi* PassAllocator(std.bbi* t)
  {
    return t;
  }

  internal unsafe static AString* ExchangeAStringPointer(AString** _Val, void** _New_val)
  {
    ulong num = *(ulong*)_Val;
    *(ulong*)_Val = *(ulong*)_New_val;
    return (AString*)num;
  }

  internal unsafe static std.lv* PassLv(std.lv* _Val)
  {
    return _Val;
  }

  internal unsafe static AString* PassAStringVal(AString* t)
  {
    return t;
  }

  internal unsafe static bdo* AsBdoFromBdz(std.bdz* pThis)
  {
    return (bdo*)pThis;
  }

  internal unsafe static std.bdt* AsBdt(std.bdn* pThis)
  {
    return (std.bdt*)pThis;
  }

  internal unsafe static std.ListHandle* CastToLs(std.bdn* pThis)
  {
    return (std.ListHandle*)pThis;
  }

  internal unsafe static bdx* CastToBdxFromBef(std.bef* pThis)
  {
    return (bdx*)pThis;
  }

  internal unsafe static std.bds* InsertBdnString(std.bdn* pThis, AString* _Val)
  {
    // Delegates to InsertBdnStringHelper, which supplies the stored head.
    return InsertBdnStringHelper(pThis, _Val);
  }

  internal unsafe static std.bds** PassBdsPointerPointer(std.bds** _Arg)
  {
    return _Arg;
  }

  internal unsafe static AString* PassAStringVal2(AString* t)
  {
    return t;
  }

  internal unsafe static void AssignBdoString(bdo* __unnamed000, AString* _Ptr, AString* _Vals)
  {
    ofr(_Ptr, _Vals);
  }

  internal unsafe static void AssignBdsPointer(std.bds** _Obj, std.bds** p2)
  {
    *(long*)_Obj = *(long*)p2;
  }

  internal unsafe static std.bds** PassBdsPointerPointerAlt(std.bds** _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bds* ExchangeBdsPointer(std.bds** _Val, std.bds** _New_val)
  {
    // Returns the previous node address after storing the new one. ExchangeBdsPointerRaw does the
    // same with an untyped source.
    ulong num = *(ulong*)_Val;
    *(ulong*)_Val = *(ulong*)_New_val;
    return (std.bds*)num;
  }

  internal unsafe static void NoOpReleaseBdsPointer(std.bds** _Obj)
  {
  }

  internal unsafe static void AssignBdsPointerAlt(std.bds** _Obj, std.bds** p2)
  {
    *(long*)_Obj = *(long*)p2;
  }

  internal unsafe static AString** PassAStringPointerPointer(AString** _Arg)
  {
    return _Arg;
  }

  internal unsafe static std.bds* ExchangeBdsPointerRaw(std.bds** _Val, void** _New_val)
  {
    ulong num = *(ulong*)_Val;
    *(ulong*)_Val = *(ulong*)_New_val;
    return (std.bds*)num;
  }

  internal unsafe static void FreeBdoString(bdo* __unnamed000, AString* p)
  {
    pwl(p);
  }

  internal unsafe static std.bdt* PassBdtAlt(std.bdt* _Val)
  {
    return _Val;
  }

  internal unsafe static std.ListHandle* CastToLsFromBdv(std.bdv* pThis)
  {
    return (std.ListHandle*)pThis;
  }

  internal unsafe static AString* PassAStringVal3(AString* t)
  {
    return t;
  }

  internal unsafe static std.bds* InsertBdnStringHelper(std.bdn* pThis, AString* _Val)
  {
    // The first eight bytes of the bdn record are taken as the head and passed to mrm with the
    // record and the string, and mrm's node result is returned.
    long head = *(long*)pThis;
    return mrm((bdo*)pThis, head, _Val);
  }

  internal unsafe static void AssignBdoStringAlt(bdo* pThis, AString* p1, AString* p2)
  {
    ofr(p1, p2);
  }

  internal unsafe static std.bds** PassBdsPointerPointerBeta(std.bds** _Val)
  {
    return _Val;
  }

  internal unsafe static void FreeGqNode(bdx* pThis, std.gq* p1)
  {
    pwl((AString*)p1);
  }

  internal unsafe static std.bds** PassBdsPointerPointerGamma(std.bds** _Arg)
  {
    return _Arg;
  }

  internal unsafe static void FreeBdoStringAlt(bdo* pThis, AString* p1)
  {
    pwl(p1);
  }

  internal unsafe static uint GetBdoSize(bdo* pThis)
  {
    // The size comes from mrq. This method only forwards the call.
    return mrq(pThis);
  }

  internal unsafe static void FreeGqNodeAlt(bdx* pThis, std.gq* p1)
  {
    pwl((AString*)p1);
  }

  internal unsafe static void NoOpReleaseBdtNode(std.bdt* pThis, std.bds* p1)
  {
  }

  internal unsafe static void ResetBdnToMpj(std.bdn* pThis)
  {
    // The first eight bytes are overwritten with mpj's result. The address previously stored there
    // is not released by this method.
    bdo* pThis2 = (bdo*)pThis;
    *(ulong*)pThis = (ulong)mpj(pThis2);
  }

  internal unsafe static void AssignBdoStringBeta(bdo* pThis, AString* A_0, AString* A_1)
  {
    ofr(A_0, A_1);
  }

  internal unsafe static void AssignBdoStringGamma(bdo* pThis, AString* p1, AString* p2)
  {
    ofr(p1, p2);
  }

  internal unsafe static bdo* PassBdoSelf(bdo* pLp)
  {
    return pLp;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool LessThanAString(AStringLessWithCase* pThis, AString* first, AString* second)
  {
    // Only the second string goes through pwk before qet compares the two. A negative result means
    // first sorts before second, so equal strings give false.
    return qet(first, pwk(second)) < 0;
  }
}
