/*
 * Checks the native proxies' ownership and conversion rules on blocks from Module1's allocator,
 * which are freed with Module1.delete at the same size. Dispose makes any proxy invalid; an owned
 * object is released with it, while an object the proxy does not own is left for its owner to
 * free. Take moves a pointer out of its slot into an owning proxy. A null pointer or empty slot
 * yields a null proxy. A null managed proxy is converted as its conversion parameter says.
 */
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.Exceptions;
using NativeCore;
using Xunit;

public unsafe class ProxyRulesTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Dispose_releases_an_owned_object_and_only_the_link_to_one_it_does_not_own(bool owned)
    {
        // An 8-byte native block serves as the file object.
        var file = (FabricationItemFile*)Module1.@new(8);
        var proxy = new FabricationItemFileProxy(file, owned);
        Assert.True(proxy.IsValidObject);
        Assert.True(proxy.getNativeObjectAsFabricationItemFile() == file);

        proxy.Dispose();

        Assert.False(proxy.IsValidObject);
        // After Dispose, asking for the native pointer throws instead of returning the old
        // address.
        Assert.Throws<InvalidObjectExceptionProxy>(() => { proxy.getNativeObjectAsFabricationItemFile(); });
        // In the owned case the proxy's Dispose already released the block, so it is not deleted
        // again here.
        if (!owned)
        {
            // The object outlives the proxy that only linked to it, and its owner still frees it.
            var again = new FabricationItemFileProxy(file, false);
            Assert.True(again.IsValidObject);
            again.Dispose();
            // The test frees the block itself, as its owner, with the size it was allocated with.
            Module1.delete(file, 8);
        }
    }

    [Fact]
    public void Take_moves_the_pointer_out_of_its_slot_into_an_owning_proxy()
    {
        var file = (FabricationItemFile*)Module1.@new(8);
        long slot = (long)file;
        FabricationItemFileProxy proxy = null;

        // The slot holds the pointer as a long, and Take reads it through this address.
        Module1.TakeFabricationItemFile((NativeRecord074*)&slot, ref proxy);

        // Take zeroes the slot, so only the proxy now owns the file and only proxy.Dispose frees
        // it.
        Assert.Equal(0L, slot);
        Assert.True(proxy.getNativeObjectAsFabricationItemFile() == file);
        proxy.Dispose();
    }

    [Fact]
    public void A_null_pointer_or_an_empty_slot_gives_no_proxy()
    {
        // A non-null proxy goes in first, so the test shows that the call overwrites the ref
        // argument with null rather than leaving it.
        var warning = new ConnectionValidationWarningProxy((void*)1);
        Module1.WrapConnectionValidationWarning(null, ref warning);
        Assert.Null(warning);

        var file = new FabricationItemFileProxy((FabricationItemFile*)1, true);
        Module1.WrapFabricationItemFile(null, ref file);
        Assert.Null(file);

        long slot = 0;
        file = new FabricationItemFileProxy((FabricationItemFile*)1, true);
        Module1.TakeFabricationItemFile((NativeRecord074*)&slot, ref file);
        Assert.Null(file);
    }

    [Theory]
    [InlineData(null, 7L)]
    [InlineData(ManagedProxyToNativeOption.AllowNull, 0L)]
    [InlineData(ManagedProxyToNativeOption.ThrowOnNull, 7L)]
    public void A_null_proxy_converts_to_native_by_the_conversion_parameter(ManagedProxyToNativeOption? option, long slotAfter)
    {
        long* slot = (long*)Module1.@new(8);
        *slot = 7;
        // A null option means no conversion parameter at all.
        var param = option is { } o ? new ManagedProxyToNativeParameter("segmentId", o) : null;

        void Convert() => Module1.ConvertMepNetworkSegmentIdToNative(null, (NetworkSegmentId**)slot, param);

        // Traced cases: with no parameter the slot keeps 7; AllowNull writes 0; ThrowOnNull throws
        // naming "segmentId" and the slot still holds 7.
        if (option == ManagedProxyToNativeOption.ThrowOnNull)
            Assert.Equal("segmentId", Assert.Throws<ArgumentNullExceptionProxy>(Convert).ParamName);
        else
            Convert();
        Assert.Equal(slotAfter, *slot);
        Module1.delete(slot, 8);
    }

    [Fact]
    public void A_live_proxy_converts_to_its_native_pointer()
    {
        long slot = 0;
        // The proxy does not own address 0x40, and the conversion copies that address into the
        // slot unchanged.
        var proxy = new MEPNetworkSegmentIdProxy((void*)0x40, false);

        Module1.ConvertMepNetworkSegmentIdToNative(proxy, (NetworkSegmentId**)&slot, new ManagedProxyToNativeParameter("segmentId"));

        Assert.Equal(0x40L, slot);
    }
}
