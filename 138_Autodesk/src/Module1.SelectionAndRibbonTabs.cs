/*
 * Supports the Revit UI API by turning native selection, pick and view objects into managed ones
 * and by finding the ribbon tabs that add-in panels go into. Most helpers work on raw 8-byte slots
 * that hold one native pointer. Getters read that pointer. Take and Move helpers move it out and
 * zero the source. Release helpers clean up the pointee, free it, then zero the slot, so a slot
 * that has been taken from is skipped on release. Native Element and View pointers are first
 * wrapped in proxies by lpu or lpt, then turned into public objects through PublicAPIRuntimeMap.
 * The ribbon helpers read UIApplication.RibbonItemDictionary and RevitRibbonControl.RibbonControl
 * and throw the API's own argument exceptions on bad input.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.RevitAddIns;
using Autodesk.Windows;
using UIFramework;

internal partial class Module1
{
	/// <summary>
	/// Maps each ObjectType to the GTargetType of the same name. Any other value, such as an
	/// integer cast to ObjectType, throws Autodesk.Revit.Exceptions.ArgumentException naming the
	/// objectType parameter, so no out-of-range target type reaches later code.
	/// </summary>
	internal static GTargetType ToGTargetType(ObjectType objectType)
	{
		return objectType switch
		{
			ObjectType.Nothing => GTargetType.Nothing, 
			ObjectType.Element => GTargetType.Element, 
			ObjectType.PointOnElement => GTargetType.PointOnElement, 
			ObjectType.Edge => GTargetType.Edge, 
			ObjectType.Face => GTargetType.Face, 
			ObjectType.LinkedElement => GTargetType.LinkedElement, 
			ObjectType.Subelement => GTargetType.Subelement, 
			_ => throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 114, "`anonymous-namespace'::getGTargetTypeFromObjectType"), "It is not a valid ObjectType.", "objectType"), 
		};
	}

	/// <summary>
	/// These Reset helpers all do the same thing: they write zero into the first 8 bytes of the
	/// slot and return the slot so calls can be chained. Any pointer the slot held is dropped
	/// without a release call, so a slot that owns an object has to go through its Release helper
	/// first.
	/// </summary>
	internal unsafe static FixedRecord09* ResetStringSlot(FixedRecord09* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	internal unsafe static FixedRecord05* ResetPickFilterSlot(FixedRecord05* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	internal unsafe static NxSlot* ResetNxSlot(NxSlot* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	internal unsafe static SlotPointer* ResetSlotPointer(SlotPointer* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	internal unsafe static ElementIdSlot* ResetElementIdSlot(ElementIdSlot* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	/// <summary>
	/// Cleans up the filter with lqw. Bit 0 of flags then decides whether its 24 bytes are also
	/// freed. The same address comes back in both cases, so when the bit is set the caller must not
	/// dereference it afterwards.
	/// </summary>
	internal unsafe static void* ReleaseAPIPickFilter(APIPickFilter* filter, uint flags)
	{
		lqw(filter);
		// With flags = 1 the filter is cleaned up and freed. With flags = 0 it is only cleaned up
		// and its memory stays with whoever allocated it.
		if ((flags & 1) != 0)
		{
			delete(filter, 24uL);
		}
		return filter;
	}

	/// <summary>
	/// MarshalAs U1 sends the bool across as a single byte. The value comes straight from qbb.
	/// SetSnapTypeEnabled below sends the same snap type and flag to qba.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSnapTypeEnabled(SnapType snapType)
	{
		return qbb(snapType);
	}

	internal static void SetSnapTypeEnabled(SnapType snapType, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		qba(snapType, enabled);
	}

	internal unsafe static NxSlot* ForwardNxSlot(NxSlot* argument)
	{
		return argument;
	}

	internal unsafe static std.ForwardedSlot* ForwardAopPointer(std.ForwardedSlot* argument)
	{
		return argument;
	}

	/// <summary>
	/// Converts in two stages. lpu fills a proxy that starts out null, then
	/// ToPublicElementFromProxy turns that proxy into the public Element. If the proxy stays null,
	/// managedObj is set to null.
	/// </summary>
	internal unsafe static void ToManagedElement(Element* nativeObj, ref Autodesk.Revit.DB.Element managedObj)
	{
		ElementProxy proxyObj = null;
		lpu(nativeObj, ref proxyObj);
		ToPublicElementFromProxy(proxyObj, ref managedObj);
	}

	/// <summary>
	/// Returns the object as a DBView only when qar accepts it against the class from
	/// GetRuntimeClass. Otherwise it returns null. Because the null test comes first, qar is never
	/// handed a null pointer.
	/// </summary>
	internal unsafe static DBView* AsDBView(AObject* pObject)
	{
		return ((pObject != null && qar(pObject, GetRuntimeClass())) ? ((DBView*)pObject) : null);
	}

	/// <summary>
	/// Works like ToManagedElement but for views: lpt fills the proxy, and ToPublicViewFromProxy
	/// makes the public View.
	/// </summary>
	internal unsafe static void ToManagedView(DBView* nativeObj, ref Autodesk.Revit.DB.View managedObj)
	{
		ViewProxy proxyObj = null;
		lpt(nativeObj, ref proxyObj);
		ToPublicViewFromProxy(proxyObj, ref managedObj);
	}

	/// <summary>
	/// Reads the stored pointer and leaves ownership in the slot. The pointer stays valid only
	/// until ReleaseSketchingProperties or SetSketchingProperties changes the slot.
	/// </summary>
	internal unsafe static SketchingProperties* GetSketchingProperties(SketchingHandleSlot* slot)
	{
		return *(SketchingProperties**)slot;
	}

	/// <summary>
	/// Cleans up with qah and frees 104 bytes, but only when the slot is non-null. The slot is
	/// zeroed in either case, so calling this twice does nothing the second time.
	/// </summary>
	internal unsafe static void ReleaseSketchingProperties(SketchingHandleSlot* slot)
	{
		SketchingProperties* hPtr = *(SketchingProperties**)slot;
		if (hPtr != null)
		{
			qah(hPtr);
			delete(hPtr, 104uL);
		}
		*(long*)slot = 0L;
	}

	/// <summary>
	/// Writes p in place of whatever pointer the slot held. The old pointer gets no qah or delete
	/// here.
	/// </summary>
	internal unsafe static SketchingHandleSlot* SetSketchingProperties(SketchingHandleSlot* slot, SketchingProperties* p)
	{
		*(SketchingProperties**)slot = p;
		return slot;
	}

	/// <summary>
	/// Getter and setter pair for the snapping-helper slot. Neither one frees anything, so
	/// ownership of the pointer stays with the caller.
	/// </summary>
	internal unsafe static PointSnappingHelper* GetPointSnappingHelper(SnappingHandleSlot* slot)
	{
		return *(PointSnappingHelper**)slot;
	}

	internal unsafe static SnappingHandleSlot* SetPointSnappingHelper(SnappingHandleSlot* slot, PointSnappingHelper* p)
	{
		*(PointSnappingHelper**)slot = p;
		return slot;
	}

	/// <summary>
	/// GetPickFilter and GetPickFilterRaw both return the pointer stored in the slot, unchanged and
	/// still owned by the slot.
	/// </summary>
	internal unsafe static APIPickFilter* GetPickFilter(FixedRecord05* slot)
	{
		return *(APIPickFilter**)slot;
	}

	internal unsafe static APIPickFilter* GetPickFilterRaw(FixedRecord05* slot)
	{
		return *(APIPickFilter**)slot;
	}

	/// <summary>
	/// Runs the same lqw cleanup and 24-byte free as ReleaseAPIPickFilter with bit 0 set, but only
	/// for a non-null pointer, and then zeroes the slot.
	/// </summary>
	internal unsafe static void ReleasePickFilterSlot(FixedRecord05* slot)
	{
		APIPickFilter* hPtr = *(APIPickFilter**)slot;
		if (hPtr != null)
		{
			lqw(hPtr);
			delete(hPtr, 24uL);
		}
		*(long*)slot = 0L;
	}

	/// <summary>
	/// Takes the slot's 64-bit value as a number, passes it to qaq, and treats qaq's result as the
	/// transform data pointer.
	/// </summary>
	internal unsafe static GTransformStack.GTransformData* GetGTransformData(TransformSlot* slot)
	{
		return (GTransformStack.GTransformData*)qaq(*(long*)slot);
	}

	internal unsafe static void ClearAriList(std.ListStorage* list)
	{
		ltm(list);
	}

	/// <summary>
	/// Moves ownership out: it returns the AString and zeroes the slot, so a later ReleaseAString
	/// on the same slot finds null and frees nothing.
	/// </summary>
	internal unsafe static AString* TakeAString(FixedRecord09* slot)
	{
		AString* result = *(AString**)slot;
		*(long*)slot = 0L;
		return result;
	}

	/// <summary>
	/// Cleans up with pwl and then frees 8 bytes. A slot that is already empty, for example after
	/// TakeAString, is only zeroed.
	/// </summary>
	internal unsafe static void ReleaseAString(FixedRecord09* slot)
	{
		AString* hPtr = *(AString**)slot;
		if (hPtr != null)
		{
			pwl(hPtr);
			delete(hPtr, 8uL);
		}
		*(long*)slot = 0L;
	}

	/// <summary>
	/// A non-null Pick goes through qai and then pzz, not through a sized delete. The slot is
	/// zeroed afterwards.
	/// </summary>
	internal unsafe static void ReleasePickSlot(PickSlot* slot)
	{
		Pick* hPtr = *(Pick**)slot;
		if (hPtr != null)
		{
			qai(hPtr);
			pzz(hPtr);
		}
		*(long*)slot = 0L;
	}

	/// <summary>
	/// The array's first 8 bytes hold a base address, and elements are 40 bytes apart. For n = 3
	/// with base 0x1000, the result is 0x1000 + 120 = 0x1078. The index is not checked against any
	/// length.
	/// </summary>
	internal unsafe static ElemPick* GetElemPickAt(ElemPickArray* array, int n)
	{
		return (ElemPick*)(n * 40L + *(long*)array);
	}

	/// <summary>
	/// A slot counts as holding a value when its first 8 bytes are non-zero. GetSubPick reads those
	/// same bytes as the SubPick pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasNullableValue(NullableSlot* slot)
	{
		return *(long*)slot != 0L;
	}

	internal unsafe static SubPick* GetSubPick(NullableSlot* slot)
	{
		return *(SubPick**)slot;
	}

	/// <summary>
	/// Iterators are equal exactly when their stored pointer values are the same. EqualIterators
	/// further down is the exact negation of this.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqualIterators(std70.IteratorSlot* left, std70.IteratorSlot* _Right)
	{
		return *(long*)left != *(long*)_Right;
	}

	internal unsafe static ElementId* GetElementIdFromIterator(std70.IteratorSlot* iterator)
	{
		return *(ElementId**)iterator;
	}

	/// <summary>
	/// Copies the raw 8-byte pointer from _Iter into the iterator slot and returns the slot.
	/// </summary>
	internal unsafe static std70.IteratorSlot* AssignIteratorFromPointer(std70.IteratorSlot* iterator, std70.IteratorPointer* _Iter)
	{
		*(long*)iterator = *(long*)_Iter;
		return iterator;
	}

	/// <summary>
	/// Passes the stored value through qao before writing it to result. CopyElementIdSlotToPointer
	/// below copies the value as is, so the two can give different pointers from the same slot.
	/// </summary>
	internal unsafe static std70.IteratorPointer* GetPointerFromElementIdSlot(ElementIdSlot* slot, std70.IteratorPointer* result)
	{
		*(long*)result = qao(*(long*)slot);
		return result;
	}

	internal unsafe static std70.IteratorPointer* CopyElementIdSlotToPointer(ElementIdSlot* slot, std70.IteratorPointer* result)
	{
		*(long*)result = *(long*)slot;
		return result;
	}

	/// <summary>
	/// Follows the same flags rule as ReleaseAPIPickFilter. qah always runs, and the 104 bytes are
	/// freed only when bit 0 is set.
	/// </summary>
	internal unsafe static void* ReleaseSketchingHandle(SketchingProperties* properties, uint flags)
	{
		qah(properties);
		if ((flags & 1) != 0)
		{
			delete(properties, 104uL);
		}
		return properties;
	}

	/// <summary>
	/// Assignment goes through lry on the two handle views, and target is returned so assignments
	/// can be chained.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static ProxyLinkReference* AssignAssignable(ProxyLinkReference* target, ProxyLinkReference* source)
	{
		lry((ProxyLinkHandle*)target, (ProxyLinkHandle*)source);
		return target;
	}

	/// <summary>
	/// qai always runs first. When bit 0 is set, bit 2 picks how the memory goes: with flags = 1 it
	/// goes through pzz, and with flags = 5 it goes through a sized 48-byte delete.
	/// </summary>
	internal unsafe static void* ReleasePickHandle(Pick* pick, uint flags)
	{
		qai(pick);
		if ((flags & 1) != 0)
		{
			if ((flags & 4) == 0)
			{
				pzz(pick);
			}
			else
			{
				delete(pick, 48uL);
			}
		}
		return pick;
	}

	/// <summary>
	/// Unlike ToManagedElement, this returns the intermediate proxy to the caller as well, through
	/// proxyObj.
	/// </summary>
	internal unsafe static void ToElementProxyAndManaged(Element* nativeObj, ref ElementProxy proxyObj, ref Autodesk.Revit.DB.Element managedObj)
	{
		lpu(nativeObj, ref proxyObj);
		ToPublicElementFromProxy(proxyObj, ref managedObj);
	}

	internal unsafe static ARuntimeClass* GetRuntimeClass()
	{
		return qan();
	}

	internal unsafe static void ToViewProxyAndManaged(DBView* nativeObj, ref ViewProxy proxyObj, ref Autodesk.Revit.DB.View managedObj)
	{
		lpt(nativeObj, ref proxyObj);
		ToPublicViewFromProxy(proxyObj, ref managedObj);
	}

	internal unsafe static void DisposeAryBlock(crs.DisposableBlock* _First)
	{
	}

	/// <summary>
	/// Moves count elements of 1176 bytes each. For count = 2 that is 2352 bytes. memmove gives a
	/// correct result even when the ranges overlap.
	/// </summary>
	internal unsafe static void MoveBlock1176(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool overlapping)
	{
		memmove(toObj, fromObj, count * 1176);
	}

	internal unsafe static void DeallocateBuffer(ulong count, void* buffer)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsAssignableSet(ProxyLinkHandle* handle)
	{
		return lur(handle);
	}

	/// <summary>
	/// Moves count 8-byte elements. For count = 3 that is 24 bytes.
	/// </summary>
	internal unsafe static void MoveBlock8(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool overlapping)
	{
		memmove(toObj, fromObj, count * 8);
	}

	/// <summary>
	/// Returns the same base address that GetElemPickAt adds its n * 40 offset to, so this equals
	/// GetElemPickAt with n = 0.
	/// </summary>
	internal unsafe static ElemPick* GetElemPickPointer(ElemPickArray* array)
	{
		return *(ElemPick**)array;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualIterators(std70.IteratorSlot* left, std70.IteratorSlot* _Right)
	{
		return *(long*)left == *(long*)_Right;
	}

	internal unsafe static ElementId* GetElementIdPointer(std70.IteratorPointer* pointer)
	{
		return *(ElementId**)pointer;
	}

	/// <summary>
	/// Stores the ElementId pointer into the iterator pointer. GetElementIdPointer reads it back.
	/// </summary>
	internal unsafe static std70.IteratorPointer* SetIteratorElementId(std70.IteratorPointer* pointer, ElementId* _Ptr)
	{
		*(ElementId**)pointer = _Ptr;
		return pointer;
	}

	internal unsafe static std.NxBlock* GetNxPointer(crs.ContainerSlot* slot)
	{
		return *(std.NxBlock**)slot;
	}

	/// <summary>
	/// A non-zero pointer means the container slot holds a block.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasContainerValue(crs.ContainerSlot* slot)
	{
		return *(long*)slot != 0L;
	}

	internal unsafe static crs.ContainerSlot* ZeroContainerSlot(crs.ContainerSlot* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	/// <summary>
	/// Releases the owned Pick the same way ReleasePickSlot does. If bit 0 of flags is set, it then
	/// frees the 8-byte slot itself.
	/// </summary>
	internal unsafe static void* ReleasePickAndFree(PickSlot* slot, uint flags)
	{
		Pick* hPtr = *(Pick**)slot;
		if (hPtr != null)
		{
			qai(hPtr);
			pzz(hPtr);
		}
		*(long*)slot = 0L;
		if ((flags & 1) != 0)
		{
			// The slot was zeroed just before this, so freeing it leaves no pointer behind that
			// refers to the released Pick.
			delete(slot, 8uL);
		}
		return slot;
	}

	/// <summary>
	/// These overloads stop at the proxy stage. Callers that need the public object then call
	/// ToPublicElement, which runs the same proxy-to-public conversion.
	/// </summary>
	internal unsafe static void ToElementProxy(Element* nativeObj, ref ElementProxy managedObj)
	{
		lpu(nativeObj, ref managedObj);
	}

	internal static void ToPublicElement(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj)
	{
		ToPublicElementFromProxy(pProxyObj, ref pPublicObj);
	}

	internal unsafe static void ToViewProxy(DBView* nativeObj, ref ViewProxy managedObj)
	{
		lpt(nativeObj, ref managedObj);
	}

	internal static void ToPublicView(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj)
	{
		ToPublicViewFromProxy(pProxyObj, ref pPublicObj);
	}

	internal unsafe static std.NxBlock* ForwardNxBlock(std.NxBlock* argument)
	{
		return argument;
	}

	internal unsafe static PickSlot* ForwardPickSlot(PickSlot* argument)
	{
		return argument;
	}

	/// <summary>
	/// Frees with qbt no matter what _Count is. AllocateNxBlock below gets its blocks from qbu,
	/// passing the count and 16.
	/// </summary>
	internal unsafe static void DeallocateNxBlock(crs.ContainerAllocator* _Al, std.NxBlock* _Ptr, ulong _Count)
	{
		qbt(_Ptr);
	}

	internal unsafe static std.NxBlock* AllocateNxBlock(crs.ContainerAllocator* _Al, ulong _Count)
	{
		return (std.NxBlock*)qbu(_Count, 16uL);
	}

	internal unsafe static std.AfvBlock* GetAfvBlock(crs.AfvContainerSlot* slot)
	{
		return *(std.AfvBlock**)slot;
	}

	/// <summary>
	/// Moves the Pick from o into target and zeroes o, so only target owns it afterwards. target's
	/// earlier pointer is overwritten without any release.
	/// </summary>
	internal unsafe static PickSlot* MovePickSlot(PickSlot* target, PickSlot* o)
	{
		Pick* result = *(Pick**)o;
		*(long*)o = 0L;
		*(Pick**)target = result;
		return target;
	}

	internal unsafe static void NoOpMt(crs.ZeroedSlot* slot)
	{
	}

	internal unsafe static crs.ZeroedSlot* ZeroMt(crs.ZeroedSlot* slot)
	{
		*(long*)slot = 0L;
		return slot;
	}

	internal unsafe static void NoOpPfAssign(std.PointerWrapperView* view, std.PointerSlot* _Ptr)
	{
	}

	internal unsafe static std.PointerWrapperView* CastToPf(std.PointerWrapper* wrapper)
	{
		return (std.PointerWrapperView*)wrapper;
	}

	internal unsafe static AllocatorWrapper* CastToPg(std.PointerWrapper* wrapper)
	{
		return (AllocatorWrapper*)wrapper;
	}

	internal unsafe static crs.ContainerAllocator* CastToNw(crs.ContainerSlot* slot)
	{
		return (crs.ContainerAllocator*)slot;
	}

	internal unsafe static std.NxBlock** CastToNxPointer(crs.ContainerSlot* slot)
	{
		return (std.NxBlock**)slot;
	}

	internal unsafe static std.NxBlock** CastToNxPointerAlt(crs.ContainerSlot* slot)
	{
		return (std.NxBlock**)slot;
	}

	/// <summary>
	/// Unlike the other Release helpers, this zeroes the slot only when it held a block. An empty
	/// slot is left untouched.
	/// </summary>
	internal unsafe static void ReleaseContainerPointer(crs.ContainerSlot* slot)
	{
		std.NxBlock* hPtr = *(std.NxBlock**)slot;
		if (hPtr != null)
		{
			lyo((std.PointerWrapper*)hPtr);
			// Reads the slot again here, not through hPtr. The value is the same because lyo was
			// given the block, not the slot.
			qbt(*(std.NxBlock**)slot);
			*(long*)slot = 0L;
		}
	}

	internal unsafe static bool* ForwardBoolPointer(bool* argument)
	{
		return argument;
	}

	/// <summary>
	/// The tag parameter only selects this overload. The conversion is the same as in the untagged
	/// version.
	/// </summary>
	internal unsafe static void ToElementProxy(Element* nativeObj, ref ElementProxy managedObj, _api_proxytype_tag_refclass tag)
	{
		lpu(nativeObj, ref managedObj);
	}

	internal static void ToPublicElement(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj, _api_publictype_tag_commontype tag)
	{
		ToPublicElementFromProxy(pProxyObj, ref pPublicObj);
	}

	internal unsafe static void ToViewProxy(DBView* nativeObj, ref ViewProxy managedObj, _api_proxytype_tag_refclass tag)
	{
		lpt(nativeObj, ref managedObj);
	}

	internal static void ToPublicView(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj, _api_publictype_tag_commontype tag)
	{
		ToPublicViewFromProxy(pProxyObj, ref pPublicObj);
	}

	internal unsafe static void DestroyAfvSlot(crs.AfvAllocator* _Al, std.AfvBlock* _Ptr)
	{
		lyi(_Ptr);
	}

	/// <summary>
	/// Exchange semantics: _Val takes the new pointer, and its previous pointer is returned.
	/// _New_val is left unchanged.
	/// </summary>
	internal unsafe static std.PointerSlot* SwapPjPointers(std.PointerSlot** _Val, std.PointerSlot** _New_val)
	{
		std.PointerSlot* result = *_Val;
		*_Val = *_New_val;
		return result;
	}

	internal unsafe static std.PointerWrapperView* ForwardPf(std.PointerWrapperView* _Right)
	{
		return _Right;
	}

	internal unsafe static void DeallocateNxFromPc(crs.ContainerAllocator* _Al, std.NxBlock* _Ptr)
	{
		lyo((std.PointerWrapper*)_Ptr);
	}

	internal unsafe static void DeallocateAfvArray(crs.AfvAllocator* _Al, std.AfvBlock* _Ptr, ulong _Count)
	{
		qbt(_Ptr);
	}

	/// <summary>
	/// Allocates the same way as AllocateNxBlock, through qbu with 16. DeallocateAfvArray gives the
	/// block back through qbt.
	/// </summary>
	internal unsafe static std.AfvBlock* AllocateAfvArray(crs.AfvAllocator* _Al, ulong _Count)
	{
		return (std.AfvBlock*)qbu(_Count, 16uL);
	}

	internal unsafe static crs.AfvAllocator* CastToAgm(crs.AfvContainerSlot* slot)
	{
		return (crs.AfvAllocator*)slot;
	}

	internal unsafe static std.AfvBlock** CastToAfvPointer(crs.AfvContainerSlot* slot)
	{
		return (std.AfvBlock**)slot;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasAfsValue(crs.AfvContainerSlot* slot)
	{
		return *(long*)slot != 0L;
	}

	/// <summary>
	/// Hands the Pick over to the caller and leaves the slot empty, so ReleasePickSlot on that slot
	/// later does nothing.
	/// </summary>
	internal unsafe static Pick* TakePick(PickSlot* slot)
	{
		Pick* result = *(Pick**)slot;
		*(long*)slot = 0L;
		return result;
	}

	internal unsafe static AllocatorWrapper* CastToPgFromPo(std.AllocatorSource* source)
	{
		return (AllocatorWrapper*)source;
	}

	internal unsafe static std.PointerWrapperView* CastToPfAlt(std.PointerWrapper* wrapper)
	{
		return (std.PointerWrapperView*)wrapper;
	}

	internal unsafe static std.ValueSlot* CastToAgu(std.PointerWrapper* wrapper)
	{
		return (std.ValueSlot*)wrapper;
	}

	internal unsafe static void DeallocatePcBlock(crs.ContainerAllocator* b, void* p, ulong count)
	{
		qbt(p);
	}

	internal unsafe static std.NxBlock* AllocateNxCount(crs.ContainerAllocator* b, ulong nObjects)
	{
		return (std.NxBlock*)qbu(nObjects, 16uL);
	}

	internal unsafe static std.PointerSlot** ForwardPjPointer(std.PointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgumentPack* ForwardMc(std.ArgumentPack* b, std._Exact_args_t tag)
	{
		return b;
	}

	/// <summary>
	/// A null proxy always gives a null Element. When a creator is found but produces something
	/// that is not an Element, the as cast gives null.
	/// </summary>
	internal static void ToPublicElementFromProxy(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj)
	{
		if (pProxyObj == null)
		{
			pPublicObj = null;
			return;
		}
		// If PublicAPIRuntimeMap has no creator for this proxy, pPublicObj is not assigned and
		// keeps whatever value the caller passed in.
		PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
		if (publicAPICreator != null)
		{
			pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.Element;
		}
	}

	/// <summary>
	/// Applies the same rules as ToPublicElementFromProxy to views. The result is cast to View, and
	/// pPublicObj is left as it is when no creator exists.
	/// </summary>
	internal static void ToPublicViewFromProxy(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj)
	{
		if (pProxyObj == null)
		{
			pPublicObj = null;
			return;
		}
		PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
		if (publicAPICreator != null)
		{
			pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.View;
		}
	}

	internal unsafe static ElementId* ForwardElementId(ElementId* _Right)
	{
		return _Right;
	}

	internal unsafe static void AssignPjPointer(std.PointerSlot** target, std.PointerSlot** b)
	{
		*target = *b;
	}

	internal unsafe static void DestroyAgmAfv(crs.AfvAllocator* b, std.AfvBlock* p)
	{
		lyi(p);
	}

	internal unsafe static void NoOpElementId(AllocatorWrapper* _Al, ElementId* _Ptr)
	{
	}

	internal unsafe static ARuntimeClass** ForwardRuntimeClassPointer(ARuntimeClass** _Right)
	{
		return _Right;
	}

	/// <summary>
	/// Stores the address of the runtime class pointer, not the class itself.
	/// GetRuntimeClassPointer reads that address back.
	/// </summary>
	internal unsafe static std.ArgSlot* SetArgFromPointer(std.ArgSlot* b, ARuntimeClass** _This_arg)
	{
		*(ARuntimeClass***)b = _This_arg;
		return b;
	}

	internal unsafe static std.ArgumentPack* ForwardMcAlt(std.ArgumentPack* b)
	{
		return b;
	}

	internal unsafe static void DeallocateNxFromPc2(crs.ContainerAllocator* b, std.NxBlock* p)
	{
		lyo((std.PointerWrapper*)p);
	}

	/// <summary>
	/// Same exchange as SwapPjPointers, except the new value comes from an untyped pointer and is
	/// cast before it is stored.
	/// </summary>
	internal unsafe static std.PointerSlot* SwapPjWithVoid(std.PointerSlot** _Val, void** _New_val)
	{
		std.PointerSlot* result = *_Val;
		*_Val = (std.PointerSlot*)*_New_val;
		return result;
	}

	internal unsafe static void NoOpPj(std.PointerSlot** target)
	{
	}

	internal unsafe static std.PointerWrapperView* ForwardPfAlt(std.PointerWrapperView* _Right)
	{
		return _Right;
	}

	internal unsafe static std.HashNodeView* CastToAhdFromAgw(std.HashNodeSlot* slot)
	{
		return (std.HashNodeView*)slot;
	}

	internal unsafe static HashAllocator* CastToAhbFromAgw(std.HashNodeSlot* slot)
	{
		return (HashAllocator*)slot;
	}

	internal unsafe static std.AfvBlock** CastToAfvPointerAlt(crs.AfvContainerSlot* slot)
	{
		return (std.AfvBlock**)slot;
	}

	internal unsafe static void DeallocateAgmBlock(crs.AfvAllocator* b, void* p, ulong count)
	{
		qbt(p);
	}

	internal unsafe static std.AfvBlock* AllocateAfvBlock(crs.AfvAllocator* b, ulong nObjects)
	{
		return (std.AfvBlock*)qbu(nObjects, 16uL);
	}

	internal unsafe static std.ValueSlot* CastToAguFromAtu(std.ValueSlotSource* source)
	{
		return (std.ValueSlot*)source;
	}

	/// <summary>
	/// Runs lyo on the block and frees 16 bytes when bit 0 of flags is set. DestroyNx runs the same
	/// lyo but never frees.
	/// </summary>
	internal unsafe static void* ReleaseNxBlock(std.NxBlock* block, uint flags)
	{
		lyo((std.PointerWrapper*)block);
		if ((flags & 1) != 0)
		{
			delete(block, 16uL);
		}
		return block;
	}

	internal unsafe static void DestroyNx(std.NxBlock* block)
	{
		lyo((std.PointerWrapper*)block);
	}

	internal unsafe static std.PointerSlot** ForwardPjPtr(std.PointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static void NoOpPgElementId(AllocatorWrapper* _Al, ElementId* _Ptr)
	{
	}

	internal unsafe static ARuntimeClass** CastToRuntimeClassPointer(std.PairSlot* _Right)
	{
		return (ARuntimeClass**)_Right;
	}

	internal unsafe static std.ArgPointerSlot** ForwardAgyPointer(std.ArgPointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgSlot* SetArgFromThisArg(std.ArgSlot* b, ARuntimeClass** _This_arg)
	{
		*(ARuntimeClass***)b = _This_arg;
		return b;
	}

	internal unsafe static std.PairSlot* ForwardAhh(std.PairSlot* _Right)
	{
		return _Right;
	}

	internal unsafe static std.piecewise_construct_t* ForwardPiecewise(std.piecewise_construct_t* _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgSlot* ForwardAgz(std.ArgSlot* _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgumentPack* ForwardMcExact(std.ArgumentPack* _Right)
	{
		return _Right;
	}

	/// <summary>
	/// Everything for node construction, including allocator, target, tag, key argument and value
	/// pack, is passed to lyq unchanged.
	/// </summary>
	internal unsafe static void ConstructPairNode(HashAllocator* _Al, std.PairSlot* _Ptr, std.piecewise_construct_t* b, std.ArgSlot* c, std.ArgumentPack* h)
	{
		lyq(_Al, _Ptr, b, c, h);
	}

	internal unsafe static void AssignAgyPointer(std.ArgPointerSlot** target, std.ArgPointerSlot** b)
	{
		*target = *b;
	}

	internal unsafe static std.ArgPointerSlot** ForwardAgyAlt(std.ArgPointerSlot** _Right)
	{
		return _Right;
	}

	/// <summary>
	/// Stores the cast new value in _Val and returns the pointer _Val held before.
	/// </summary>
	internal unsafe static std.ArgPointerSlot* SwapAgyPointers(std.ArgPointerSlot** _Val, void** _New_val)
	{
		std.ArgPointerSlot* result = *_Val;
		*_Val = (std.ArgPointerSlot*)*_New_val;
		return result;
	}

	internal unsafe static void NoOpAgy(std.ArgPointerSlot** target)
	{
	}

	internal unsafe static void NoOpAhh(HashAllocator* _Al, std.PairSlot* _Ptr)
	{
	}

	internal unsafe static std.HashNodeView* ForwardAhd(std.HashNodeView* _Right)
	{
		return _Right;
	}

	/// <summary>
	/// Returns a pointer to the smaller of the two values and prefers _Left on a tie. For 5 and 3
	/// it returns _Right, and for 4 and 4 it returns _Left.
	/// </summary>
	internal unsafe static uint* MaxUintPointer(uint* _Left, uint* _Right)
	{
		return (*_Right >= *_Left) ? _Left : _Right;
	}

	internal unsafe static HashAllocator* CastToAhbFromAhj(std.HashAllocatorSource* source)
	{
		return (HashAllocator*)source;
	}

	internal unsafe static std.HashNodeView* CastToAhdAlt(std.HashNodeSlot* slot)
	{
		return (std.HashNodeView*)slot;
	}

	internal unsafe static std.HashComparer* CastToAhk(std.HashNodeSlot* slot)
	{
		return (std.HashComparer*)slot;
	}

	/// <summary>
	/// Orders runtime classes by pointer address, not by any property of the class. The ordering
	/// only holds while those objects stay at the same addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LessRuntimeClass(std.HashComparer* comparer, ARuntimeClass** _Left, ARuntimeClass** _Right)
	{
		return *_Left < *_Right;
	}

	internal unsafe static AllocatorWrapper* ReturnPgFirst(AllocatorWrapper* first, AllocatorWrapper* _Al)
	{
		return first;
	}

	internal unsafe static AllocatorWrapper* CastToPgAlt(std.PointerWrapper* wrapper)
	{
		return (AllocatorWrapper*)wrapper;
	}

	/// <summary>
	/// Same store as SetArgFromPointer. The tag only selects the overload.
	/// </summary>
	internal unsafe static std.ArgSlot* SetArgWithExact(std.ArgSlot* b, std._Exact_args_t tag, ARuntimeClass** _This_arg)
	{
		*(ARuntimeClass***)b = _This_arg;
		return b;
	}

	internal unsafe static std.ArgPointerSlot** ForwardAgyVal(std.ArgPointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgPointerSlot** ForwardAgyArg(std.ArgPointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static void NoOpAhhAlt(HashAllocator* _Al, std.PairSlot* _Right)
	{
	}

	internal unsafe static AllocatorWrapper* ForwardPg(AllocatorWrapper* _Right)
	{
		return _Right;
	}

	internal unsafe static std.HashNodeView* ForwardAhdAlt(std.HashNodeView* _Right)
	{
		return _Right;
	}

	internal unsafe static std.HashComparer* CastToAhk(std.HashComparerSource* source)
	{
		return (std.HashComparer*)source;
	}

	/// <summary>
	/// The value comes straight from lzw.
	/// </summary>
	internal unsafe static uint GetAhbSize(HashAllocator* allocator)
	{
		return lzw(allocator);
	}

	internal unsafe static HashAllocator* CastToAhbAlt(std.HashNodeSlot* slot)
	{
		return (HashAllocator*)slot;
	}

	internal unsafe static AllocatorWrapper* CastToPgFromPoAlt(std.AllocatorSource* source)
	{
		return (AllocatorWrapper*)source;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static AllocatorWrapper* SetPgOperator(AllocatorWrapper* b, AllocatorWrapper* other)
	{
		return b;
	}

	internal unsafe static std.ValueSlot* ReturnAgu(std.PointerWrapper* wrapper, std.ValueSlot* value)
	{
		return value;
	}

	internal unsafe static std.RuntimeClassSlot* SetAhsPointer(std.RuntimeClassSlot* b, ARuntimeClass** _Right)
	{
		*(ARuntimeClass***)b = _Right;
		return b;
	}

	internal unsafe static std.ValueSlot* ForwardAgu(std.ValueSlot* _Right)
	{
		return _Right;
	}

	internal unsafe static std._One_then_variadic_args_t* ForwardVariadic(std._One_then_variadic_args_t* _Right)
	{
		return _Right;
	}

	internal unsafe static HashAllocator* CastToAhbFromAhjAlt(std.HashAllocatorSource* source)
	{
		return (HashAllocator*)source;
	}

	/// <summary>
	/// The slot itself, viewed as a HashAllocator, is handed to mah, and mah's result overwrites
	/// the slot's first 8 bytes.
	/// </summary>
	internal unsafe static void SetAgwFromMah(std.HashNodeSlot* slot)
	{
		*(long*)slot = mah((HashAllocator*)slot);
	}

	/// <summary>
	/// Reads back the pointer-to-pointer that SetArgFromPointer, SetArgFromThisArg or
	/// SetArgWithExact stored in the tuple slot.
	/// </summary>
	internal unsafe static ARuntimeClass** GetRuntimeClassPointer(std.ArgSlot* _Tuple)
	{
		return *(ARuntimeClass***)_Tuple;
	}

	internal unsafe static std.PointerSlot* ConstructPjFromPc(std.PointerWrapper* wrapper, ElementId* _Val)
	{
		return ConstructPj(wrapper, _Val);
	}

	internal unsafe static void AssignPjPointerAlt(std.PointerSlot** target, std.PointerSlot** b)
	{
		*target = *b;
	}

	internal unsafe static std.HashComparer* ForwardAhk(std.HashComparer* _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgSlot* ForwardAgzAlt(std.ArgSlot* _Right)
	{
		return _Right;
	}

	/// <summary>
	/// The first 8 bytes of the wrapper are read as a number and passed to maw together with the
	/// wrapper and the ElementId. ConstructPjFromPc goes through this same path.
	/// </summary>
	internal unsafe static std.PointerSlot* ConstructPj(std.PointerWrapper* wrapper, ElementId* value)
	{
		long hPtr = *(long*)wrapper;
		return maw((AllocatorWrapper*)wrapper, hPtr, value);
	}

	internal unsafe static std.PointerSlot** ForwardPjPointerAlt(std.PointerSlot** _Right)
	{
		return _Right;
	}

	internal unsafe static std.ArgPointerSlot* SwapAgyValues(std.ArgPointerSlot** _Val, std.ArgPointerSlot** _New_val)
	{
		std.ArgPointerSlot* result = *_Val;
		*_Val = *_New_val;
		return result;
	}

	internal unsafe static void AssignAgyPointerAlt(std.ArgPointerSlot** target, std.ArgPointerSlot** b)
	{
		*target = *b;
	}

	internal unsafe static HashAllocator* ForwardAhb(HashAllocator* _Right)
	{
		return _Right;
	}

	internal unsafe static ElementId* ForwardElementIdAlt(ElementId* _Right)
	{
		return _Right;
	}

	/// <summary>
	/// Return the largest uint and the largest long, 4294967295 and 9223372036854775807.
	/// </summary>
	internal static uint MaxUint()
	{
		return uint.MaxValue;
	}

	internal static long MaxLong()
	{
		return long.MaxValue;
	}

	internal unsafe static void NoOpVoidBlock(ulong size, void* block)
	{
	}

	/// <summary>
	/// The flags rule from ReleaseAPIPickFilter again, using pwl for cleanup and an 8-byte free.
	/// </summary>
	internal unsafe static void* ReleaseAStringHandle(AString* text, uint flags)
	{
		pwl(text);
		if ((flags & 1) != 0)
		{
			delete(text, 8uL);
		}
		return text;
	}

	/// <summary>
	/// The result comes straight from qau.
	/// </summary>
	internal unsafe static ARuntimeClass* GetBaseClass(ARuntimeClass* pClass)
	{
		return qau(pClass);
	}

	internal unsafe static void delete(void* pointer, void* where, bq.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Allocates nothing and returns _Where, so the object is built at the address the caller
	/// supplies. The delete overload with the same tag above does nothing to match.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong size, void* _Where, bq.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Writes the session id into the first 4 bytes as an int. A uint above int.MaxValue keeps the
	/// same bits, so 4294967295 is stored as -1.
	/// </summary>
	internal unsafe static SlogData.SessionID* SetSessionId(SlogData.SessionID* session, uint sid)
	{
		*(int*)session = (int)sid;
		return session;
	}

	/// <summary>
	/// Assigns through wsv on the path storage. AssignPathOperator below uses msp instead, so the
	/// two assignments take different paths.
	/// </summary>
	internal unsafe static std.filesystem.path* AssignPath(std.filesystem.path* target, std.filesystem.path* source)
	{
		wsv((std.PathStorage*)target, (std.PathStorage*)source);
		return target;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.filesystem.path* AssignPathOperator(std.filesystem.path* target, std.filesystem.path* source)
	{
		msp((std.PathStorage*)target, (std.PathStorage*)source);
		return target;
	}

	internal static AddInError.ErrorType MapWarningToErrorType(WarningType warningType)
	{
		// Each named WarningType maps to the ErrorType of the same name. The unnamed value 14
		// passes through as the same number, and any other value becomes -1.
		return warningType switch
		{
			WarningType.InvalidGraphicsContext => AddInError.ErrorType.InvalidGraphicsContext, 
			WarningType.InvalidDataModificationOutsideTransaction => AddInError.ErrorType.InvalidDataModificationOutsideTransaction, 
			WarningType.TransactionStatus => AddInError.ErrorType.TransactionStatus, 
			WarningType.InvalidDataModificationForEvaluation => AddInError.ErrorType.InvalidDataModificationForEvaluation, 
			WarningType.PerformanceWarning => AddInError.ErrorType.PerformanceWarning, 
			WarningType.InvalidOperation => AddInError.ErrorType.InvalidOperation, 
			WarningType.UnexpectedException => AddInError.ErrorType.UnexpectedException, 
			WarningType.ExpectedOutputGenerationFailure => AddInError.ErrorType.ExpectedOutputGenerationFailure, 
			WarningType.ExternalResourceOutOfSync => AddInError.ErrorType.ExternalResourceOutOfSync, 
			WarningType.UnsafeMethodCall => AddInError.ErrorType.UnsafeMethodCall, 
			WarningType.DynamoBackgroundThreadCommandEnqueueing => AddInError.ErrorType.DynamoBackgroundThreadCommandEnqueueing, 
			WarningType.ServiceProviderRequestWhenTerminating => AddInError.ErrorType.ServiceProviderRequestWhenTerminating, 
			WarningType.ZeroLengthCall => AddInError.ErrorType.ZeroLengthCall, 
			(WarningType)14 => (AddInError.ErrorType)14, 
			_ => (AddInError.ErrorType)(-1), 
		};
	}

	internal static void releaseUIApplicationSingletons()
	{
		UIApplication.ReleaseUIApplicationSingleton();
	}

	/// <summary>
	/// The existing panel names are read from the entry for tabId in RibbonItemDictionary. An
	/// ArgumentException is thrown when newPanelName is already a key there.
	/// </summary>
	internal static void VerifyPanelNameExclusive(string tabId, string newPanelName)
	{
		if (UIApplication.RibbonItemDictionary[tabId].ContainsKey(newPanelName))
		{
			string message = "The panel with name " + newPanelName + " already exists!";
			string paramName = "newPanelName";
			string function = "`anonymous-namespace'::verifyPanelNameExclusive";
			throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIUIApplicationHandwritten.cpp", 284, function), message, paramName);
		}
	}

	/// <summary>
	/// Only AddIns and Analyze are handled, each found by its display name through FindTab. Any
	/// other Tab value throws an ArgumentException naming tab.
	/// </summary>
	internal static Autodesk.Windows.RibbonTab GetRibbonTabByEnum(Tab tab)
	{
		Autodesk.Windows.RibbonTab ribbonTab;
		switch (tab)
		{
		case Tab.AddIns:
		{
			string tabName = "Add-Ins";
			ribbonTab = RevitRibbonControl.RibbonControl.FindTab(tabName);
			break;
		}
		case Tab.Analyze:
		{
			string tabName = "Analyze";
			ribbonTab = RevitRibbonControl.RibbonControl.FindTab(tabName);
			break;
		}
		default:
			throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIUIApplicationHandwritten.cpp", 301, "`anonymous-namespace'::getTargetTab"), "Unexpected tab", "tab");
		}
		return ribbonTab;
	}

	/// <summary>
	/// Checks run in this order: null, then the built-in tab names, then the dictionary. A null
	/// name therefore always gives ArgumentNullException and never reaches the comparisons.
	/// </summary>
	internal static Autodesk.Windows.RibbonTab GetRibbonTabByName(string tabName)
	{
		if (tabName == null)
		{
			string paramName = "tabName";
			throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIUIApplicationHandwritten.cpp", 312, "`anonymous-namespace'::getTargetTab"), paramName);
		}
		// The two built-in tab names return null instead of a tab, so callers have to handle null
		// for Add-Ins and Analyze.
		if (tabName == "Add-Ins" || tabName == "Analyze")
		{
			return null;
		}
		// Any other name must already be a key in RibbonItemDictionary. Otherwise an
		// ArgumentException with the message Unexpected tab is thrown.
		if (!UIApplication.RibbonItemDictionary.ContainsKey(tabName))
		{
			string paramName = "tabName";
			string message = "Unexpected tab.";
			string function = "`anonymous-namespace'::getTargetTab";
			throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIUIApplicationHandwritten.cpp", 319, function), message, paramName);
		}
		// Only names that passed every check above get here, and the tab is then found by name
		// through FindTab.
		return RevitRibbonControl.RibbonControl.FindTab(tabName);
	}
}
