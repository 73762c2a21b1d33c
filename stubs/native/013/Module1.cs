// Stand-in for the CAD host's native core, its sign-in calls and the C runtime compiled into part 013: the Module1 members its glue calls.
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

internal partial class Module1
{
    // C runtime: the module's exit lists, the start-up object handle and its count, start-up state.
    internal static unsafe delegate*<void>* bnh;
    internal static unsafe delegate*<void>* bnl;
    internal static ulong bni;
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;
    internal static unsafe void* bnj;
    internal static int bnk;
    internal static int bnm;
    internal static int bnu;
    internal static int bnv;
    internal static bool bnr;
    internal static bool bnt;
    internal static bool bnw;
    internal static bool bnx;
    internal static bool bnz;
    internal static Progress bno;
    internal static Progress bnq;
    internal static Progress bny;
    internal static Progress boa;
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    internal enum __scrt_native_startup_state
    {
        uninitialized,
        initializing,
        initialized
    }

    internal static unsafe void* EncodePointer(void* pointer) => pointer;

    /// <summary>Records the start-up object in a new handle.</summary>
    internal static unsafe void cxk(object value) => bnj = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();

    internal static unsafe object cxl() => bnj == null ? null : GCHandle.FromIntPtr((IntPtr)bnj).Target;

    internal static unsafe void cxm()
    {
        if (bnj != null)
        {
            GCHandle.FromIntPtr((IntPtr)bnj).Free();
            bnj = null;
        }
    }

    internal static bool cyd() => AppDomain.CurrentDomain.IsDefaultAppDomain();

    internal static bool cye() => __scrt_current_native_startup_state != __scrt_native_startup_state.initialized;

    // Native start-up and exit steps: the managed stand-in has no native state to set up or tear down.
    internal static void cyh() { }
    internal static unsafe void cyv(LanguageSupport* languageSupport) { }
    internal static void cyy() { }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
    internal static void _cexit() { }

    internal static unsafe int wmemcmp(char* first1, char* first2, ulong count)
    {
        for (ulong i = 0; i < count; i++)
        {
            if (first1[i] != first2[i])
            {
                return first1[i] < first2[i] ? -1 : 1;
            }
        }
        return 0;
    }

    internal static unsafe void* memmove(void* destination, void* source, ulong count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    /// <summary>Empties a native std container before it is assigned (opaque here: nothing to free).</summary>
    internal static unsafe void cmn(std.cv* target) { }

    internal static unsafe void clw(std.cv* target, std.cv* source) => *target = *source;

    internal static unsafe void czm(AString* instance) { }

    // The sign-in library: nobody is signed in here, so every yes/no question answers no.
    internal static bool idsdk_get_boolean(idsdk_api_status key) => false;

    internal static void idsdk_logout(idsdk_logout_flags flags) { }

    internal static unsafe void* dvq() => null;

    /// <summary>Asks the sign-in library to show its sign-in page; nobody can sign in here.</summary>
    internal static unsafe void dvr(void* client) { }
}
