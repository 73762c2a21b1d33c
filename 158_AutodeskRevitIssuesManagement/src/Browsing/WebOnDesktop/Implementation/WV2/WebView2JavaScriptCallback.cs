using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation.WV2;

/// <summary>
/// Implementation of the IJavaScriptCallback interface for WebView2.
/// </summary>
[ExcludeFromCodeCoverage] // Windows-only WebView2 path.
internal class WebView2JavaScriptCallback : IJavaScriptCallback, IDisposable
{
    private readonly object callback;
    internal WebView2JavaScriptCallback(object callback)
    {
        // A null callback is rejected up front so CanExecute and ExecuteAsync never see null.
        this.callback = callback ?? throw new ArgumentNullException();
    }
    /// <summary>
    /// False for anything that is not a COM IDispatch, such as a plain managed delegate.
    /// </summary>
    public bool CanExecute => WebView2JavaScriptCallbackHelper.ImplementsIDispatch(callback);

    public void Dispose()
    {
        (callback as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Returns after the synchronous IDispatch call despite the name; objects without IDispatch are
    /// silently skipped.
    /// </summary>
    public void ExecuteAsync(params object[] args)
    {
        // JavaScript function objects are invoked through their IDispatch interface.
        callback.Invoke(args);
    }
}

// Helper class to check whether a JavaScript function object is invokable
// and to invoke the function using the standard COM IDispatch interface.
[ExcludeFromCodeCoverage] // AOT/trim-unfriendly P/Invoke and COM interop; exercised only on native Windows WebView2.
internal static class WebView2JavaScriptCallbackHelper
{
    [DllImport("oleaut32.dll")]
    private static extern int VariantClear(IntPtr pVArg);

    private static readonly int LOCALE_USER_DEFAULT = 0x0400;
    /// <summary>
    /// VARIANT is 24 bytes on 64-bit and 16 on 32-bit, so offsets are only right in a 64-bit
    /// process.
    /// </summary>
    private static readonly int NativeVariantSize = 24; // Assuming a 64-bit system.
    /// <summary>
    /// DISPID_VALUE invokes the object's default member, which for a JavaScript function is the
    /// call itself.
    /// </summary>
    private static readonly int DISPID_VALUE = 0;
    private static readonly Guid IID_NULL = Guid.Empty;

    /// <summary>
    /// Checks if the object implements IDispatch
    /// </summary>
    public static bool ImplementsIDispatch(object obj) => obj is IDispatch;

    /// <summary>
    /// Invokes the target object. Target object should implement IDispatch interface.
    /// </summary>
    /// <param name="target">target object.</param>
    /// <param name="args">Arguments to pass to the Invoke method parameters.</param>
    public static void Invoke(this object target, params object[] args)
    {
        if (!ImplementsIDispatch(target)) return;

        var dispatch = (IDispatch)target;
        var argPtr = IntPtr.Zero;
        var argCount = args == null ? 0 : args.Length;

        try
        {
            if (argCount > 0)
            {
                // Allocate memory for arguments
                argPtr = Marshal.AllocCoTaskMem(NativeVariantSize * argCount);
                for (int i = 0; i < argCount; ++i)
                {
                    // IDispatch takes positional arguments last-first, so args {a, b} are stored
                    // as [b, a].
                    var arg = args[args.Length - 1 - i]; // Reverse order as needed by IDispatch::Invoke
                    Marshal.GetNativeVariantForObject(arg, argPtr + i * NativeVariantSize);
                }
            }

            var dispParams = new DISPPARAMS
            {
                cArgs = argCount,
                rgvarg = argPtr,
                cNamedArgs = 0,
                rgdispidNamedArgs = IntPtr.Zero
            };

            var excepInfo = new EXCEPINFO();
            var iid = IID_NULL;
            // The HRESULT return is ignored, so a script failure reported only through it goes
            // unnoticed.
            dispatch.Invoke(DISPID_VALUE, ref iid, LOCALE_USER_DEFAULT, (short)InvokeFlags.DISPATCH_METHOD, ref dispParams, out _, ref excepInfo, out _);
        }
        catch (Exception ex)
        {
            // Only the message is kept; the original exception and stack are not attached.
            throw new InvalidOperationException($"Exception in JavaScriptCallbackHelper::invoke: {ex.Message}");
        }
        finally
        {
            if (argPtr != IntPtr.Zero)
            {
                for (int i = 0; i < argCount; ++i)
                {
                    // Each VARIANT is cleared to release strings and COM references created by
                    // GetNativeVariantForObject before the block is freed.
                    VariantClear(argPtr + i * NativeVariantSize);
                }
                Marshal.FreeCoTaskMem(argPtr);
            }
        }
    }

    /// <summary>
    /// Vtable order matters: methods are declared in IDispatch's slot order after IUnknown.
    /// </summary>
    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IDispatch
    {
        [PreserveSig]
        int GetTypeInfoCount(out int typeInfoCount);

        [PreserveSig]
        int GetTypeInfo([MarshalAs(UnmanagedType.U4)] int info, [MarshalAs(UnmanagedType.U4)] int lcid, out ITypeInfo typeInfo);

        [PreserveSig]
        int GetIDsOfNames(ref Guid iid, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] names, int nameCount, int lcid, [MarshalAs(UnmanagedType.LPArray)] int[] dispId);

        [PreserveSig]
        int Invoke(int dispId, ref Guid iid, int lcid, short flags, ref DISPPARAMS pDispParams, out object result, ref EXCEPINFO pExcepInfo, out uint err);
    }

    private enum InvokeFlags : short
    {
        DISPATCH_METHOD = 1,
        DISPATCH_PROPERTYGET = 2,
        DISPATCH_PROPERTYPUT = 4,
        DISPATCH_PROPERTYPUTREF = 8,
    }
}
