/*
 * Checks the lifetime rules of host wrapper objects. Each object stays valid until Dispose. A
 * Dispose(false) call, the path a finalizer takes in the dispose pattern, releases nothing. A
 * wrapper built over a proxy of another type ends up with no proxy, so reading IsValidObject
 * throws NullReferenceException.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Xunit;

public class CloudModelObjectTests
{
    private sealed class Settings : ConnectionSettings
    {
        public Settings() : base("urn:model", "https://127.0.0.1/model", "token") { }

        /// <summary>
        /// Makes the protected Dispose(bool) callable with false, so the test can show that this
        /// path leaves the object valid.
        /// </summary>
        public void DisposeFromFinalizer() => Dispose(false);
    }

    [Fact]
    public void NewObjects_AreValidUntilDisposed()
    {
        var settings = new ConnectionSettings("urn:model", "https://127.0.0.1/model", "token");
        var connection = new ForgeDataConnection();
        var mesh = new TritonMeshGeometry(new ElementId(42));
        Assert.True(settings.IsValidObject && connection.IsValidObject && mesh.IsValidObject);

        settings.Dispose();
        connection.Dispose();
        mesh.Dispose();

        Assert.False(settings.IsValidObject || connection.IsValidObject || mesh.IsValidObject);
    }

    [Fact]
    public void ADisposeWithoutDisposing_ReleasesNothing()
    {
        var settings = new Settings();
        settings.DisposeFromFinalizer();
        Assert.True(settings.IsValidObject);
    }

    [Fact]
    public unsafe void AProxyOfAnotherType_LeavesTheWrapperWithoutOne()
    {
        var settings = new ConnectionSettings(new ForgeDataConnectionProxy(null));
        Assert.Null(settings.getProxy());
        Assert.Throws<NullReferenceException>(() => settings.IsValidObject);
    }
}
