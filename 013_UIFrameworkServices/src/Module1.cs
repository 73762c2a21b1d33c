/*
 * Links native structures to managed objects through GCHandles, and tracks module load and unload
 * state. The oa, oe, of, og, oh, oi and oj pointers all keep a GCHandle as an integer in their
 * first eight bytes. Allocating methods store a new handle with a null target, getters cast its
 * Target, setters replace Target, and freeing methods release the handle and zero the slot. A
 * count in bnk, with a lock object from cxl, decides when cxm runs. czd drives module load,
 * counting it in bnu and turning any failure into a ModuleLoadException, and cyz and cza undo that
 * count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Threading;
using Autodesk.Internal.InfoCenter;
using Autodesk.Windows;
using CrtImplementationDetails;

internal partial class Module1 {
	[SecuritySafeCritical]
	internal unsafe static InfoToolbar cvi(oe* root)
	{
		// The slot's integer is turned back into a GCHandle, and converting a zeroed slot throws,
		// so call this only while the handle is allocated.
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		// A target of another type makes the cast throw InvalidCastException, and a null target
		// returns null.
		return (InfoToolbar)target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void cvj(oe* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		// Free releases the handle so the object can be collected, and zeroing the slot afterwards
		// marks it empty so the stale handle value is not read again.
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	internal unsafe static Dictionary<string, RibbonItem> cvk(of* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (Dictionary<string, RibbonItem>)target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static of* cvl(of* root, Dictionary<string, RibbonItem> value)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		// Only Target changes, so the handle integer already stored in the slot stays valid. The
		// same pointer is returned so calls can be chained.
		gcHandleToObject.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cvm(of* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static of* cvn(of* root)
	{
		// A handle with a null target is allocated first so that cvl can later just assign Target;
		// the handle stays allocated until cvm frees it.
		var gc_handle = GCHandle.Alloc(null);
		var gc_handle_intptr = (IntPtr)gc_handle;
		*(long*)root = gc_handle_intptr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static DispatcherTimer cvo(og* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (DispatcherTimer)target;
	}

	/// <summary>
	/// Reads the same slot as cvo and returns the same timer.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static DispatcherTimer cvp(og* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (DispatcherTimer)target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static og* cvq(og* root, DispatcherTimer value)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cvr(og* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static og* cvs(og* root)
	{
		// Same allocation pattern as cvn: cvq later sets the timer and cvr frees the handle.
		var gc_handle = GCHandle.Alloc(null);
		var gc_handle_intptr = (IntPtr)gc_handle;
		*(long*)root = gc_handle_intptr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static ValueType cvt(oh* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (ValueType)target;
	}

	[SecuritySafeCritical]
	internal unsafe static ValueType cvu(oh* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (ValueType)target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static oh* cvv(oh* root, ValueType value)
	{
		// Assigning a value type boxes it, so the handle holds a copy and later changes to the
		// caller's variable are not seen through it.
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cvw(oh* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	internal unsafe static WebServicesLoginButton cvx(oi* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (WebServicesLoginButton)target;
	}

	[SecuritySafeCritical]
	internal unsafe static WebServicesLoginButton cvy(oi* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (WebServicesLoginButton)target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static oi* cvz(oi* root, WebServicesLoginButton value)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Target = value;
		return root;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void cwa(oi* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static oi* cwb(oi* root)
	{
		// Same allocation pattern as cvn; cwz sets the button and cwa frees the handle.
		var gc_handle = GCHandle.Alloc(null);
		var gc_handle_intptr = (IntPtr)gc_handle;
		*(long*)root = gc_handle_intptr;
		return root;
	}

	/// <summary>
	/// Returns the message string that czd, cyq and cyu store in a LanguageSupport slot; czd uses
	/// it as the exception text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string cwc(oj* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (string)target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static oj* cwd(oj* root, string value)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Target = value;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cwe(oj* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static oj* cwf(oj* root)
	{
		var gc_handle = GCHandle.Alloc(null);
		var gc_handle_intptr = (IntPtr)gc_handle;
		*(long*)root = gc_handle_intptr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static RibbonItemCollection cwg(oa* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (RibbonItemCollection)target;
	}

	[SecuritySafeCritical]
	internal unsafe static RibbonItemCollection cwh(oa* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		var target = gcHandleToObject.Target;
		return (RibbonItemCollection)target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void cwi(oa* root)
	{
		var handleToObject = new IntPtr(*(long*)root);
		var gcHandleToObject = (GCHandle)handleToObject;
		gcHandleToObject.Free();
		*(long*)root = 0L;
	}

	[SpecialName]
	internal unsafe static oa* cwj(oa* root, oa* source)
	{
		// A second handle to the same target is allocated instead of copying the integer, so root
		// and source can each be freed once by cwi. Root's slot is overwritten, so root is
		// expected to hold no live handle.
		var handleToObject = new IntPtr(*(long*)source);
		var handleToCopyFrom = (GCHandle)handleToObject;
		var newGCHandle = GCHandle.Alloc(handleToCopyFrom.Target);
		var gchandle_intptr = (IntPtr)newGCHandle;
		*(long*)root = gchandle_intptr;
		return root;
	}

	internal unsafe static int cwp(char* _First1, char* _First2, ulong _Count)
	{
		// _Count counts wide characters, not bytes, and the sign of the result comes from wmemcmp.
		return wmemcmp(_First1, _First2, _Count);
	}

	internal unsafe static char* cws(char* _First1, char* _First2, ulong _Count)
	{
		// memmove counts bytes, so the count is doubled for two-byte characters; for example, 5
		// characters move 10 bytes. memmove also handles overlapping ranges.
		memmove(_First1, _First2, _Count * 2uL);
		return _First1;
	}

	internal unsafe static std.cv* cwu(std.cv* target, std.cv* _Right)
	{
		// Self-assignment returns early so that cmn never runs on the very object that clw then
		// reads as _Right.
		if (target == _Right)
		{
			return target;
		}
		cmn(target);
		clw(target, _Right);
		return target;
	}

	/// <summary>
	/// The body is empty, so the placement form releases nothing.
	/// </summary>
	internal unsafe static void delete(void* memory, void* placement, __clr_placement_new_t tag)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cxa(UIFrameworkServices.WebServiceWrapperIdSDKImp* wrapper)
	{
		return idsdk_get_boolean((idsdk_api_status)3);
	}

	internal unsafe static void cxe(UIFrameworkServices.WebServiceWrapperIdSDKImp* wrapper)
	{
		dvr(dvq());
	}

	internal unsafe static void cxf(UIFrameworkServices.WebServiceWrapperIdSDKImp* wrapper)
	{
		idsdk_logout((idsdk_logout_flags)0x10000000);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType cxi()
	{
		// bnj keeps a GCHandle as a raw pointer. When it is set, it is turned back into a GCHandle
		// and boxed as the ValueType result; otherwise null is returned.
		if (bnj != null)
		{
			var handleToObject = new IntPtr(bnj);
			return GCHandle.FromIntPtr(handleToObject);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cxj(object value)
	{
		bnj = null;
		cxk(value);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cxn()
	{
		// The byte flag is only a step on the way to the bool: true exactly when cxl returns a
		// lock object.
		byte RuntimeInit;
		if (cxl() == null)
		{
			RuntimeInit = 0;
		}
		else
		{
			RuntimeInit = 1;
		}
		return RuntimeInit != 0;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void cxo()
	{
		// On first use this creates the lock object and resets the count, then counts one more
		// user; two calls from an empty state leave bnk at 2.
		if (!cxn())
		{
			cxj(new object());
			bnk = 0;
		}

		bnk = bnk + 1;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void cxp()
	{
		// Each call balances one cxo, and when the count reaches zero cxm runs.
		bnk = bnk + -1;
		if (bnk == 0)
		{
			cxm();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void cxq()
	{
		Monitor.Enter(cxl());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void cxr()
	{
		Monitor.Exit(cxl());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cxs()
	{
		// The monitor is entered only if the lock object exists, and the result says whether it
		// was, so a caller can pair a true result with cxt.
		bool result = false;
		if (cxn())
		{
			cxq();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cxt()
	{
		bool result = false;
		if (cxn())
		{
			cxr();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cxu()
	{
		cxo();
		return cxn();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void cxv()
	{
		cxp();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		// 256 bytes hold 32 eight-byte function pointers, hence bni is 32. Begin and end start
		// equal, which means an empty list. The stored pointer is encoded and must be decoded
		// before use. Returns 1 only when cxu succeeds.
		if (cxu() == flag)
		{
			var ptr = Marshal.AllocHGlobal(256);
			bnh = (delegate*<void>*)EncodePointer(ptr.ToPointer());
			bnl = bnh;
			bni = 32uL;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		// Uses the same 32-entry layout for the app-domain list, but returns 1 even when cxu
		// reports no lock object and nothing is allocated.
		if (cxu() == flag)
		{
			var ptr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(ptr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	internal static void cxw(Exception innerException, Exception nestedException)
	{
		// Always throws; cza calls it when undoing a failed load itself fails, so both exceptions
		// are carried.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void cxx(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void cxx(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void cxy(EventHandler handler)
	{
		// cyu registers cyz through this method, so cyz runs when the module is uninitialized.
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Returns false while the native DLL-main reason is 0 or 1, and true for any other value.
		switch (__scrt_native_dllmain_reason)
		{
		case 0u:
		case 1u:
			return false;
		default:
			return true;
		}
	}

	[SecuritySafeCritical]
	internal unsafe static int cyc(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cyf()
	{
		int result;
		// && binds tighter than ||, so the startup-state check belongs only to the cye branch. The
		// first branch needs cyd true and bnt false.
		if (cyd() && !bnt || cye() && !bnz && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cyg()
	{
		return bnr;
	}

	internal static void cyi()
	{
		// cyi and cyj clear bnv and bnm, which cyz tests before doing any unload work.
		bnv = 0;
	}

	internal static void cyj()
	{
		bnm = 0;
	}

	internal static void cyk()
	{
		bnx = false;
	}

	internal static void cyl()
	{
		bny = Progress.NotStarted;
	}

	internal static void cym()
	{
		bno = Progress.NotStarted;
	}

	internal static void cyn()
	{
		boa = Progress.NotStarted;
	}

	internal static void cyo()
	{
		bnq = Progress.NotStarted;
	}

	[SecuritySafeCritical]
	internal unsafe static void cyq(LanguageSupport* languageSupport)
	{
		// The text is stored before cyh runs, so the slot describes this stage if cyh throws.
		cwd((oj*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		cyh();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cyu(LanguageSupport* languageSupport)
	{
		// The message is set before cyz is registered as the unload handler, so a failure there is
		// reported as a registration failure.
		cwd((oj*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		cxy(cyz);
	}

	[SecurityCritical]
	internal static void cyw()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int cyx(void* cookie)
	{
		// Exit callbacks run first, then bnt is cleared. _cexit and the startup-state reset happen
		// only if bnw was set, and clearing bnw keeps that part from running twice.
		_exit_callback();
		bnt = false;
		if (bnw)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			bnw = false;
		}
		bnz = false;
		return 0;
	}

	[SecurityCritical]
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void cyz(object sender, EventArgs e)
	{
		// Exchange sets bnm to 1 and returns the old value, so only the first call after cyj
		// proceeds, and only when bnv is nonzero. Decrementing bnu undoes czd's increment: cyw
		// always runs, and cyy runs only when the count reaches zero, for example 1 to 0.
		if (bnv != 0 && Interlocked.Exchange(ref bnm, 1) == 0)
		{
			bool countReachedZero = Interlocked.Decrement(ref bnu) == 0;
			cyw();
			if (countReachedZero)
			{
				cyy();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void cza(LanguageSupport* languageSupport, Exception innerException)
	{
		// Undoes czd's bnu increment after a failed load, the same way cyz does. If that cleanup
		// throws, cxw throws again carrying both the load failure and the cleanup failure.
		try
		{
			bool countReachedZero = Interlocked.Decrement(ref bnu) == 0;
			cyw();
			if (countReachedZero)
			{
				cyy();
			}
		}
		catch (Exception nestedException)
		{
			cxw(innerException, nestedException);
		}
		catch
		{
			cxw(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* czb(LanguageSupport* languageSupport)
	{
		// Allocates the handle for the message slot; czc frees it.
		cwf((oj*)languageSupport);
		return languageSupport;
	}

	[SecurityCritical]
	internal unsafe static void czc(LanguageSupport* languageSupport)
	{
		cwe((oj*)languageSupport);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void czd(LanguageSupport* languageSupport)
	{
		// countIncremented records whether bnu was incremented, so the catch blocks undo the count only in
		// that case.
		bool countIncremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The generic message goes in first, so a failure before any later stage replaces it
			// is still reported.
			cwd((oj*)languageSupport, "The C++ module failed to load.\n");
			// The increment is placed in the finally of an empty try so that a thread abort cannot
			// land between the increment and setting countIncremented.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref bnu);
				countIncremented = true;
			}
			cyv(languageSupport);
		}
		catch (Exception innerException)
		{
			if (countIncremented)
			{
				cza(languageSupport, innerException);
			}
			// cwc reads the message stored last, which names the failing stage. cxx always throws,
			// so this catch never returns normally.
			cxx(cwc((oj*)languageSupport), innerException);
		}
		catch
		{
			if (countIncremented)
			{
				cza(languageSupport, null);
			}
			cxx(cwc((oj*)languageSupport), null);
		}
	}

	[DebuggerStepThrough]
	internal static ModuleHandle cze()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> czf(delegate*<void*> methodToken)
	{
		var module = cze();
		// The pointer value is treated as a metadata token, resolved in this module to a method,
		// and that method's native entry point is returned.
		var methodFromHandle = module.ResolveMethodHandle((int)(nint)methodToken);
		var functionPointer = methodFromHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
