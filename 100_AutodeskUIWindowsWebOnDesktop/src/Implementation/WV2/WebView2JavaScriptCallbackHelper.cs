/*
 * Calls a COM IDispatch object as a function by packing managed arguments into native VARIANTs and
 * invoking its default member. Invoke first checks ImplementsIDispatch and returns silently when
 * the target lacks the interface. Arguments are written in reverse order into one unmanaged block,
 * as DISPPARAMS expects. A finally block clears each converted slot and frees the block, even when
 * conversion or the call fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Implementation.WV2
{
    internal static class WebView2JavaScriptCallbackHelper
    {
        
        private static readonly int LOCALE_USER_DEFAULT = 0x0400;
        /// <summary>
        /// Matches the VARIANT size in a 64-bit process; slot i starts at pArgs + i * 24, so three
        /// arguments take 72 bytes.
        /// </summary>
        private static readonly int NativeVariantSize = 24;
        /// <summary>
        /// DISPID 0 selects the default member, so the object itself is called rather than a named
        /// method.
        /// </summary>
        private static readonly int DISPID_VALUE = 0;
        private static readonly Guid IID_NULL = default(Guid);

        /// <summary>
        /// Methods must keep this order because they map, in sequence, to the IDispatch vtable
        /// slots that follow IUnknown; only Invoke is called here.
        /// </summary>
        [ComImport]
        [Guid("00020400-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IDispatch
        {
            int GetTypeInfoCount(out int typeInfoCount);

            int GetTypeInfo(
                [MarshalAs(UnmanagedType.U4)] int info,
                [MarshalAs(UnmanagedType.U4)] int lcid,
                out ITypeInfo typeInfo);

            int GetIDsOfNames(
                ref Guid iid,
                [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]
                                string[] names,
                int nameCount,
                int lcid,
                [MarshalAs(UnmanagedType.LPArray)]
                                int[] dispId);


            int Invoke(
                int dispId,
                ref Guid iid,
                int lcid,
                short flags,
                ref DISPPARAMS pDispParams,
                out object result,
                ref EXCEPINFO pExcepInfo,
                out uint err);
        }

        private enum InvokeFlags : short
        {
            DISPATCH_METHOD = 0x0001,
            DISPATCH_PROPERTYGET = 0x0002,
            DISPATCH_PROPERTYPUT = 0x0004,
            DISPATCH_PROPERTYPUTREF = 0x0008
        }

        [DllImport("oleaut32.dll")]
        static extern int VariantClear(nint pVArg);

        public static bool ImplementsIDispatch(object obj)
        {
            return obj is IDispatch;
        }

        public static void Invoke(this object target, params object[] args)
        {

            if (!ImplementsIDispatch(target))
                return;

            IDispatch disp = (IDispatch)target;
            var pArgs = IntPtr.Zero;
            // Counts the VARIANTs actually written, so if conversion throws partway through, the
            // finally block clears only the initialized slots.
            var converted = 0;
            // A null args array is treated like an empty one: no memory is allocated and pArgs
            // stays zero.
            var cArgs = args == null ? 0 : args.Length;

            try
            {
                if (cArgs > 0)
                {
                    pArgs = Marshal.AllocCoTaskMem(NativeVariantSize * cArgs);

                    for (int i = 0; i < cArgs; i++)
                    {
                        // DISPPARAMS holds arguments right to left: with args (a, b, c), slot 0
                        // gets c and slot 2 gets a.
                        object arg = args[args.Length - 1 - i];
                        Marshal.GetNativeVariantForObject(arg, pArgs + (i * NativeVariantSize));
                        converted++;
                    }
                }

                DISPPARAMS dispParams = new DISPPARAMS
                {
                    cArgs = cArgs,
                    rgvarg = pArgs,
                    cNamedArgs = 0,
                    rgdispidNamedArgs = System.IntPtr.Zero
                };

                EXCEPINFO exception = new EXCEPINFO();
                object result;
                uint argerr;
                Guid iid = IID_NULL;
                // Called as a method with no named arguments; the returned value is not passed
                // back to the caller.
                disp.Invoke(DISPID_VALUE, ref iid,
                    LOCALE_USER_DEFAULT, (short)InvokeFlags.DISPATCH_METHOD,
                    ref dispParams, out result, ref exception, out argerr);
            }
            catch (Exception ex)
            {
                // Any failure, including one during argument conversion, is rethrown as
                // InvalidOperationException that carries only the original message.
                throw new InvalidOperationException
                (String.Format("Exception in JavaScriptCallbackHelper::invoke: {0}", ex.Message));
            }
            finally
            {
                if (pArgs != IntPtr.Zero)
                {
                    // Clearing every converted slot releases strings and COM references that
                    // GetNativeVariantForObject created before the block itself is freed.
                    for (int i = 0; i < converted; i++)
                        VariantClear(pArgs + (i * NativeVariantSize));

                    Marshal.FreeCoTaskMem(pArgs);
                }
            }
        }
    }
}
