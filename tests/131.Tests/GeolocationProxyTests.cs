/*
 * Tests how geolocation proxies handle native lifetimes, using blocks that Module1 allocates and
 * tracks through isLive. An owned proxy frees its block on Dispose, while a borrowed proxy becomes
 * invalid once its owner deletes the block. A weak pointer that is unbound or disposed throws, but
 * leaves the native object alive.
 */
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB.Geolocation.Services;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class GeolocationProxyTests
{
    [Fact]
    public void An_owned_geolocation_is_freed_by_dispose()
    {
        var native = (GeolocationData*)Module1.@new(16);
        // The true argument marks the block as owned, so Dispose frees it.
        var data = new GeolocationDataProxy(native, true);
        Assert.True(data.IsValidObject);

        data.Dispose();

        Assert.False(Module1.isLive(native));
    }

    [Fact]
    public void A_borrowed_geolocation_stays_with_its_owner_and_the_proxy_follows_its_lifetime()
    {
        var native = (CreateGeolocationData*)Module1.@new(16);
        // With false the proxy only borrows the block; deleting the block elsewhere makes the
        // proxy invalid, and its later Dispose must not throw.
        var data = new BasicGeolocationDataProxy(native, false);
        Assert.True(data.getNativeObjectAsGeolocationData() == native);

        Module1.delete(native);

        Assert.False(data.IsValidObject);
        var error = Assert.Throws<InvalidObjectExceptionProxy>(() => { data.getNativeObjectAsGeolocationData(); });
        Assert.Contains("deleted from the database", error.Message);
        data.Dispose();
    }

    [Fact]
    public void An_unbound_or_disposed_weak_pointer_is_reported_as_an_invalid_managed_object()
    {
        var unbound = new GeolocationBoundingBoxWeakPointer();
        Assert.Equal("The managed object is not valid.", Assert.Throws<InvalidObjectExceptionProxy>(() => { unbound.getValidPtr(); }).Message);

        var native = (GeographicalCoordinate*)Module1.@new(24);
        var link = new GeographicalCoordinateWeakPointer(native);
        Assert.True(link.getValidPtr() == native);
        // Disposing the weak pointer only unbinds it; the native block stays live, so the test
        // frees it itself.
        link.Dispose();

        Assert.False(link.isValid());
        Assert.Equal("The managed object is not valid.", Assert.Throws<InvalidObjectExceptionProxy>(() => { link.getValidPtr(); }).Message);
        Assert.True(Module1.isLive(native));
        Module1.delete(native);
    }
}
