/*
 * Exercises the Module1 conversions between managed proxies and native objects: a null proxy's
 * effect depends on whether a ManagedProxyToNativeParameter is given and whether it asks for a
 * null pointer, colours are copied by value, custom field data leaves its slot while row data
 * stays in it, release calls free storage only when bit 0 of their flags is set, and a disposed
 * cleanup-result proxy frees its native object and refuses further use. Module1.@new,
 * Module1.delete and Module1.isLive allocate, free and query the native storage the tests inspect.
 */
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class ConverterRulesTests
{
    [Fact]
    public void A_null_proxy_leaves_the_slot_without_a_parameter_nulls_it_on_request_and_otherwise_names_the_argument()
    {
        // The test only compares the slot with this address.
        var old = (CurveElem*)0x1234;
        CurveElem* slot = old;

        // With no parameter at all, a null proxy leaves the slot holding its old pointer.
        Module1.ConvertCurveElemToNative(null, &slot, null);
        Assert.True(slot == old);

        Module1.ConvertCurveElemToNative(null, &slot, new ManagedProxyToNativeParameter("curve", ManagedProxyToNativeOption.ReplaceWithNullPtr));
        Assert.True(slot == null);

        // A parameter without ReplaceWithNullPtr turns a null proxy into an error that carries the
        // parameter's name.
        var error = Assert.Throws<ArgumentNullExceptionProxy>(() =>
        {
            CurveElem* target = null;
            Module1.ConvertCurveElemToNative(null, &target, new ManagedProxyToNativeParameter("curve"));
        });
        Assert.Equal("curve", error.ParamName);

        // A proxy built on the old pointer writes that same pointer back into the slot.
        Module1.ConvertCurveElemToNative(new CurveElementProxy(old), &slot, new ManagedProxyToNativeParameter("curve"));
        Assert.True(slot == old);
    }

    [Fact]
    public void A_colour_travels_by_value_and_a_missing_one_leaves_the_target_as_it_was()
    {
        // The assertion below shows that red is the low byte, 0x40.
        uint native = 0x00FF8040;
        ColorProxy colour = null;
        Module1.ConvertNativeToColor(&native, ref colour);
        Assert.Equal(0x40, colour.Red);

        uint target = 7;
        // A colour is a value, not a pointer, so ReplaceWithNullPtr has nothing to null and the 7
        // stays.
        Module1.ConvertColorToNative(null, &target, new ManagedProxyToNativeParameter("color", ManagedProxyToNativeOption.ReplaceWithNullPtr));
        Assert.Equal(7u, target);
        // The round trip gives back the packed 0x00FF8040 exactly.
        Module1.ConvertColorToNative(colour, &target, new ManagedProxyToNativeParameter("color"));
        Assert.Equal(native, target);
    }

    [Fact]
    public void A_missing_colour_without_a_parameter_leaves_the_target_as_it_was()
    {
        uint target = 7;
        Module1.ConvertColorToNative(null, &target, null);
        Assert.Equal(7u, target);
    }

    [Fact]
    public void Custom_field_data_moves_out_of_its_slot_while_row_data_is_only_viewed()
    {
        var data = Module1.@new(152);
        var row = Module1.@new(232);
        long dataSlot = (long)data, rowSlot = (long)row, emptySlot = 0;
        CustomFieldDataProxy dataProxy = null;
        CustomFieldOneRowDataProxy rowProxy = null, none = new CustomFieldOneRowDataProxy(null);

        // The data conversion takes the pointer out of its slot, which the assertion on dataSlot
        // shows becomes 0, while the row conversion leaves rowSlot as it was.
        Module1.ConvertNativeToCustomFieldData((NativeCustomFieldDataHandle*)&dataSlot, ref dataProxy);
        Module1.ConvertNativeToCustomFieldOneRowData((NativeCustomFieldOneRowDataHandle*)&rowSlot, ref rowProxy);
        // An empty slot sets the proxy to null even though a proxy was passed in.
        Module1.ConvertNativeToCustomFieldOneRowData((NativeCustomFieldOneRowDataHandle*)&emptySlot, ref none);

        Assert.Equal(0L, dataSlot);
        Assert.NotNull(dataProxy);
        Assert.Equal((long)row, rowSlot);
        Assert.NotNull(rowProxy);
        Assert.Null(none);
        Module1.delete(data, 152);
        Module1.delete(row, 232);
    }

    /// <summary>
    /// Only bit 0 matters: 0 keeps the storage, while 1 and 5 (binary 101) both free it.
    /// </summary>
    [Theory]
    [InlineData(0u, true)]
    [InlineData(1u, false)]
    [InlineData(5u, false)]
    public void A_release_frees_the_storage_only_when_asked(uint flags, bool stillLive)
    {
        var info = (CustomFieldInformation*)Module1.@new(64);
        var data = (CustomFieldData*)Module1.@new(152);

        // The release call returns the pointer it was given.
        Assert.True(Module1.FreeCustomFieldInformation(info, flags) == info);
        Module1.FreeCustomFieldData(data, flags);

        Assert.Equal(stillLive, Module1.isLive(info));
        Assert.Equal(stillLive, Module1.isLive(data));
        // Storage that the release kept is freed here, with the sizes it was allocated with.
        if (stillLive)
        {
            Module1.delete(info, 64);
            Module1.delete(data, 152);
        }
    }

    [Fact]
    public void A_cleanup_result_needs_a_native_object_and_is_unusable_once_disposed()
    {
        Assert.Throws<ArgumentNullExceptionProxy>(() => new AnnotationCleanupResultProxy(null));
        var native = (AnnotationCleanupResult*)Module1.@new(32);
        var result = new AnnotationCleanupResultProxy(native);
        Assert.True(result.getNativeObjectAsAnnotationCleanupResult() == native);

        // Dispose frees the native object, and every later use of the proxy throws
        // InvalidObjectExceptionProxy.
        result.Dispose();

        Assert.False(Module1.isLive(native));
        Assert.Throws<InvalidObjectExceptionProxy>(() => { result.getNativeObjectAsAnnotationCleanupResult(); });
    }
}
