/*
 * Checks the native-pointer converters both ways: a plain pointer is borrowed, a pointer slot is
 * taken over and emptied, and a null proxy is written or refused according to the conversion
 * parameter.
 */
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

// The converters between proxies and native pointers.
public class ConversionTests
{
    [Fact]
    public unsafe void NativeToManaged_BorrowsALiveObject_AndANullPointerGivesNoProxy()
    {
        // Each block is freed with the same size it was allocated with.
        var native = (RebarCurvesData*)Module1.@new(8);
        RebarCurvesDataProxy proxy = null;

        Module1.ConvertNativeToRebarCurvesData(native, ref proxy);
        Assert.True(proxy.getNativeObjectAsRebarCurvesData() == native);
        // Disposing a borrowed proxy leaves the native object live.
        proxy.Dispose();
        Assert.True(Module1.IsLive(native));

        // A null pointer resets proxy to null even though it already held one.
        Module1.ConvertNativeToRebarCurvesData(null, ref proxy);
        Assert.Null(proxy);
        Module1.delete(native, 8);
    }

    [Fact]
    public unsafe void ManagedToNative_AMissingColorWithoutAParameter_LeavesTheTargetAsItWas()
    {
        uint target = 7;
        Module1.ConvertColorToNative(null, &target, null);
        Assert.Equal(7u, target);
    }

    [Fact]
    public unsafe void NativeToManaged_FromASlot_TakesOwnershipAndEmptiesTheSlot()
    {
        var geometry = Module1.@new(56);
        void* slot = geometry;
        RebarSpliceGeometryProxy proxy = null;

        // Passing the slot's address hands the object over: the slot is set to null, and disposing
        // the proxy frees the object.
        Module1.ConvertNativeToRebarSpliceGeometry((NativeBlock118*)&slot, ref proxy);

        Assert.True(slot == null);
        proxy.Dispose();
        Assert.False(Module1.IsLive(geometry));

        Module1.ConvertNativeToRebarSpliceGeometry((NativeBlock118*)&slot, ref proxy);
        Assert.Null(proxy);
    }

    [Fact]
    public unsafe void ManagedToNative_ANullProxyFollowsTheConversionParameter()
    {
        var slot = (BarTerminationsData**)Module1.@new(8);
        var kept = (BarTerminationsData*)Module1.@new(80);
        *slot = kept;

        // With no parameter, a null proxy leaves the slot alone; with NullAllowed it writes null;
        // with a parameter lacking NullAllowed it throws, naming the parameter.
        Module1.ConvertBarTerminationsDataToNative(null, slot, null);
        Assert.True(*slot == kept);

        Module1.ConvertBarTerminationsDataToNative(null, slot, new ManagedProxyToNativeParameter("data", ManagedProxyToNativeOption.NullAllowed));
        Assert.True(*slot == null);

        var error = Assert.Throws<ArgumentNullExceptionProxy>(() => Module1.ConvertBarTerminationsDataToNative(null, slot, new ManagedProxyToNativeParameter("data")));
        Assert.Equal("data", error.ParamName);

        using (var proxy = new BarTerminationsDataProxy((DocumentProxy)null))
        {
            Module1.ConvertBarTerminationsDataToNative(proxy, slot, null);
            Assert.True(*slot == proxy.getNativeObjectAsBarTerminationsData());
        }
        // Disposing the proxy frees the block its pointer names, so *slot no longer points at a
        // live object; only kept and slot are freed by hand.
        Assert.False(Module1.IsLive(*slot));
        Module1.delete(kept, 80);
        Module1.delete(slot, 8);
    }
}
