/*
 * Gathers low-level helpers that let managed code drive native dockable panes, form views and
 * dialogs. One group turns public pane-state, pane-id, element-id and enum objects into proxies
 * and then into native structures. Another keeps native interop and template objects in
 * one-pointer slots: a release call hands the pointer out and nulls the slot, and a reset call
 * destroys the old target and nulls the slot. GCHandle slots keep a WPF HwndSource or provider
 * data reachable from native memory. Allocation helpers size a request, return null for zero and
 * pick one of two allocators by a 4096-byte threshold. Window hooks, a dialog procedure and
 * ATL/MFC shims for critical sections, BSTR copies, error reporting and reference counts complete
 * the set, and the frame manager given to nhy is kept in the shared static ghv.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Interop;

internal partial class Module1
{
	/// <summary>
	/// Forwards the proxy to ConvertDockablePaneStateToNative; the tag argument only selects this
	/// overload and is not read.
	/// </summary>
	internal unsafe static void nej(ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass __unnamed003){
		ConvertDockablePaneStateToNative(managedObj, nativeObj, convParam);
	}

	/// <summary>
	/// Exchange: writes the new pointer into *_Val and returns the one it held before, so the
	/// caller takes over the old pointer.
	/// </summary>
	internal unsafe static std.NativePointerSlot* nek(std.NativePointerSlot** _Val, std.NativePointerSlot** _New_val){
		var b = *_Val;
		*_Val = *_New_val;
		return b;
	}

	/// <summary>
	/// A raw pointer slot needs no destruction work, so the body is empty.
	/// </summary>
	internal unsafe static void nem(std.NativePointerSlot** _Obj){
	}

	internal unsafe static std.NativeStringPointer* nen(std.NativeStringPointer* _Arg){
		return _Arg;
	}

	internal unsafe static std.NativeCharPointer* neo(std.NativeCharPointer* _Val){
		return _Val;
	}

	/// <summary>
	/// Same exchange as nek, but the new value arrives as an untyped pointer and is cast before it
	/// is stored.
	/// </summary>
	internal unsafe static std.NativePointerSlot* nep(std.NativePointerSlot** _Val, void** _New_val){
		var b = *_Val;
		*_Val = (std.NativePointerSlot*)*_New_val;
		return b;
	}

	/// <summary>
	/// Reads the first pointer-sized field of the tuple handle as the DockablePaneId pointer.
	/// </summary>
	internal unsafe static DockablePaneId* neq(std.DockablePaneIdHandle* _Tuple){
		return *(DockablePaneId**)_Tuple;
	}

	internal unsafe static std.StringIteratorHandle* nes(std.StringIteratorHandle* _Val){
		return _Val;
	}

	/// <summary>
	/// Reinterprets the handle in place; no data is copied.
	/// </summary>
	internal unsafe static std.NativeStringPointer* nfa(std.StringHandle2* b){
		return (std.NativeStringPointer*)b;
	}

	/// <summary>
	/// Returns a fixed maximum element count whatever the argument.
	/// </summary>
	internal unsafe static ulong nfb(std.StringHandle2* b){
		return 329406144173384850ul;
	}

	internal unsafe static std.NativePointerSlot** nfi(std.NativePointerSlot** _Val){
		return _Val;
	}

	/// <summary>
	/// A null public object maps to a null proxy; otherwise the proxy comes from getProxy.
	/// </summary>
	internal static void nfj(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal unsafe static void nfk(std.NativePointerSlot** _Obj, std.NativePointerSlot** _Op1){
		*_Obj = *_Op1;
	}

	internal unsafe static std.NativeStringPointer* nfn(std.StringBufferHandle* b){
		return (std.NativeStringPointer*)b;
	}

	internal unsafe static ulong nfp(std.VectorHandle* A_0){
		return 329406144173384850ul;
	}

	internal unsafe static std.NativePointerSlot* nfq(std.VectorHandle* b, ulong _Count){
		if(_Count > 329406144173384850ul){
			lga();
		}

		// With _Count at most the limit, the product tops out at 18446744073709551600, just under
		// ulong.MaxValue, so it cannot wrap.
		var num = _Count*56ul;
		void* ptr;
		if(num == 0ul){
			ptr = null;
		}
		else{
			if(num >= 4096ul){
				ptr = lgb(num);
			}
			else{
				ptr = @new(num);
			}
		}

		return (std.NativePointerSlot*)ptr;
	}

	internal unsafe static std.VectorHandle* nfs(std.VectorHandle* b){
		return b;
	}

	internal unsafe static std.VectorHandle* wtb(std.StringHandle2* b){
		return (std.VectorHandle*)b;
	}

	internal unsafe static DockablePaneId* nfu(std.DockablePaneIdHandle* _Tuple){
		return *(DockablePaneId**)_Tuple;
	}

	/// <summary>
	/// Reads the first pointer-sized field of the tuple as the data handle.
	/// </summary>
	internal unsafe static std.DockablePaneDataHandle* nfv(std.DockablePaneInteropHandle* _Tuple){
		return *(std.DockablePaneDataHandle**)_Tuple;
	}

	internal unsafe static std.NativePointerSlot** nfw(std.NativePointerSlot** _Arg){
		return _Arg;
	}

	internal unsafe static std.VectorHandle* wtc(std.VectorHandleAlt* b){
		return (std.VectorHandle*)b;
	}

	/// <summary>
	/// Move: takes the pointer from _Right and clears _Right so only one holder owns it, then
	/// stores the pointer in b.
	/// </summary>
	internal unsafe static std.DockablePaneDataHandle* nbt(std.DockablePaneDataHandle* b, std.DockablePaneDataHandle* _Right){
		var b2 = *(APIDockablePaneData**)_Right;
		*(APIDockablePaneData**)_Right = null;
		*(APIDockablePaneData**)b = b2;
		return b;
	}

	internal unsafe static std.DockablePaneIdHandle* nfx(std.DockablePaneIdHandle* _Arg){
		return _Arg;
	}

	internal unsafe static std.DockablePaneInteropHandle* nfy(std.DockablePaneInteropHandle* _Arg){
		return _Arg;
	}

	internal unsafe static std.DockablePaneDataPointer* nfz(std.DockablePaneDataPointer* _Arg){
		return _Arg;
	}

	/// <summary>
	/// Stores the pointer read from b2 into the holder; the tag and _Val1 only select the overload.
	/// </summary>
	internal unsafe static std.DockablePaneDataHolder* nga(std.DockablePaneDataHolder* b, std._One_then_variadic_args_t __unnamed000, std.DockablePaneDataPointer* _Val1, APIDockablePaneData** b2){
		*(APIDockablePaneData**)b = *b2;
		return b;
	}

	/// <summary>
	/// Releases ownership: returns the held pointer and leaves the handle null, so the handle no
	/// longer destroys it.
	/// </summary>
	internal unsafe static APIDockablePaneData* ngb(std.DockablePaneDataHandle* b){
		var b2 = *(APIDockablePaneData**)b;
		*(APIDockablePaneData**)b = null;
		return b2;
	}

	internal unsafe static std.DockablePaneDataPointer* ngc(std.DockablePaneDataHandle* b){
		return (std.DockablePaneDataPointer*)b;
	}

	internal unsafe static APIDockablePaneData** ngd(APIDockablePaneData** _Arg){
		return _Arg;
	}

	/// <summary>
	/// Exchange that returns the old data pointer; the caller takes over the old pointer.
	/// </summary>
	internal unsafe static APIDockablePaneData* nge(APIDockablePaneData** _Val, void** _New_val){
		var b = *_Val;
		*_Val = (APIDockablePaneData*)*_New_val;
		return b;
	}

	/// <summary>
	/// True when IsEqualGUID reports a nonzero result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ngf(_GUID* guidOne, _GUID* guidOther){
		int num;
		if(IsEqualGUID(guidOne, guidOther) == 0){
			num = 0;
		}
		else{
			num = 1;
		}

		return num != 0;
	}

	/// <summary>
	/// Placement delete counterpart; there is nothing to free because the storage belongs to the
	/// caller.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* where, g.__clr_placement_new_t tag){
	}

	/// <summary>
	/// Placement new returns the given address unchanged; the size is ignored.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, g.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	/// <summary>
	/// Message hook: message 135 is marked handled and answered with 4. Any other message returns
	/// zero and leaves handled as passed in.
	/// </summary>
	internal static IntPtr ngh(IntPtr __unnamed000, int msg, IntPtr __unnamed002, IntPtr __unnamed003, ref bool handled){
		if(msg == 135){
			handled = true;
			return new IntPtr(4);
		}

		return IntPtr.Zero;
	}

	internal unsafe static AFX_MSGMAP* ngi(DockablePaneInterop* b){
		return ngj();
	}

	/// <summary>
	/// Turns the slot's stored value back into a GCHandle and returns its target as HwndSource. The
	/// slot must hold a handle from niv, and the cast throws if the target has another type.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static HwndSource ngq(HwndSourceHandle* b){
		var intPtr = new IntPtr(*(void**)b);
		var gcHandle = (GCHandle)intPtr;
		return (HwndSource)gcHandle.Target;
	}

	/// <summary>
	/// Same lookup as ngq.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static HwndSource ngr(HwndSourceHandle* b){
		var intPtr = new IntPtr(*(void**)b);
		var gcHandle = (GCHandle)intPtr;
		return (HwndSource)gcHandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing GCHandle in place, so the slot keeps the same handle
	/// value and native code holding it sees the new HwndSource.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static HwndSourceHandle* ngs(HwndSourceHandle* b, HwndSource t){
		var intPtr = new IntPtr(*(void**)b);
		var gcHandle = (GCHandle)intPtr;
		gcHandle.Target = t;
		return b;
	}

	/// <summary>
	/// The size arguments are ignored; only the window pointer goes to qhx.
	/// </summary>
	internal unsafe static void ngt(CWnd* b, uint nType, int cx, int cy){
		qhx(b);
	}

	/// <summary>
	/// The enable flag is ignored; only the window pointer goes to qhx.
	/// </summary>
	internal unsafe static void ngu(CWnd* b, int bEnable){
		qhx(b);
	}

	/// <summary>
	/// Reads the first byte of the options as a flag; any nonzero byte counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ngz(ProjectBrowserUtils.SeletionOptions* b){
		return *(byte*)b != 0;
	}

	internal unsafe static CRuntimeClass* nhe(){
		return qjg();
	}

	internal unsafe static AFX_MSGMAP* nhh(APIDockableView* b){
		return nhi();
	}

	/// <summary>
	/// Starts the owner slot empty.
	/// </summary>
	internal unsafe static FixedRecord40* nhk(FixedRecord40* b){
		*(void**)b = null;
		return b;
	}

	internal unsafe static int nhq(APIDockableView* b, tagCREATESTRUCTW* cs){
		return qjb((MFCFormView*)b, cs);
	}

	/// <summary>
	/// Stores the manager in the shared static ghv, replacing any earlier value without freeing it.
	/// </summary>
	internal unsafe static void nhy(APIDockableFrameManager* pManager){
		ghv = pManager;
	}

	/// <summary>
	/// Resolves the host by passing the view, cast to CWnd, through qhl and then nhb.
	/// </summary>
	internal unsafe static MFCDockableFrameHost* nib(APIDockableView* b){
		return nhb(qhl((CWnd*)b));
	}

	/// <summary>
	/// Starts from the default proxy value and lets nit fill it and write the native enum.
	/// </summary>
	internal unsafe static void nih(Autodesk.Revit.UI.EditorInteractionType managedObj, EditorInteractionType.Enum* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy){
		Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy convParam = default;
		nit(managedObj, ref convParam, nativeObj, nullNotAllowedParamName, functionIdProxy);
	}

	/// <summary>
	/// Turns the slot value into a GCHandle and returns its target as provider data.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Autodesk.Revit.UI.DockablePaneProviderData nii(DockablePaneProviderHandle* b){
		var intPtr = new IntPtr(*(void**)b);
		var gcHandle = (GCHandle)intPtr;
		return (Autodesk.Revit.UI.DockablePaneProviderData)gcHandle.Target;
	}

	/// <summary>
	/// Reset: clears the slot before destroying the old object, so the slot is already empty while
	/// niq runs; niq gets flag 1.
	/// </summary>
	internal unsafe static void nij(FixedRecord40* b){
		var num = *(DockablePaneInterop**)b;
		*(DockablePaneInterop**)b = null;
		if(num != null){
			niq(num, 1u);
		}
	}

	/// <summary>
	/// True when the slot holds a non-null pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool nik(FixedRecord40* b){
		int num;
		if(*(void**)b == null){
			num = 0;
		}
		else{
			num = 1;
		}

		return num != 0;
	}

	internal unsafe static DockablePaneInterop* nil(FixedRecord40* b){
		return *(DockablePaneInterop**)b;
	}

	/// <summary>
	/// Same reset as nij, but the slot is cleared only after niq returns.
	/// </summary>
	internal unsafe static void nin(FixedRecord40* b){
		var num = *(DockablePaneInterop**)b;
		if(num != null){
			niq(num, 1u);
		}

		*(DockablePaneInterop**)b = null;
	}

	/// <summary>
	/// Frees the GCHandle and nulls the slot so the freed handle value cannot be read again; call
	/// it once for each handle niv creates.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void niu(HwndSourceHandle* b){
		var intPtr = new IntPtr(*(void**)b);
		var gcHandle = (GCHandle)intPtr;
		gcHandle.Free();
		*(void**)b = null;
	}

	/// <summary>
	/// Allocates a new GCHandle for t and stores its value in the slot. Any previous handle there
	/// is overwritten without being freed, so each call needs a matching niu.
	/// </summary>
	internal unsafe static HwndSourceHandle* niv(HwndSourceHandle* b, HwndSource t){
		var ptr = (void*)(IntPtr)GCHandle.Alloc(t);
		*(void**)b = ptr;
		return b;
	}

	/// <summary>
	/// Releases ownership: hands out the pointer and empties the slot.
	/// </summary>
	internal unsafe static DockablePaneInterop* nix(FixedRecord40* b){
		var num = *(DockablePaneInterop**)b;
		*(DockablePaneInterop**)b = null;
		return num;
	}

	/// <summary>
	/// Builds the owner around p, taking it over.
	/// </summary>
	internal unsafe static FixedRecord40* nhk(FixedRecord40* b, DockablePaneInterop* p){
		*(DockablePaneInterop**)b = p;
		return b;
	}

	/// <summary>
	/// Enum conversion is a direct cast, so the numeric value carries over unchanged.
	/// </summary>
	internal static void niy(Autodesk.Revit.UI.EditorInteractionType pPublicObj, ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy pProxyObj){
		pProxyObj = (Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy)pPublicObj;
	}

	/// <summary>
	/// Writes the enum's integer value into the native enum storage.
	/// </summary>
	internal unsafe static void niz(ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy managedObj, EditorInteractionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam){
		*(int*)nativeObj = (int)managedObj;
	}

	internal static void nja(Autodesk.Revit.UI.EditorInteractionType publicObj, ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy proxyObj, _api_publictype_tag_enum __unnamed002){
		proxyObj = (Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy)publicObj;
	}

	internal unsafe static void njb(ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy managedObj, EditorInteractionType.Enum* nativeObj, ManagedProxyToNativeParameter __unnamed002, _api_proxytype_tag_enum __unnamed003){
		*(int*)nativeObj = (int)managedObj;
	}

	/// <summary>
	/// The accessibility calls from here forward to CWnd-level helpers with the view cast to CWnd.
	/// </summary>
	internal unsafe static int njd(CFormView* b, int xLeft, int yTop, tagVARIANT* pvarChild){
		return qih((CWnd*)b, xLeft, yTop, pvarChild);
	}

	/// <summary>
	/// Reorders the arguments: qii takes the child variant ahead of the four output pointers.
	/// </summary>
	internal unsafe static int nje(CFormView* b, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild){
		return qii((CWnd*)b, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
	}

	internal unsafe static int njf(CFormView* b, tagVARIANT varChild, char** pszName){
		return qij((CWnd*)b, varChild, pszName);
	}

	internal unsafe static int njg(CFormView* b, tagVARIANT varChild, IDispatch** ppdispChild){
		return qik((CWnd*)b, varChild, ppdispChild);
	}

	/// <summary>
	/// Writes the child count from qil and reports 0 in every case.
	/// </summary>
	internal unsafe static int njh(CFormView* b, int* pcountChildren){
		*pcountChildren = qil((CWnd*)b);
		return 0;
	}

	/// <summary>
	/// Reinterprets the CRect as its tagRECT layout without copying.
	/// </summary>
	internal unsafe static tagRECT* njm(CRect* b){
		return (tagRECT*)b;
	}

	internal unsafe static void delete(void* pointer, void* where, f.__clr_placement_new_t tag){
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, f.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	internal unsafe static void* njx(APIDockableFrameManager* b, uint flags){
		mzs(b);
		// Bit 0 of flags chooses whether the 24-byte block is freed after mzs tears the object down.
		// Without it the memory stays with the caller.
		if((flags & 1u) != 0u){
			delete(b, 24ul);
		}

		return b;
	}

	/// <summary>
	/// Starts with a null proxy and lets njz fill it and the native id.
	/// </summary>
	internal unsafe static void njy(Autodesk.Revit.UI.DockablePaneId managedObj, DockablePaneId* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy){
		Autodesk.Revit.Proxy.UI.DockablePaneIdProxy convParam = null;
		njz(managedObj, ref convParam, nativeObj, nullNotAllowedParamName, functionIdProxy);
	}

	/// <summary>
	/// Null maps to null; otherwise getProxy's result is cast with as, so a proxy of another type
	/// also yields null.
	/// </summary>
	internal static void nka(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.DockablePaneIdProxy;
		}
	}

	/// <summary>
	/// Forwards to njv, the same conversion nkc uses.
	/// </summary>
	internal unsafe static void nkb(ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy managedObj, DockablePaneId* nativeObj, ManagedProxyToNativeParameter convParam){
		njv(managedObj, nativeObj, convParam);
	}

	internal static void nka(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj, _api_publictype_tag_commontype __unnamed002){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.DockablePaneIdProxy;
		}
	}

	internal unsafe static void nkc(ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy managedObj, DockablePaneId* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_guid __unnamed003){
		njv(managedObj, nativeObj, convParam);
	}

	internal static void nkd(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.DockablePaneIdProxy;
		}
	}

	internal unsafe static void delete(void* pointer, void* where, ac.__clr_placement_new_t tag){
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, ac.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, aj.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	/// <summary>
	/// Maps each visibility to its native value: None to 4, Horizontal to 0, Vertical to 1 and Both
	/// to 3. Any other value, such as an integer cast to the enum, falls through and throws
	/// InternalException.
	/// </summary>
	internal static uint nki(Autodesk.Revit.UI.ScrollbarVisibility scrollbarVisibility){
		switch(scrollbarVisibility){
			case Autodesk.Revit.UI.ScrollbarVisibility.None:
				return 4u;
			case Autodesk.Revit.UI.ScrollbarVisibility.Horizontal:
				return 0u;
			case Autodesk.Revit.UI.ScrollbarVisibility.Vertical:
				return 1u;
			case Autodesk.Revit.UI.ScrollbarVisibility.Both:
				return 3u;
		}

		var num = "Invalid scrollbar visibility.";
		throw new Autodesk.Revit.Exceptions.InternalException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIPreviewControl.cpp", 86, "`anonymous-namespace'::convertTo"), num);
	}

	/// <summary>
	/// Tears the view down with qjo; bit 0 of flags also frees the block.
	/// </summary>
	internal unsafe static void* nkj(MFCDlgView* b, uint flags){
		qjo(b);
		if((flags & 1u) != 0u){
			delete(b, 2ul);
		}

		return b;
	}

	/// <summary>
	/// Starts with a null proxy and lets nkl fill it and the native id.
	/// </summary>
	internal unsafe static void nkk(Autodesk.Revit.DB.ElementId managedObj, ElementId* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy){
		Autodesk.Revit.Proxy.DB.ElementIdProxy convParam = null;
		nkl(managedObj, ref convParam, nativeObj, nullNotAllowedParamName, functionIdProxy);
	}

	/// <summary>
	/// Copy assignment of the 8-byte identifier.
	/// </summary>
	[SpecialName]
	internal unsafe static d.__l2.IdentifierHandle* nkm(d.__l2.IdentifierHandle* b, d.__l2.IdentifierHandle* other){
		*(long*)b = *(long*)other;
		return b;
	}

	internal static void nkn(Autodesk.Revit.DB.ElementId pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal unsafe static void nko(ref Autodesk.Revit.Proxy.DB.ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam){
		nkf(managedObj, nativeObj, convParam);
	}

	internal static void nkn(Autodesk.Revit.DB.ElementId pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj, _api_publictype_tag_commontype __unnamed002){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	/// <summary>
	/// Takes the proxy by value, unlike nko, but forwards to the same nkf.
	/// </summary>
	internal unsafe static void nkp(Autodesk.Revit.Proxy.DB.ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_elementid __unnamed003){
		nkf(managedObj, nativeObj, convParam);
	}

	internal static void nkq(Autodesk.Revit.DB.ElementId pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementIdProxy pProxyObj){
		if(pPublicObj == null){
			pProxyObj = null;
		}
		else{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal unsafe static void delete(void* pointer, void* where, br.__clr_placement_new_t tag){
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, br.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	/// <summary>
	/// Dialog procedure: message 272 returns 1. Message 273 whose wParam has 2 in its low 16 bits
	/// ends the dialog with result 0; for example, 0x10002 has low word 2 and closes it. Every
	/// other case returns 0.
	/// </summary>
	internal unsafe static long DlgProc(HWND__* hwnd, uint wm, ulong wParam, long __unnamed003){
		if(wm != 272u){
			if(wm == 273u && (ushort)wParam == 2){
				EndDialog(hwnd, 0L);
			}

			return 0L;
		}

		return 1L;
	}

	internal unsafe static AFX_MSGMAP* nku(APIUIUnmanaged.CustomOptionsPage* b){
		return nkv();
	}

	/// <summary>
	/// Starts the template slot empty.
	/// </summary>
	internal unsafe static FixedRecord07* nlb(FixedRecord07* b){
		*(void**)b = null;
		return b;
	}

	/// <summary>
	/// Same behaviour as ngh; message 135 is answered with 4 and marked handled.
	/// </summary>
	internal static IntPtr ChildHwndSourceHook(IntPtr __unnamed000, int msg, IntPtr __unnamed002, IntPtr __unnamed003, ref bool handled){
		if(msg == 135){
			handled = true;
			return new IntPtr(4);
		}

		return new IntPtr(0);
	}

	/// <summary>
	/// Releases the template: returns it and empties the slot.
	/// </summary>
	internal unsafe static APIUIUnmanaged.DialogTemplate* nln(FixedRecord07* b){
		var num = *(APIUIUnmanaged.DialogTemplate**)b;
		*(APIUIUnmanaged.DialogTemplate**)b = null;
		return num;
	}

	internal unsafe static APIUIUnmanaged.DialogTemplate* nlo(FixedRecord07* b){
		return *(APIUIUnmanaged.DialogTemplate**)b;
	}

	/// <summary>
	/// Destroys the held template by clearing its string data with nmt and freeing its 24 bytes,
	/// then nulls the slot; an empty slot just stays empty.
	/// </summary>
	internal unsafe static void nlp(FixedRecord07* b){
		var dialogTemplate = *(APIUIUnmanaged.DialogTemplate**)b;
		if(dialogTemplate != null){
			nmt((std.StringData*)dialogTemplate);
			delete(dialogTemplate, 24ul);
		}

		*(APIUIUnmanaged.DialogTemplate**)b = null;
	}

	/// <summary>
	/// Builds the slot around p, taking it over.
	/// </summary>
	internal unsafe static FixedRecord07* nlb(FixedRecord07* b, APIUIUnmanaged.DialogTemplate* p){
		*(APIUIUnmanaged.DialogTemplate**)b = p;
		return b;
	}

	/// <summary>
	/// Returns the address of byte _Pos in the buffer whose pointer sits at the start of the string
	/// data; there is no bounds check.
	/// </summary>
	internal unsafe static byte* nlq(std.StringData* b, ulong _Pos){
		return *(byte**)b + (long)_Pos;
	}

	internal unsafe static void nlu(std.StringData* b){
		nmt(b);
	}

	/// <summary>
	/// Clears the string data; bit 0 of flags also frees the 24-byte block.
	/// </summary>
	internal unsafe static void* nlw(APIUIUnmanaged.DialogTemplate* b, uint flags){
		nmt((std.StringData*)b);
		if((flags & 1u) != 0u){
			delete(b, 24ul);
		}

		return b;
	}

	/// <summary>
	/// Stores ptr as the iterator position; the container argument is unused.
	/// </summary>
	internal unsafe static std.StringIterator* nlx(std.StringIterator* b, byte* ptr, std._Container_base0* container){
		*(byte**)b = ptr;
		return b;
	}

	internal unsafe static void nly(APIUIUnmanaged.DialogTemplate* b){
		nmt((std.StringData*)b);
	}

	internal unsafe static std.CharBufferHandle* nlz(std.CharBufferHandle* _Val){
		return _Val;
	}

	/// <summary>
	/// Allocates *_Count bytes through nnw.
	/// </summary>
	internal unsafe static byte* nma(std.CharAllocator* _Al, ulong* _Count){
		return nnw(_Al, *_Count);
	}

	/// <summary>
	/// Copies [_First, _Last) to _Dest with nng and returns one past the last byte written; copying
	/// 5 bytes to d returns d + 5.
	/// </summary>
	internal unsafe static byte* nmc(byte* _First, byte* _Last, byte* _Dest, std.CharAllocator* _Al){
		nng(_First, _Last, _Dest);
		return _Last - _First + _Dest;
	}

	internal unsafe static byte* nmd(byte** _It){
		return *_It;
	}

	internal unsafe static byte* nmh(byte* _First, byte* _Last, byte* _Dest){
		return nnk(_First, _Last, _Dest);
	}

	internal unsafe static byte* nmj(byte** _It, ulong _Off){
		return *_It;
	}

	internal unsafe static void nml(std.CharSequenceHandle* b){
	}

	internal unsafe static std.StringProxyHandle* nmn(std.StringProxyHandle* b, byte* _Parg, std._Container_base0* _Pvector){
		*(byte**)b = _Parg;
		return b;
	}

	/// <summary>
	/// Builds the iterator at the buffer start plus _Offset.
	/// </summary>
	internal unsafe static std.StringIterator* nmp(std.StringData* b, std.StringIterator* e, ulong _Offset){
		*(byte**)e = *(byte**)b + (long)_Offset;
		return e;
	}

	internal unsafe static std.CharAllocator* nmq(std.StringData* b){
		return (std.CharAllocator*)b;
	}

	internal unsafe static void nmr(std.StringData* b, byte* A_0, byte* A_1){
	}

	/// <summary>
	/// Reports long.MaxValue as the size limit.
	/// </summary>
	internal unsafe static ulong nmw(std.StringData* b){
		return 9223372036854775807ul;
	}

	internal unsafe static byte* nmy(byte* _Val){
		return _Val;
	}

	internal unsafe static byte* nmz(byte* _Arg){
		return _Arg;
	}

	/// <summary>
	/// Copies one byte from _Val to _Ptr.
	/// </summary>
	internal unsafe static void nna(std.CharAllocator* __unnamed000, byte* _Ptr, byte* _Val){
		*_Ptr = *_Val;
	}

	internal unsafe static byte* nnb(byte* _Ptr){
		return _Ptr;
	}

	internal unsafe static byte* nnd(byte** _Val){
		return *_Val;
	}

	internal unsafe static byte* nnf(byte* _Arg){
		return _Arg;
	}

	internal unsafe static void nni(byte* _Obj, byte* _Op1){
		*_Obj = *_Op1;
	}

	internal unsafe static void nnj(byte** _First, byte** _Last){
	}

	internal unsafe static void nnl(byte** _It, byte** _UIt){
		*_It = *_UIt;
	}

	internal unsafe static void nnm(byte** _It, byte** _UIt){
		*_It = *_UIt;
	}

	internal unsafe static void nnn(std.CharAllocator* __unnamed000, byte* _Ptr){
	}

	internal unsafe static void nno(byte* _First, byte* _Last, std.CharAllocator* _Al){
	}

	internal unsafe static void nnq(std.CharStorageHandle* b){
	}

	internal unsafe static std.CharAllocator* nns(std.CharAllocatorHandle* b){
		return (std.CharAllocator*)b;
	}

	internal unsafe static ulong nnu(std.CharAllocator* A_0){
		return ulong.MaxValue;
	}

	internal unsafe static std.CharAllocator* wte(std.StringData* b){
		return (std.CharAllocator*)b;
	}

	internal unsafe static byte* nnw(std.CharAllocator* b, ulong _Count){
		void* ptr;
		if(_Count == 0ul){
			ptr = null;
		}
		else{
			if(_Count >= 4096ul){
				ptr = lgb(_Count);
			}
			else{
				ptr = @new(_Count);
			}
		}

		return (byte*)ptr;
	}

	internal unsafe static std.CharAllocator* nny(std.CharAllocator* b){
		return b;
	}

	internal unsafe static byte** nnz(byte** _Arg){
		return _Arg;
	}

	internal unsafe static byte* nob(byte* _Arg){
		return _Arg;
	}

	internal unsafe static void noc(std.CharAllocator* __unnamed000, byte* _Ptr, byte* _Val){
		*_Ptr = *_Val;
	}

	internal unsafe static byte** nod(byte** _Arg){
		return _Arg;
	}

	internal unsafe static byte** noe(byte** _Arg){
		return _Arg;
	}

	internal unsafe static std.CharAllocator* wtf(std.CharAllocatorHandle* b){
		return (std.CharAllocator*)b;
	}

	/// <summary>
	/// Keeps only the low 16 bits of the id before calling the ulong overload, so 0x10065 becomes
	/// 0x65.
	/// </summary>
	internal unsafe static int nof(CDialog* b, uint nIDTemplate, CWnd* pParentWnd){
		return nof(b, (ulong)(ushort)nIDTemplate, pParentWnd);
	}

	/// <summary>
	/// Passes the window to qhx and narrows its result to int; the create structure is unused.
	/// </summary>
	internal unsafe static int nog(CWnd* b, tagCREATESTRUCTW* lpCreateStruct){
		return (int)qhx(b);
	}

	internal unsafe static void noh(AFX_EXCEPTION_LINK* b){
		AfxTryCleanup();
	}

	internal unsafe static void delete(void* pointer, void* where, be.__clr_placement_new_t tag){
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, be.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, bh.__clr_placement_new_t __unnamed002){
		return _Where;
	}

	/// <summary>
	/// The value -2147024882 goes to AfxThrowMemoryException, which does not return. Any other
	/// value, success codes included, goes to AfxThrowOleException.
	/// </summary>
	internal static void nph(int hr){
		if(hr == -2147024882){
			AfxThrowMemoryException();
		}

		AfxThrowOleException(hr);
	}

	internal unsafe static void npj(ATL.CComCriticalSection* b){
	}

	/// <summary>
	/// Returns 0 when pwf succeeds. On failure it converts GetLastError: values that are zero or
	/// negative as int pass through, and positive ones keep their low 16 bits OR'd with 0x80070000,
	/// so error 5 becomes 0x80070005, a negative int.
	/// </summary>
	internal unsafe static int npk(ATL.CComCriticalSection* b){
		int result = 0;
		if(pwf((_RTL_CRITICAL_SECTION*)b, 0u, 0u) == 0){
			var lastError = GetLastError();
			uint num;
			if((int)lastError <= 0){
				num = lastError;
			}
			else{
				num = (lastError & 0xFFFFu) | 0x80070000u;
			}

			result = (int)num;
		}

		return result;
	}

	/// <summary>
	/// Deletes the critical section and reports 0.
	/// </summary>
	internal unsafe static int npl(ATL.CComCriticalSection* b){
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)b);
		return 0;
	}

	/// <summary>
	/// Returns a new copy of the stored string with the same byte length, or null when nothing is
	/// stored; the caller owns the copy.
	/// </summary>
	internal unsafe static char* npy(ATL.CComBSTR* b){
		var num = (ulong)(*(long*)b);
		if((byte)(num == 0ul ? 1 : 0) != 0){
			return null;
		}

		if(num != 0ul){
			var len = SysStringByteLen((char*)num);
			return SysAllocStringByteLen((sbyte*)num, len);
		}

		return SysAllocStringByteLen(null, 0u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool npz(ATL.CComBSTR* b){
		return (byte)(*(long*)b == 0L ? 1 : 0) != 0;
	}

	/// <summary>
	/// Copies pSrc into this variant with VariantCopy and returns its result code.
	/// </summary>
	internal unsafe static int nrh(ATL.CComVariant* b, tagVARIANT* pSrc){
		return VariantCopy((tagVARIANT*)b, pSrc);
	}

	/// <summary>
	/// Stores the string manager as the first field.
	/// </summary>
	internal unsafe static void nrl(ATL.CNilStringData* b, ATL.IAtlStringMgr* pMgr){
		*(ATL.IAtlStringMgr**)b = pMgr;
	}

	[SpecialName]
	internal unsafe static ATL.CFileTimeSpan* nrm(ATL.CFileTimeSpan* b, ATL.CFileTimeSpan* span){
		*(long*)b = *(long*)span;
		return b;
	}

	internal static int _AfxInitManaged(){
		return 0;
	}

	[SpecialName]
	internal unsafe static CDumpContext* nro(CDumpContext* b, CDumpContext* dcSrc){
		return b;
	}

	/// <summary>
	/// Move of the handle: the source is cleared so only b holds it.
	/// </summary>
	[SpecialName]
	internal unsafe static ATL.CHandle* nrp(ATL.CHandle* b, ATL.CHandle* h){
		var num = *(void**)h;
		*(void**)h = null;
		*(void**)b = num;
		return b;
	}

	internal unsafe static void nrq(ATL.CHandle* b, void* h){
		*(void**)b = h;
	}

	/// <summary>
	/// Detach: returns the handle and clears the holder without closing the handle.
	/// </summary>
	internal unsafe static void* nrr(ATL.CHandle* b){
		var num = *(void**)b;
		*(void**)b = null;
		return num;
	}

	internal unsafe static ATL.CAtlReleaseManagedClassFactories* nsb(ATL.CAtlReleaseManagedClassFactories* b){
		return b;
	}

	/// <summary>
	/// Registers nse with _atexit_m as an exit callback.
	/// </summary>
	internal unsafe static void nsd(){
		_atexit_m((delegate*<void>)(&nse));
	}

	internal unsafe static ATL.IAtlStringMgr* nsr(ATL.CAtlStringMgr* b){
		return (ATL.IAtlStringMgr*)b;
	}

	/// <summary>
	/// Runs nsm when the static initializer is constructed; nsz makes the same call.
	/// </summary>
	internal unsafe static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* nsx(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* b){
		nsm();
		return b;
	}

	internal unsafe static void* nsy(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* b){
		return b;
	}

	internal unsafe static void nsz(){
		nsm();
	}

	internal unsafe static void ntd(std.exception_ptr* b){
		__ExceptionPtrDestroy(b);
	}

	/// <summary>
	/// Copies the first 8 bytes from _Right.
	/// </summary>
	internal unsafe static std._Iterator_base12* ntk(std._Iterator_base12* b, std._Iterator_base12* _Right){
		*(long*)b = *(long*)_Right;
		return b;
	}

	/// <summary>
	/// Copying a reference count sets it to 0 instead of taking other's value, so a copied object
	/// starts with no references.
	/// </summary>
	[SpecialName]
	internal unsafe static ReferenceCount* nub(ReferenceCount* b, ReferenceCount* other){
		*(int*)b = 0;
		return b;
	}

	[SpecialName]
	internal unsafe static PrivateReferenceCount* nuc(PrivateReferenceCount* b, PrivateReferenceCount* other){
		*(int*)b = 0;
		return b;
	}

	/// <summary>
	/// Default construction also starts the count at 0.
	/// </summary>
	internal unsafe static ReferenceCount* nub(ReferenceCount* b){
		*(int*)b = 0;
		return b;
	}

	[SpecialName]
	internal unsafe static ThreadSafeReferenceCount* nud(ThreadSafeReferenceCount* b, ThreadSafeReferenceCount* other){
		*(int*)b = 0;
		return b;
	}

	/// <summary>
	/// Starts the holder with a null proxy.
	/// </summary>
	internal unsafe static ReferenceableClass.ProxyHolder* nue(ReferenceableClass.ProxyHolder* b){
		*(long*)b = 0L;
		return b;
	}

	/// <summary>
	/// Stores ptr as the first field; the dx tag only selects the overload.
	/// </summary>
	internal unsafe static void nug(ProxyObject* b, dx __unnamed000, ReferenceableClass* ptr){
		*(ReferenceableClass**)b = ptr;
	}

	internal unsafe static void nul(FieldLocation* b){
	}
}
