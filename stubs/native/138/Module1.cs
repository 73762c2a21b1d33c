// Stand-in for the CAD host's native core compiled into part 138: the Module1 helpers its glue leans on (native memory,
// handles to managed objects in native slots, argument checks, proxy/public conversion).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

internal partial class Module1
{
    internal static unsafe delegate*<void>* kwm { get; set; }

    internal static unsafe delegate*<void>* kwq { get; set; }

    /// <summary>Runs at process exit: nothing native to tear down here.</summary>
    internal static void nse()
    {
    }

    internal static void ofo(string value, string argName) => VerifyStringArgumentIsNotNullOrEmpty(value, argName);

    internal static void ValidateArgument(string value, string argName) => VerifyStringArgumentIsNotNullOrEmpty(value, argName);

    internal static void RibbonItemOpenToolTip(object sender, EventArgs e)
    {
    }

    internal static unsafe void limit_cast_warning(double value, bool tooLarge, sbyte* target, sbyte* file, int line)
    {
    }

    internal static unsafe void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)Math.Max(size, 1UL));

    internal static unsafe void* lgb(ulong size) => @new(size);

    internal static unsafe void* qbu(ulong count, ulong size) => @new(count * size);

    internal static unsafe std.NodeObject* AllocateArray(ulong count, ulong size) => (std.NodeObject*)@new(count * size);

    internal static unsafe void memmove(void* destination, void* source, ulong count) => Buffer.MemoryCopy(source, destination, count, count);

    internal static unsafe void llq(void* destination, ulong destinationSize, void* source, ulong count) => Buffer.MemoryCopy(source, destination, destinationSize, count);

    internal static unsafe void mbn(void* destination, ulong destinationSize, void* source, ulong count) => Buffer.MemoryCopy(source, destination, destinationSize, count);

    internal static unsafe void myi(void* destination, ulong destinationSize, void* source, ulong count) => Buffer.MemoryCopy(source, destination, destinationSize, count);

    /// <summary>The managed object whose handle sits in the 8-byte native slot at <paramref name="slot"/>.</summary>
    internal static unsafe object oha(long slot)
    {
        nint handle = *(nint*)slot;
        return handle == 0 ? null : GCHandle.FromIntPtr(handle).Target;
    }

    internal static unsafe object oha(chm* slot) => oha((long)slot);

    /// <summary>The slot a native iterator stands on.</summary>
    internal static unsafe void* ogk(std.bfr* iterator) => (void*)*(long*)iterator;

    /// <summary>Empties a native vector of handle slots ({begin, end, capacity}), freeing each handle.</summary>
    internal static unsafe void ogs(awt* container)
    {
        long* vector = (long*)container;
        for (long slot = vector[0]; slot < vector[1]; slot += 8)
        {
            nint handle = *(nint*)slot;
            if (handle != 0) GCHandle.FromIntPtr(handle).Free();
        }
        vector[1] = vector[0];
    }

    /// <summary>A native vector {begin, end, capacity} of handle slots holding <paramref name="items"/>.</summary>
    internal static unsafe awt* NewHandleVector(System.Collections.IList items)
    {
        long* vector = (long*)@new(24);
        long begin = (long)@new((ulong)Math.Max(items.Count, 1) * 8);
        for (int i = 0; i < items.Count; i++)
        {
            *(nint*)(begin + i * 8L) = GCHandle.ToIntPtr(GCHandle.Alloc(items[i]));
        }
        vector[0] = begin;
        vector[1] = begin + items.Count * 8L;
        vector[2] = vector[1];
        return (awt*)vector;
    }

    [DllImport("user32.dll", EntryPoint = "DestroyWindow")]
    private static extern bool Win32DestroyWindow(nint hwnd);

    [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode)]
    private static extern nint CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, nint parent, nint menu, nint instance, nint param);

    /// <summary>The child window a view preview is drawn in: a plain static window, since no view is rendered here.</summary>
    internal static nint CreatePreviewWindow(nint parent) => CreateWindowEx(0, "STATIC", "", 0x50000000, 0, 0, 0, 0, parent, 0, 0, 0);

    /// <summary>Runs <paramref name="destructor"/> on each of the <paramref name="count"/> elements of an array.</summary>
    internal static unsafe void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        for (ulong i = 0; i < count; i++) destructor((byte*)ptr + i * size);
    }

    /// <summary>The dialog constructor that takes its template by resource name: nothing native is built here.</summary>
    internal static unsafe int nof(CDialog* dialog, ulong templateName, CWnd* parent) => 0;

    internal static SyncWithScenarioDataProxy CreateSyncWithScenarioDataProxy() => new SyncWithScenarioDataProxy();

    internal static UIDocumentProxy pdu(Document document) => new UIDocumentProxy(document);

    internal static UIDocumentProxy pdu() => new UIDocumentProxy(null);

    /// <summary>
    /// The public object over <paramref name="proxy"/>: an object the proxy already is, or a new one made by the public
    /// type's constructor that takes the proxy.
    /// </summary>
    internal static T PublicFromProxy<T>(object proxy)
    {
        if (proxy == null) return default;
        if (proxy is T same) return same;
        ConstructorInfo constructor = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(proxy));
        return constructor == null ? default : (T)constructor.Invoke(new[] { proxy });
    }

    /// <summary>
    /// The proxy behind <paramref name="publicObject"/>: the object itself when it is one, the proxy it holds, or a wrapper
    /// made for one of its interfaces by a registered creator.
    /// </summary>
    internal static T ProxyFromPublic<T>(object publicObject) where T : class
    {
        if (publicObject == null) return null;
        if (publicObject is T same) return same;
        MethodInfo getProxy = publicObject.GetType().GetMethod("getProxy", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        if (getProxy?.Invoke(publicObject, null) is T held) return held;
        return publicObject.GetType().GetInterfaces()
            .Select(i => MapOfManagedWrapperCreators.createManagedWrapper(publicObject, i) as T)
            .FirstOrDefault(w => w != null);
    }
}

/// <summary>The host's list of add-ins it runs for regression journals: no add-in is internal or kept for regression.</summary>
internal class AddInManagerUtils
{
    private static readonly AddInManagerUtils s_instance = new AddInManagerUtils();

    internal static AddInManagerUtils getInstance() => s_instance;

    internal bool isInternalAddIn(object addIn) => false;

    internal bool isAddInAvailableForRegression(object addIn) => false;

    internal void addAddInForRegression(object addIn)
    {
    }
}

/// <summary>The C++ runtime's module uninitializer: its handlers run when the process exits.</summary>
internal static class ModuleUninitializer
{
    internal static class _ModuleUninitializer
    {
        internal static void AddHandler(EventHandler handler) => AppDomain.CurrentDomain.ProcessExit += handler;
    }
}
