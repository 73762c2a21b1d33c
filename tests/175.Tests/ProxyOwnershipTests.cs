/*
 * Shows that disposing or finalizing a rebar proxy frees its native object only when the proxy
 * owns it. ReleaseRebarShapeEdge frees the storage only when bit 0 of its flags is set. A creator
 * for a type that cannot be referenced refuses an object it would only borrow.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

// What disposing a proxy releases depends on whether it owns its native object.
public class ProxyOwnershipTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public unsafe void Dispose_FreesTheNativeObjectOnlyWhenTheProxyOwnsIt(bool owned)
    {
        var native = (RebarHostData*)Module1.@new(16);
        var proxy = (RebarHostDataProxy)Module1.RebarHostDataProxy_RebarHostData_Creator(native, owned);
        Assert.True(proxy.IsValidObject);
        Assert.True(proxy.getNativeObjectAsRebarHostData() == native);

        proxy.Dispose();

        // An owned object is freed, while a borrowed one stays alive and is deleted by the test
        // itself below. In both cases the proxy is invalid afterwards.
        Assert.Equal(!owned, Module1.IsLive(native));
        Assert.False(proxy.IsValidObject);
        Assert.Throws<InvalidObjectExceptionProxy>(() => { proxy.getNativeObjectAsRebarHostData(); });
        if (!owned) Module1.delete(native, 16);
    }

    /// <summary>
    /// Bit 0 decides the outcome: 0 leaves the edge alive, while 1 and 5 both free it. The return
    /// value is always the same pointer.
    /// </summary>
    [Theory]
    [InlineData(0u, true)]
    [InlineData(1u, false)]
    [InlineData(5u, false)]
    public unsafe void ReleaseFlags_Bit0FreesTheStorage_OtherwiseTheObjectIsOnlyDestroyed(uint flags, bool stillLive)
    {
        var edge = (RebarShapeEdge*)Module1.@new(48);

        Assert.True(Module1.ReleaseRebarShapeEdge(edge, flags) == edge);

        Assert.Equal(stillLive, Module1.IsLive(edge));
        if (stillLive) Module1.delete(edge, 48);
    }

    [Fact]
    public unsafe void AnUndisposedProxy_FreesItsNativeObjectWhenFinalized()
    {
        // The proxy is created in a separate method, so no local variable here keeps it reachable
        // when the collection runs.
        void* native = DropUndisposedProxy();

        GC.Collect();
        GC.WaitForPendingFinalizers();

        Assert.False(Module1.IsLive(native));
    }

    /// <summary>
    /// NoInlining keeps the proxy's reference out of this caller's frame, so the finalizer can run
    /// during GC.Collect.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe void* DropUndisposedProxy() =>
        new RebarShapeTerminationsDataProxy((Autodesk.Revit.Proxy.DB.DocumentProxy)null).getNativeObjectAsRebarShapeTerminationsData();

    [Fact]
    public unsafe void Creator_OfANonReferenceableType_RefusesABorrowedObject()
    {
        var definition = (RebarShapeDefinitionByArc*)Module1.@new(8);

        // A borrowed object (false) is rejected with InternalException, while an owned one (true)
        // gives a proxy.
        Assert.Throws<InternalExceptionProxy>(() => Module1.RebarShapeDefinitionByArcProxy_RebarShapeDefinitionByArc_Creator(definition, false));
        Assert.IsType<RebarShapeDefinitionByArcProxy>(Module1.RebarShapeDefinitionByArcProxy_RebarShapeDefinitionByArc_Creator(definition, true));
        Module1.delete(definition, 8);
    }
}
