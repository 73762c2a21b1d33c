/*
 * Thin native-interop helpers that work on raw memory, many by reading or writing the single
 * 8-byte pointer slot at the start of a record. Take* returns the stored pointer and zeroes the
 * slot, Set* overwrites it, Move* shifts it from one slot to another, and Release* runs a cleanup
 * call on a non-null pointer and then zeroes the slot. The Destroy* methods pair a cleanup call
 * with an optional sized delete chosen by flag bits. The Allocate* methods guard element counts
 * against 64-bit overflow before choosing between lgb and new. Other helpers convert between
 * native pointers, proxy objects and public managed objects, keep GCHandles in native slots, and
 * wrap critical-section entry and exit.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Forwards to DestroyMapNodes, which hands this same address to lck under both its kl and kn
	/// views.
	/// </summary>
	internal unsafe static void ResetMapStorage(std.fi* b)
	{
		DestroyMapNodes((std.ju*)b);
	}

	/// <summary>
	/// Follows the same pattern for the tree storage: DestroyTreeNodes passes the address to lcj as
	/// both ki and kk.
	/// </summary>
	internal unsafe static void ResetTreeStorage(std.fj* b)
	{
		DestroyTreeNodes((std.jt*)b);
	}

	/// <summary>
	/// Stores the native path pointer in the first 8 bytes of the wrapper; whatever was stored
	/// there before is overwritten without being released.
	/// </summary>
	internal unsafe static void SetGraphicsPathHandle(Gdiplus.GraphicsPath* b, Gdiplus.GpPath* nativePath)
	{
		*(long*)b = (long)nativePath;
	}

	internal unsafe static ATL.ATLImplementationDetails.CImageStaticInitializer* InitImageStatics(ATL.ATLImplementationDetails.CImageStaticInitializer* b)
	{
		// lbi runs before lbj; the record b itself is not written and is returned as it came in.
		lbi();
		lbj();
		return b;
	}

	internal unsafe static void InitGdiPlusWrapper(ATL.CImage.CInitGDIPlus* b)
	{
		lbq(b);
	}

	/// <summary>
	/// Writes type into the first 4 bytes and returns the same pointer so the call can be chained.
	/// </summary>
	internal unsafe static EoaType* SetEoaTypeValue(EoaType* b, int type)
	{
		*(int*)b = type;
		return b;
	}

	/// <summary>
	/// Casts the gm to an hq and clears it through the same lcl call that ResetHashSet uses.
	/// </summary>
	internal unsafe static void ResetHashTable(std.gm* b)
	{
		lcl((std.hq*)b);
	}

	internal unsafe static APIUIUnmanaged.CustomOptionsPage* TakeCustomOptionsPage(FixedRecord06* b)
	{
		// Hands the stored page pointer back to the caller and leaves the slot zero, so a later
		// ReleaseCustomOptionsPage on this record finds null and calls nothing.
		long previous = *(long*)b;
		*(long*)b = 0L;
		return (APIUIUnmanaged.CustomOptionsPage*)previous;
	}

	internal unsafe static void ReleaseCustomOptionsPage(FixedRecord06* b)
	{
		APIUIUnmanaged.CustomOptionsPage* ptr = (APIUIUnmanaged.CustomOptionsPage*)*(long*)b;
		// An empty slot skips pvu, and the slot is zeroed either way, so a second call finds null
		// and does nothing.
		if (ptr != null)
		{
			pvu(ptr, 1U);
		}
		*(long*)b = 0L;
	}

	/// <summary>
	/// Overwrites the slot without releasing any earlier pointer, so an occupied slot should go
	/// through ReleaseCustomOptionsPage or TakeCustomOptionsPage first.
	/// </summary>
	internal unsafe static FixedRecord06* SetCustomOptionsPage(FixedRecord06* b, APIUIUnmanaged.CustomOptionsPage* p)
	{
		*(long*)b = (long)p;
		return b;
	}

	internal unsafe static void ResetHashSet(std.hq* b)
	{
		lcl(b);
	}

	internal unsafe static void DestroyTreeNodes(std.jt* b)
	{
		// The jt, ki and kk views share one start address, so lcj receives the same memory twice
		// under two types; CastToKi and CastToKk produce the same two reinterpretations.
		lcj((std.ki*)b, (std.kk*)b);
	}

	internal unsafe static void DestroyMapNodes(std.ju* b)
	{
		// As in DestroyTreeNodes, the ju, kl and kn views share one start address, and lck
		// receives it under both types.
		lck((std.kl*)b, (std.kn*)b);
	}

	internal unsafe static void ReleaseRestoredTabInfo(CMFCRestoredTabInfo* b)
	{
		pwi((AtlStringBuffer*)b);
	}

	internal unsafe static std.gm* ReturnGmPointer(std.gm* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ki* CastToKi(std.jt* b)
	{
		return (std.ki*)b;
	}

	internal unsafe static std.kk* CastToKk(std.jt* b)
	{
		return (std.kk*)b;
	}

	internal unsafe static std.kl* CastToKl(std.ju* b)
	{
		return (std.kl*)b;
	}

	internal unsafe static std.kn* CastToKn(std.ju* b)
	{
		return (std.kn*)b;
	}

	internal unsafe static void FreeKkNode(std.kk* _Al, std.lz* _Ptr)
	{
		// Frees exactly 56 bytes, the size of one lz element as used by AllocateLzArray; the
		// allocator argument is not read.
		delete((void*)_Ptr, 1UL * 56UL);
	}

	internal unsafe static void FreeKnNode(std.kn* _Al, std.lu* _Ptr)
	{
		// Frees exactly 48 bytes, matching the lu element size in AllocateLuArray; the allocator
		// argument is not read.
		delete((void*)_Ptr, 1UL * 48UL);
	}

	internal unsafe static std.ki* ReturnKiValue(std.ki* _Val)
	{
		return _Val;
	}

	internal unsafe static std.kl* ReturnKlValue(std.kl* _Val)
	{
		return _Val;
	}

	internal unsafe static std.kk* CastNcToKk(std.nc* b)
	{
		return (std.kk*)b;
	}

	/// <summary>
	/// lee reads the kk view of this same address, and its result is written back into the first 8
	/// bytes, overwriting what was there.
	/// </summary>
	internal unsafe static void SetJtFromKk(std.jt* b)
	{
		*(long*)b = (long)lee((std.kk*)b);
	}

	internal unsafe static std.kn* CastNdToKn(std.nd* b)
	{
		return (std.kn*)b;
	}

	internal unsafe static void SetJuFromKn(std.ju* b)
	{
		*(long*)b = (long)lef((std.kn*)b);
	}

	/// <summary>
	/// Works as an exchange. Example: with *_Val = A and *_New_val = B, the call leaves *_Val = B,
	/// returns A, and leaves *_New_val still B.
	/// </summary>
	internal unsafe static std.lz* SwapLzPointers(std.lz** _Val, std.lz** _New_val)
	{
		long previous = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std.lz*)previous;
	}

	/// <summary>
	/// A slot holding a raw lz pointer needs no destruction work, so the body is empty.
	/// </summary>
	internal unsafe static void NoOpLzDestroy(std.lz** _Obj)
	{
	}

	/// <summary>
	/// Performs the same exchange as SwapLzPointers, for lu slots.
	/// </summary>
	internal unsafe static std.lu* SwapLuPointers(std.lu** _Val, std.lu** _New_val)
	{
		long previous = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std.lu*)previous;
	}

	internal unsafe static void NoOpLuDestroy(std.lu** _Obj)
	{
	}

	internal unsafe static std.lz** ReturnLzPointerRef(std.lz** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.nl* ReturnNlValue(std.nl* _Val)
	{
		return _Val;
	}

	internal unsafe static std.lu** ReturnLuPointerRef(std.lu** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.gq* ReturnGqValue(std.gq* _Val)
	{
		return _Val;
	}

	internal unsafe static std.lr* ReturnLrValue(std.lr* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std._Zero_then_variadic_args_t* ReturnZeroThenVariadicArgs(std._Zero_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ListHandle* ReturnLsValue(ListHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ClearAStringFromKn(std.kn* allocator, std.gq* _Ptr)
	{
		// The allocator is ignored; only the AString contents are released through pwl, and the
		// 16-byte storage is kept, unlike DestroyAStringWithFlags with bit 1 set.
		pwl((AString*)_Ptr);
	}

	internal unsafe static jf* GetJfFromProxyLink(fx* b)
	{
		return (jf*)pvw((ProxyLink*)b);
	}

	internal unsafe static jh* GetJhFromProxyLink(fw* b)
	{
		return (jh*)pvw((ProxyLink*)b);
	}

	/// <summary>
	/// Bit 1 of flags asks for the 16-byte storage to be freed after the string is cleared. Without
	/// it, only the contents are released.
	/// </summary>
	internal unsafe static void* DestroyAStringWithFlags(std.gq* b, uint flags)
	{
		// The string is cleared first because pwl needs the storage to be valid, and the optional
		// delete below would invalidate it.
		pwl((AString*)b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 16UL);
		}
		// The pointer is returned even when its storage was freed, so it must not be dereferenced
		// after a call with bit 1 set.
		return (void*)b;
	}

	internal unsafe static void ClearAString(std.gq* b)
	{
		pwl((AString*)b);
	}

	internal unsafe static std.lz** ReturnLzPointerRefCopy(std.lz** _Val)
	{
		return _Val;
	}

	internal unsafe static std.lu** ReturnLuPointerRefCopy(std.lu** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies only the pointer value, so both slots then refer to the same lz node.
	/// </summary>
	internal unsafe static void AssignLzPointer(std.lz** _Obj, std.lz** b)
	{
		*(long*)_Obj = *(long*)b;
	}

	internal unsafe static void AssignLuPointer(std.lu** _Obj, std.lu** b)
	{
		*(long*)_Obj = *(long*)b;
	}

	internal unsafe static std.lz* AllocateLzArray(std.kk* b, ulong _Count)
	{
		// 329406144173384850 is the largest count whose product with 56 still fits in 64 bits, so
		// any larger count is sent to lga before the multiply.
		if (_Count > 329406144173384850UL)
		{
			lga();
		}
		ulong byteCount = _Count * 56UL;
		void* ptr;
		// A zero count yields null without allocating anything.
		if (byteCount == 0UL)
		{
			ptr = null;
		}
		else
		{
			// Example: 3 elements need 168 bytes and go through new; 100 elements need 5600 bytes,
			// which is at or above 4096, and go through lgb.
			if (byteCount >= 4096UL)
			{
				ptr = lgb(byteCount);
			}
			else
			{
				ptr = @new(byteCount);
			}
		}
		return (std.lz*)ptr;
	}

	internal unsafe static std.kk* ReturnKkPointer(std.kk* b)
	{
		return b;
	}

	internal unsafe static std.lu* AllocateLuArray(std.kn* b, ulong _Count)
	{
		// 384307168202282325 is the largest count whose product with 48 fits in 64 bits; any
		// larger count is sent to lga first.
		if (_Count > 384307168202282325UL)
		{
			lga();
		}
		ulong byteCount = _Count * 48UL;
		void* ptr;
		if (byteCount == 0UL)
		{
			ptr = null;
		}
		else
		{
			// Example: 85 elements give 4080 bytes and use new; 86 elements give 4128 bytes and
			// use lgb.
			if (byteCount >= 4096UL)
			{
				ptr = lgb(byteCount);
			}
			else
			{
				ptr = @new(byteCount);
			}
		}
		return (std.lu*)ptr;
	}

	internal unsafe static std.kn* ReturnKnPointer(std.kn* b)
	{
		return b;
	}

	/// <summary>
	/// Computes only the byte size that AllocateLzArray would request, behind the same overflow
	/// guard; for example, 10 elements give 560 bytes.
	/// </summary>
	internal static ulong ComputeLzAllocSize(ulong _Count)
	{
		if (_Count > 329406144173384850UL)
		{
			lga();
		}
		return _Count * 56UL;
	}

	/// <summary>
	/// Computes the lu byte size behind the same guard as AllocateLuArray; for example, 10 elements
	/// give 480 bytes.
	/// </summary>
	internal static ulong ComputeLuAllocSize(ulong _Count)
	{
		if (_Count > 384307168202282325UL)
		{
			lga();
		}
		return _Count * 48UL;
	}

	[SpecialName]
	internal unsafe static std.mc* AssignMc(std.mc* b, std.mc* assignVal)
	{
		// Nothing is copied from assignVal; the destination is returned unchanged.
		return b;
	}

	internal unsafe static void NoOpFakeProxyDestroy(std._Fake_proxy_ptr_impl* b)
	{
	}

	internal unsafe static std._Fake_proxy_ptr_impl* ReturnFakeProxyPointer(std._Fake_proxy_ptr_impl* b, std._Fake_allocator* allocator, std._Container_base0* container)
	{
		// The allocator and container arguments are not read; b is returned untouched.
		return b;
	}

	/// <summary>
	/// Unlike AllocateBytesChecked, sends every size straight to new, zero included.
	/// </summary>
	internal unsafe static void* AllocateRawBytes(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	internal unsafe static void* AllocateBytesChecked(ulong _Bytes)
	{
		// Uses the same size rule as the Allocate*Array methods but without a count check: zero
		// bytes gives null, 4096 bytes or more go to lgb, and smaller sizes go to new.
		bool flag = _Bytes == 0UL;
		void* result;
		if (flag)
		{
			result = null;
		}
		else
		{
			if (_Bytes >= 4096UL)
			{
				result = lgb(_Bytes);
			}
			else
			{
				result = @new(_Bytes);
			}
		}
		return result;
	}

	/// <summary>
	/// Placement form: returns _Where without touching the memory; _Size is not read.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong _Size, void* _Where)
	{
		return _Where;
	}

	internal unsafe static void NoOpContainerBaseDestroy(std._Container_base0* container)
	{
	}

	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint hresult;
		// A value that is zero or negative when read as signed passes through unchanged, so 0
		// stays 0 and values already in HRESULT form are left alone.
		if ((int)x <= 0)
		{
			hresult = x;
		}
		else
		{
			// Otherwise the low 16 bits are kept and 0x80070000 is ORed in, setting the failure
			// bit and facility 7 (Win32). Example: 5 gives 0x80070005, and 0x12345 keeps 0x2345 to
			// give 0x80072345.
			hresult = ((x & 65535U) | 2147942400U);
		}
		return (int)hresult;
	}

	internal unsafe static void* AllocateSize(ulong nSize)
	{
		return @new(nSize);
	}

	internal unsafe static void FreeMemory(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// This placement delete pairs with PlacementNew, which allocates nothing, so there is nothing
	/// to free.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* where, ag.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* _Where, ag.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Both document-switch callbacks ignore their arguments and do nothing.
	/// </summary>
	internal unsafe static void OnDocumentSwitchingBefore(APIDropHandlerFirewall* b, ADocument* pOldADoc, ADocument* pNewADoc)
	{
	}

	internal unsafe static void OnDocumentSwitchedAfter(APIDropHandlerFirewall* b, ADocument* pOldADoc, ADocument* pNewADoc)
	{
	}

	internal unsafe static void ReleaseProxyLink(zy* b)
	{
		pyv((ProxyLink*)b);
	}

	internal unsafe static void ConvertElementIdToProxy(ElementId* nativeObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy managedObj)
	{
		// Copies only the Value field of the native ElementId into a new proxy; no
		// PublicAPIRuntimeMap lookup happens here, unlike in ConvertElementIdFromProxy.
		managedObj = new Autodesk.Revit.Proxy.DB.ElementIdProxy((*nativeObj).Value);
	}

	internal unsafe static long ReadInt64Value(Int64Wrapper* b)
	{
		// Reads the first 8 bytes as a signed 64-bit value.
		return *(long*)b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDocumentChangeRestricted(RestrictDocumentChangeSetter* b, ElementId elementId)
	{
		// Returns false for every id; neither argument is read.
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDocumentChangeRestrictedAlt(RestrictDocumentChangeSetter* b, ElementId elementId)
	{
		return false;
	}

	internal unsafe static void ReleaseInvalidExternalObject(InvalidExternalObjectException* b)
	{
		// Passes the exception record to pxt under its ApplicationException view, the same call
		// that ReleaseInvalidOperation and ReleaseExternalApplicationException make.
		pxt((ApplicationException*)b);
	}

	/// <summary>
	/// Zeroes the slot without running pxb or freeing anything; ReleaseForbidDocumentChangeSetter
	/// is the variant that cleans up first.
	/// </summary>
	internal unsafe static FixedRecord73* ClearAbkPointer(FixedRecord73* b)
	{
		*(long*)b = 0L;
		return b;
	}

	internal unsafe static void* DestroyForbidDocumentChangeSetter(ForbidDocumentChangeSetter* b, uint flags)
	{
		// pxb runs before the optional 24-byte delete; ReleaseForbidDocumentChangeSetter performs
		// the same two steps through a slot.
		pxb(b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 24UL);
		}
		return (void*)b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasDropHandlerBridge(Autodesk.Revit.UI.IDropHandlerBridge* b)
	{
		// True only when lhz yields a non-null handler for the bridge; ConvertDropHandlerToManaged
		// uses lhz the same way after its pzj check.
		return lhz(b) != null;
	}

	internal unsafe static abb* MoveDoubleParameterValue(abb* b, FixedRecord44* o, void* where)
	{
		// Transfers the pointer: o ends zero and b receives it, so exactly one slot holds it
		// afterwards. The earlier value in b is overwritten without release, and where is not
		// read.
		DoubleParameterValue* ptr = (DoubleParameterValue*)*(long*)o;
		*(long*)o = 0L;
		*(long*)b = (long)ptr;
		return b;
	}

	internal unsafe static abb* MoveSpecialParameterValue(abb* b, abs* o, void* where)
	{
		// Performs the same transfer as MoveDoubleParameterValue, for SpecialParameterValue slots.
		SpecialParameterValue* ptr = (SpecialParameterValue*)*(long*)o;
		*(long*)o = 0L;
		*(long*)b = (long)ptr;
		return b;
	}

	internal unsafe static void MarshalStringToAString(string managedObj, AString* nativeObj)
	{
		// Passes null as the conversion parameter to lgs; MarshalStringToNative passes its
		// convParam instead.
		lgs(managedObj, nativeObj, null);
	}

	internal unsafe static void ConvertElementIdFromProxy(ElementId* nativeObj, ref Autodesk.Revit.DB.ElementId managedObj)
	{
		// Builds a proxy from the native Value, then maps it to a public ElementId through
		// ConvertProxyElementIdToPublicViaMap.
		Autodesk.Revit.Proxy.DB.ElementIdProxy elementIdProxy = new Autodesk.Revit.Proxy.DB.ElementIdProxy((*nativeObj).Value);
		ConvertProxyElementIdToPublicViaMap(elementIdProxy, ref managedObj);
	}

	internal unsafe static void ReleaseSpecialParameterValue(abs* b)
	{
		SpecialParameterValue* ptr = (SpecialParameterValue*)*(long*)b;
		// Runs pxh then pwx, the same pair that DestroySpecialParameterValue runs when bit 1 is
		// set and bit 4 is clear; zeroing afterwards makes a repeat call do nothing.
		if (ptr != null)
		{
			pxh(ptr);
			pwx((void*)ptr);
		}
		*(long*)b = 0L;
	}

	internal unsafe static void ReleaseDoubleParameterValue(FixedRecord44* b)
	{
		DoubleParameterValue* ptr = (DoubleParameterValue*)*(long*)b;
		// Runs pxi then pwt, matching DestroyDoubleParameterValue with flags equal to 1; the slot
		// is zeroed afterwards.
		if (ptr != null)
		{
			pxi(ptr);
			pwt((void*)ptr);
		}
		*(long*)b = 0L;
	}

	internal unsafe static void DestroyAcy(std.acy* b)
	{
		ljz(b);
	}

	internal unsafe static void ReleaseFailureMessage(aav* b)
	{
		FailureMessage* ptr = (FailureMessage*)*(long*)b;
		// Runs pxg followed by a 184-byte delete, as DestroyFailureMessage does with bit 1 set.
		if (ptr != null)
		{
			pxg(ptr);
			delete((void*)ptr, 1UL * 184UL);
		}
		*(long*)b = 0L;
	}

	internal unsafe static aav* MoveFailureMessage(aav* b, aav* o)
	{
		// Performs the same transfer as MoveDoubleParameterValue: o ends zero and b holds the
		// pointer.
		FailureMessage* ptr = (FailureMessage*)*(long*)o;
		*(long*)o = 0L;
		*(long*)b = (long)ptr;
		return b;
	}

	internal unsafe static zy* SetProxyLinkFromProxyLink(zy* b, zy* wp)
	{
		// Reads the target out of wp. A non-null target gets a reference through pvx before pxl
		// stores it in b; a null target stores null.
		APIDropHandlerFirewall* ptr = (APIDropHandlerFirewall*)pvw((ProxyLink*)wp);
		ReferenceableClass* reference;
		if (ptr != null)
		{
			reference = pvx((ReferenceableClass*)ptr);
		}
		else
		{
			reference = null;
		}
		pxl((ProxyLink*)b, reference);
		return b;
	}

	internal unsafe static void ReleaseForbidDocumentChangeSetter(FixedRecord73* b)
	{
		ForbidDocumentChangeSetter* ptr = (ForbidDocumentChangeSetter*)*(long*)b;
		if (ptr != null)
		{
			pxb(ptr);
			delete((void*)ptr, 1UL * 24UL);
		}
		*(long*)b = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeGcHandle(abj* b)
	{
		// The slot holds a GCHandle as an integer and must hold a live one, because converting a
		// zero value to GCHandle throws. After Free, the slot is zeroed.
		GCHandle gchandle = (GCHandle)new IntPtr(*(long*)b);
		gchandle.Free();
		*(long*)b = 0L;
	}

	[SpecialName]
	internal unsafe static abj* CopyGcHandle(abj* b, abj* r)
	{
		// Allocates a new handle to the same target instead of copying the integer, so each slot
		// holds its own handle and each must be freed with FreeGcHandle.
		GCHandle gchandle = (GCHandle)new IntPtr(*(long*)r);
		IntPtr copy = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(long*)b = (long)copy.ToPointer();
		return b;
	}

	internal unsafe static abj* AllocateGcHandle(abj* b, object t)
	{
		// A normal GCHandle keeps t reachable until FreeGcHandle is called on this slot.
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*(long*)b = (long)handle.ToPointer();
		return b;
	}

	internal unsafe static aar* CopyAar(aar* b, aar* other)
	{
		*(long*)b = 0L;
		lkm(b, other);
		return b;
	}

	internal unsafe static void* DestroyDoubleParameterValue(DoubleParameterValue* b, uint flags)
	{
		pxi(b);
		if ((flags & 1U) > 0U)
		{
			// When bit 1 is set, bit 4 picks the release: clear uses pwt, set uses a sized 32-byte
			// delete. Example: flags 1 gives pwt, flags 5 gives the delete, and flags 0 or 4 run
			// only pxi.
			if ((flags & 4U) == 0U)
			{
				pwt((void*)b);
			}
			else
			{
				delete((void*)b, 1UL * 32UL);
			}
		}
		return (void*)b;
	}

	internal unsafe static void* DestroySpecialParameterValue(SpecialParameterValue* b, uint flags)
	{
		pxh(b);
		if ((flags & 1U) > 0U)
		{
			// Uses the same flag rule as DestroyDoubleParameterValue, with pwx as the release when
			// bit 4 is clear.
			if ((flags & 4U) == 0U)
			{
				pwx((void*)b);
			}
			else
			{
				delete((void*)b, 1UL * 32UL);
			}
		}
		return (void*)b;
	}

	internal unsafe static void* DestroyFailureMessage(FailureMessage* b, uint flags)
	{
		pxg(b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 184UL);
		}
		return (void*)b;
	}

	internal unsafe static double* ReturnDoublePointer(double* _Arg)
	{
		return _Arg;
	}

	internal unsafe static Err* ReturnErrPointer(Err* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void MarshalStringToProxy(string managedObj, string* proxyObj, AString* nativeObj)
	{
		*(object*)proxyObj = managedObj;
		lgs(managedObj, nativeObj, null);
	}

	internal unsafe static void FormatAString(AString* b, char* fmt, char* e, char* h, char* l, char* n)
	{
		// The char pointers are passed to pxf as ushort pointers, a reinterpretation without
		// conversion since both are 16 bits wide.
		pxf(b, fmt, (ushort*)e, (ushort*)h, (ushort*)l, (ushort*)n);
	}

	internal unsafe static void ConvertElementIdWithProxy(ElementId* nativeObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy proxyObj, ref Autodesk.Revit.DB.ElementId managedObj)
	{
		// Fills both outputs: proxyObj gets the new proxy, and managedObj gets its public mapping.
		Autodesk.Revit.Proxy.DB.ElementIdProxy elementIdProxy = new Autodesk.Revit.Proxy.DB.ElementIdProxy((*nativeObj).Value);
		proxyObj = elementIdProxy;
		ConvertProxyElementIdToPublicViaMap(elementIdProxy, ref managedObj);
	}

	internal unsafe static SpecialParameterValue* TakeSpecialParameterValue(abs* b)
	{
		long previous = *(long*)b;
		*(long*)b = 0L;
		return (SpecialParameterValue*)previous;
	}

	internal unsafe static abs* SetSpecialParameterValue(abs* b, SpecialParameterValue* p)
	{
		*(long*)b = (long)p;
		return b;
	}

	internal unsafe static DoubleParameterValue* TakeDoubleParameterValue(FixedRecord44* b)
	{
		long previous = *(long*)b;
		*(long*)b = 0L;
		return (DoubleParameterValue*)previous;
	}

	internal unsafe static FixedRecord44* SetDoubleParameterValue(FixedRecord44* b, DoubleParameterValue* p)
	{
		*(long*)b = (long)p;
		return b;
	}

	internal unsafe static void MoveEightByteElements(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
	{
		// memmove copies count times 8 bytes and tolerates overlapping ranges; the trailing bool
		// is not read. For example, a count of 4 moves 32 bytes.
		memmove(toObj, fromObj, count * 8UL);
	}

	internal unsafe static void MoveFortyEightByteElements(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
	{
		// A count of 3 moves 144 bytes; overlap is allowed and the bool is ignored.
		memmove(toObj, fromObj, count * 48UL);
	}

	internal unsafe static FailureMessage* TakeFailureMessage(aav* b)
	{
		long previous = *(long*)b;
		*(long*)b = 0L;
		return (FailureMessage*)previous;
	}

	internal unsafe static APIDropHandlerFirewall* GetApiFirewallFromProxyLink(zy* b)
	{
		return (APIDropHandlerFirewall*)pvw((ProxyLink*)b);
	}

	/// <summary>
	/// Takes the same reference step as SetProxyLinkFromProxyLink, but with the target given
	/// directly and nothing returned.
	/// </summary>
	internal unsafe static void SetProxyLinkToApiFirewall(zy* b, APIDropHandlerFirewall* ptr)
	{
		ReferenceableClass* reference;
		if (ptr != null)
		{
			reference = pvx((ReferenceableClass*)ptr);
		}
		else
		{
			reference = null;
		}
		pxl((ProxyLink*)b, reference);
	}

	/// <summary>
	/// Bit 1 of flags also frees the 48-byte storage after pxd runs.
	/// </summary>
	internal unsafe static void* DestroyGRepHolder(GRepHolder* b, uint flags)
	{
		pxd(b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 48UL);
		}
		return (void*)b;
	}

	internal static void ConvertStringFromProxy(string pPublicObj, ref string pProxyObj)
	{
		pProxyObj = pPublicObj;
	}

	internal unsafe static void MarshalStringToNative(ref string managedObj, AString* nativeObj, ManagedProxyToNativeParameter convParam)
	{
		lgs(managedObj, nativeObj, convParam);
	}

	internal unsafe static void ConvertElementIdToProxyOut(ElementId* nativeObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy managedObj)
	{
		managedObj = new Autodesk.Revit.Proxy.DB.ElementIdProxy((*nativeObj).Value);
	}

	internal static void ConvertProxyElementIdToPublic(Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj, ref Autodesk.Revit.DB.ElementId pPublicObj)
	{
		ConvertProxyElementIdToPublicViaMap(pProxyObj, ref pPublicObj);
	}

	internal unsafe static void SwapDoublePointers(double** _Left, double** _Right)
	{
		// Swaps through a temporary, so each slot ends holding the other's former pointer.
		double* ptr = (double*)*(long*)_Left;
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)ptr;
	}

	internal static void ConvertStringFromProxyTagged(string publicObj, ref string proxyObj, _api_publictype_tag_implicit tag)
	{
		proxyObj = publicObj;
	}

	internal unsafe static void MarshalStringToNativeTagged(string managedObj, AString* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_astring tag)
	{
		lgs(managedObj, nativeObj, convParam);
	}

	internal unsafe static void ConvertElementIdToProxyTagged(ElementId* nativeObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy managedObj, _api_proxytype_tag_elementid tag)
	{
		managedObj = new Autodesk.Revit.Proxy.DB.ElementIdProxy((*nativeObj).Value);
	}

	internal static void ConvertProxyElementIdToPublicTagged(Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj, ref Autodesk.Revit.DB.ElementId pPublicObj, _api_publictype_tag_commontype tag)
	{
		ConvertProxyElementIdToPublicViaMap(pProxyObj, ref pPublicObj);
	}

	internal unsafe static double** ReturnDoublePointerRef(double** _Arg)
	{
		return _Arg;
	}

	internal static void ConvertProxyElementIdToPublicViaMap(Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj, ref Autodesk.Revit.DB.ElementId pPublicObj)
	{
		// A null proxy yields a null public object.
		if (pProxyObj == null)
		{
			pPublicObj = null;
		}
		else
		{
			PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
			// When no creator is registered, pPublicObj keeps its value from entry; the as cast
			// yields null when the creator returns something that is not an ElementId.
			if (publicAPICreator != null)
			{
				pPublicObj = (publicAPICreator.Invoke(pProxyObj) as Autodesk.Revit.DB.ElementId);
			}
		}
	}

	internal unsafe static void CopyEightByteElements(void* toObj, void* fromObj, ulong count)
	{
		// Source and destination sizes are both count times 8 and are passed to llq destination
		// first.
		ulong byteCount = count * 8UL;
		ulong read_size = byteCount;
		ulong write_size = byteCount;
		llq(toObj, write_size, fromObj, read_size);
	}

	internal unsafe static void NoOpSizedPointer(ulong size, void* pointer)
	{
	}

	internal unsafe static void ReleaseInvalidOperation(InvalidOperationException* b)
	{
		pxt((ApplicationException*)b);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsInvalidOperationFalse(InvalidOperationException* b)
	{
		return false;
	}

	internal unsafe static void ReleaseExternalApplicationException(ExternalApplicationException* b)
	{
		pxt((ApplicationException*)b);
	}

	internal unsafe static void delete(void* pointer, void* where, an.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* _Where, an.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Bit 1 of flags also frees the 56-byte storage after lly runs.
	/// </summary>
	internal unsafe static void* DestroyApiFirewall(APIDropHandlerFirewall* b, uint flags)
	{
		lly(b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 56UL);
		}
		return (void*)b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsUndoCommitPhaseFalse(UndoCommitPhaseCore* b)
	{
		return false;
	}

	internal unsafe static ajx* ClearAjxPointer(ajx* b)
	{
		*(long*)b = 0L;
		return b;
	}

	internal unsafe static void ReleaseProxyLinkAeg(aeg* b)
	{
		pyv((ProxyLink*)b);
	}

	internal unsafe static APIDropHandlerFirewall* GetApiFirewallFromProxyLinkPyz(zy* b)
	{
		// Reads the link through pyz, where GetApiFirewallFromProxyLink uses pvw.
		return (APIDropHandlerFirewall*)pyz((ProxyLink*)b);
	}

	internal unsafe static zy* SetProxyLinkFromApiFirewall(zy* b, APIDropHandlerFirewall* ptr)
	{
		ReferenceableClass* reference;
		if (ptr != null)
		{
			reference = pvx((ReferenceableClass*)ptr);
		}
		else
		{
			reference = null;
		}
		pxl((ProxyLink*)b, reference);
		return b;
	}

	internal unsafe static zy* SetProxyLinkFromApiFirewallDeferred(zy* b, APIDropHandlerFirewall* ptr)
	{
		ReferenceableClass* reference;
		if (ptr != null)
		{
			reference = pvx((ReferenceableClass*)ptr);
		}
		else
		{
			reference = null;
		}
		// Matches SetProxyLinkFromApiFirewall except that the reference is stored with pvy instead
		// of pxl.
		pvy((ProxyLink*)b, reference);
		return b;
	}

	internal unsafe static TransactionPhase* GetTransactionPhase(ajx* b)
	{
		// Returns the stored pointer without taking it, so the slot keeps its value.
		return (TransactionPhase*)*(long*)b;
	}

	internal unsafe static TransactionPhase* GetTransactionPhaseAlt(ajx* b)
	{
		return (TransactionPhase*)*(long*)b;
	}

	internal unsafe static APIDropHandlerFirewall* GetApiFirewallFromProxyLinkAlt(zy* b)
	{
		return (APIDropHandlerFirewall*)pyz((ProxyLink*)b);
	}

	internal unsafe static std._Nontrivial_dummy_type* ReturnNontrivialDummy(std._Nontrivial_dummy_type* b)
	{
		return b;
	}

	/// <summary>
	/// Bit 1 of flags also frees the 40-byte storage after lnf runs.
	/// </summary>
	internal unsafe static void* DestroyXz(std.xz* b, uint flags)
	{
		lnf(b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 40UL);
		}
		return (void*)b;
	}

	internal unsafe static void ConvertDropHandlerToManaged(IDropHandler* nativeObj, ref Autodesk.Revit.UI.IDropHandler managedObj)
	{
		// Only when pzj accepts the native handler is it cast to a bridge and passed to lhz;
		// otherwise the result is null.
		if (pzj(nativeObj))
		{
			managedObj = lhz((Autodesk.Revit.UI.IDropHandlerBridge*)nativeObj);
		}
		else
		{
			managedObj = null;
		}
	}

	internal unsafe static DiscardedObjectsHospice.CriticalBlock* EnterCriticalBlock(DiscardedObjectsHospice.CriticalBlock* b, _RTL_CRITICAL_SECTION* cs)
	{
		*(long*)b = (long)cs;
		EnterCriticalSection(cs);
		return b;
	}

	internal unsafe static void LeaveCriticalBlock(DiscardedObjectsHospice.CriticalBlock* b)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)*(long*)b);
	}

	internal unsafe static void NoOpVoidPointer(void* pointer)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasExternalEventHandlerBridge(Autodesk.Revit.UI.IExternalEventHandlerBridge* b)
	{
		return lob(b) != null;
	}

	internal unsafe static FixedRecord114* SetExternalEventHandlerPointer(FixedRecord114* b, IExternalEventHandler* p)
	{
		*(long*)b = (long)p;
		return b;
	}

	internal unsafe static ExternalEvent* TakeExternalEvent(FixedRecord65* b)
	{
		long previous = *(long*)b;
		*(long*)b = 0L;
		return (ExternalEvent*)previous;
	}

	internal unsafe static void FormatAStringExtended(AString* b, char* fmt, char* e, char* h, char* l, char* n, char* o)
	{
		// Matches FormatAString with one extra argument, reinterpreted the same way.
		pxf(b, fmt, (ushort*)e, (ushort*)h, (ushort*)l, (ushort*)n, (ushort*)o);
	}

	internal unsafe static ExternalEvent* GetExternalEventFromProxy(akf* b)
	{
		return (ExternalEvent*)pvw((ProxyLink*)b);
	}

	internal unsafe static akf* SetExternalEventPointer(akf* b, ExternalEvent* ptr)
	{
		ReferenceableClass* reference;
		if (ptr != null)
		{
			reference = pvx((ReferenceableClass*)ptr);
		}
		else
		{
			reference = null;
		}
		// Stores through pvy, like SetProxyLinkFromApiFirewallDeferred; a null event stores null.
		pvy((ProxyLink*)b, reference);
		return b;
	}

	/// <summary>
	/// Bit 1 of flags also frees the 8-byte link storage after the link is released.
	/// </summary>
	internal unsafe static void* DestroyAkf(akf* b, uint flags)
	{
		pyv((ProxyLink*)b);
		if ((flags & 1U) > 0U)
		{
			delete((void*)b, 1UL * 8UL);
		}
		return (void*)b;
	}

	internal unsafe static void ReleaseAkf(akf* b)
	{
		// Makes the same pyv call as DestroyAkf, without the optional 8-byte delete.
		pyv((ProxyLink*)b);
	}

	internal static void ConvertApplicationException(Autodesk.Revit.Proxy.Exceptions.ApplicationExceptionProxy pProxyObj, ref Autodesk.Revit.Exceptions.ApplicationException pPublicObj)
	{
		ConvertApplicationExceptionViaMap(pProxyObj, ref pPublicObj);
	}

	internal static void ConvertApplicationExceptionTagged(Autodesk.Revit.Proxy.Exceptions.ApplicationExceptionProxy pProxyObj, ref Autodesk.Revit.Exceptions.ApplicationException pPublicObj, _api_publictype_tag_commontype tag)
	{
		ConvertApplicationExceptionViaMap(pProxyObj, ref pPublicObj);
	}

	internal static void ConvertApplicationExceptionViaMap(Autodesk.Revit.Proxy.Exceptions.ApplicationExceptionProxy pProxyObj, ref Autodesk.Revit.Exceptions.ApplicationException pPublicObj)
	{
		// Uses the same lookup rule as ConvertProxyElementIdToPublicViaMap: a null proxy gives
		// null, and a missing creator leaves pPublicObj unchanged.
		if (pProxyObj == null)
		{
			pPublicObj = null;
		}
		else
		{
			PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
			if (publicAPICreator != null)
			{
				pPublicObj = (publicAPICreator.Invoke(pProxyObj) as Autodesk.Revit.Exceptions.ApplicationException);
			}
		}
	}

	internal unsafe static void delete(void* pointer, void* where, ai.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* _Where, ai.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal unsafe static void ConvertExternalEventToManaged(FixedRecord65* nativeObj, ref Autodesk.Revit.UI.ExternalEvent managedObj)
	{
		ulong eventAddress = (ulong)(*(long*)nativeObj);
		if (eventAddress == 0UL)
		{
			managedObj = null;
		}
		else
		{
			// The slot is cleared and the wrapper is built with true, so afterwards the event is
			// reachable only through the managed object.
			ExternalEvent* value = (ExternalEvent*)eventAddress;
			*(long*)nativeObj = 0L;
			managedObj = new Autodesk.Revit.UI.ExternalEvent(value, true);
		}
	}

	internal unsafe static void ConvertExternalEventNoOwnership(FixedRecord65* nativeObj, ref Autodesk.Revit.UI.ExternalEvent managedObj)
	{
		ulong eventAddress = (ulong)(*(long*)nativeObj);
		if (eventAddress == 0UL)
		{
			managedObj = null;
		}
		else
		{
			ExternalEvent* value = (ExternalEvent*)eventAddress;
			// The slot is left intact and the wrapper is built with false, so the caller's slot
			// still refers to the event.
			managedObj = new Autodesk.Revit.UI.ExternalEvent(value, false);
		}
	}

	internal unsafe static void ConvertExternalEventPointerToManaged(ExternalEvent* nativeObj, ref Autodesk.Revit.UI.ExternalEvent managedObj)
	{
		if (nativeObj == null)
		{
			managedObj = null;
		}
		else
		{
			// Builds the wrapper with false, as ConvertExternalEventNoOwnership does; the caller's
			// pointer is not touched.
			managedObj = new Autodesk.Revit.UI.ExternalEvent(nativeObj, false);
		}
	}

	internal unsafe static void ConvertExternalEventToNative(Autodesk.Revit.UI.ExternalEvent managedObj, ExternalEvent** nativeObj, ManagedToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			bool mustThrow;
			// A null managed event throws ArgumentNullException, naming convParam.ArgName, only
			// when convParam exists and its Option is not NoThrowNoNullChecking. With no convParam
			// or with that option, a null pointer is written instead.
			if (convParam != null)
			{
				ManagedToNativeOption option = convParam.Option;
				mustThrow = (option != ManagedToNativeOption.NoThrowNoNullChecking);
			}
			else
			{
				mustThrow = false;
			}
			if (mustThrow)
			{
				string sourceFunc = "APIExternalEventTypeConverter::ManagedToNative";
				throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIExternalEventTypeConverter.cpp", 70, sourceFunc), convParam.ArgName, convParam.ToString());
			}
			*(long*)nativeObj = 0L;
		}
		else
		{
			*(long*)nativeObj = managedObj.getNativeObjectAsExternalEvent();
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsExternalEventNull(FixedRecord65* x, void* where)
	{
		// True when the slot holds no event; where is not read.
		return *(long*)x == 0L;
	}

	internal unsafe static ExternalEvent* ReturnExternalEventValue(FixedRecord65* b)
	{
		return (ExternalEvent*)*(long*)b;
	}

	internal unsafe static void ConvertExternalEventHandlerToManaged(IExternalEventHandler* nativeObj, ref Autodesk.Revit.UI.IExternalEventHandler managedObj)
	{
		// pzx and lob play the same roles here that pzj and lhz play in
		// ConvertDropHandlerToManaged.
		if (pzx(nativeObj))
		{
			managedObj = lob((Autodesk.Revit.UI.IExternalEventHandlerBridge*)nativeObj);
		}
		else
		{
			managedObj = null;
		}
	}

	internal unsafe static void ReleaseAmi(ProxyLinkHandle* b)
	{
		// ReleaseAmi and ReleaseAmj both release through pyv under the ProxyLink view.
		pyv((ProxyLink*)b);
	}

	internal unsafe static void ReleaseAmj(ProxyLinkReference* b)
	{
		pyv((ProxyLink*)b);
	}

	internal unsafe static ProxyLinkReference* AssignAmj(ProxyLinkReference* b, ProxyLinkReference* binRef)
	{
		// Assignment goes through lry on the ProxyLinkHandle views of both records.
		lry((ProxyLinkHandle*)b, (ProxyLinkHandle*)binRef);
		return b;
	}

	internal unsafe static PickStatusManager* InitPickStatusManager(PickStatusManager* b, APIStatus status, ADocument* pADoc)
	{
		*(long*)b = (long)pADoc;
		qbr(apiAppInfoForWrite(pADoc), status);
		return b;
	}

	internal unsafe static void ResetPickStatus(PickStatusManager* b)
	{
		// Writes default(APIStatus) to the document saved by InitPickStatusManager, so that method
		// must have run on b first.
		qbr(apiAppInfoForWrite((ADocument*)*(long*)b), default(APIStatus));
	}

	[SpecialName]
	internal unsafe static ElementIterationOptions* AssignElementIterationOptions(ElementIterationOptions* b, ElementIterationOptions* rhs)
	{
		*(int*)b = *(int*)rhs;
		return b;
	}

	internal unsafe static double* vecCopy2dInline(double* from, double* to)
	{
		// mbn takes the destination first: 16 bytes, two doubles, go from from into to, the
		// reverse of this method's parameter order.
		mbn((void*)to, 16UL, (void*)from, 16UL);
		return to;
	}

	/// <summary>
	/// Zeroes the slot without freeing what it pointed to.
	/// </summary>
	internal unsafe static TransformSlot* ClearAnmPointer(TransformSlot* b)
	{
		*(long*)b = 0L;
		return b;
	}
}
