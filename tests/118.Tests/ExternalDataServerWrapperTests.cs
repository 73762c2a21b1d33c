/*
 * Checks the managed wrapper between proxy arguments and an add-in's external data type server.
 * The add-in server is a DispatchProxy that records every call and answers from a preset table.
 * The static constructor maps each proxy type to one fixed public object. The tests can then check
 * that the wrapper converts proxies before forwarding them, and that it returns the server's
 * answers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExternalData;
using Xunit;

/// <summary>An add-in's server that records each call and answers from <see cref="Answers"/>.</summary>
public class RecordingServer : DispatchProxy
{
    /// <summary>
    /// Holds each call's method name and arguments in call order; the tests read them by position.
    /// </summary>
    public readonly List<(string Method, object[] Args)> Calls = new();
    public readonly Dictionary<string, object> Answers = new();

    protected override object Invoke(MethodInfo method, object[] args)
    {
        Calls.Add((method.Name, args));
        // Answers are keyed by method name only, so overloads share one answer. A method without a
        // preset answer returns null.
        return Answers.TryGetValue(method.Name, out object answer) ? answer : null;
    }
}

public unsafe class ExternalDataServerWrapperTests
{
    private static readonly Document s_document = new Document();
    private static readonly View s_view = new View();
    private static readonly ExternalDataType s_data = new ExternalDataType();

    static ExternalDataServerWrapperTests()
    {
        // Each mapping ignores its proxy and returns the one shared object, so Assert.Same can
        // prove the conversion.
        PublicAPIRuntimeMap.registerPublicRuntimeMap(typeof(DocumentProxy), _ => s_document);
        PublicAPIRuntimeMap.registerPublicRuntimeMap(typeof(ViewProxy), _ => s_view);
        PublicAPIRuntimeMap.registerPublicRuntimeMap(typeof(ExternalDataTypeProxy), _ => s_data);
    }

    private static (IExternalDataTypeServerManagedWrapper Wrapper, RecordingServer Server) Wrap()
    {
        // The created object is both the interface and a RecordingServer, and the cast through
        // object recovers the recorder.
        IExternalDataTypeServer server = DispatchProxy.Create<IExternalDataTypeServer, RecordingServer>();
        return (new IExternalDataTypeServerManagedWrapper(server), (RecordingServer)(object)server);
    }

    [Fact]
    public void PickPoint_HandsTheAddInPublicObjects_AndReturnsItsKeys()
    {
        var (wrapper, server) = Wrap();
        server.Answers["PickPoint"] = new List<int> { 3, 4 };

        IList<int> keys = wrapper.PickPoint(new DocumentProxy(null), new ViewProxy(null), new ExternalDataTypeProxy(null), new ElementIdProxy(7), 10, 20, 0.5);

        Assert.Equal(new[] { 3, 4 }, keys);
        object[] args = Assert.Single(server.Calls).Args;
        Assert.Same(s_document, args[0]);
        Assert.Same(s_view, args[1]);
        Assert.Same(s_data, args[2]);
        // The element id arrives as an equal value built from 7, not as the proxy.
        Assert.Equal(new ElementId(7), args[3]);
        // The two coordinates and the trailing number pass through unchanged, as the last three
        // arguments.
        Assert.Equal(new object[] { 10, 20, 0.5 }, args[4..]);
    }

    [Fact]
    public void ValueProxies_ReachTheAddInAsEqualPublicValues()
    {
        var (wrapper, server) = Wrap();
        server.Answers["OverrideGraphicsColor"] = true;

        // Null proxies are passed and reach the add-in as null, as the check on the first argument
        // shows.
        bool done = wrapper.OverrideGraphicsColor(null, null, null, null, new List<int> { 1 }, new ColorProxy(255, 128, 0));
        var points = new List<IList<XYZProxy>> { new List<XYZProxy> { new XYZProxy(1, 2, 3) } };
        wrapper.SelectBySketchCurves(null, null, null, points);

        Assert.True(done);
        object[] colorArgs = server.Calls[0].Args;
        Assert.Null(colorArgs[0]);
        Assert.Equal(new[] { 1 }, (IList<int>)colorArgs[4]);
        var color = (Color)colorArgs[5];
        Assert.Equal((255, 128, 0), (color.Red, color.Green, color.Blue));
        XYZ point = ((IList<IList<XYZ>>)server.Calls[1].Args[3])[0][0];
        Assert.Equal((1.0, 2.0, 3.0), (point.X, point.Y, point.Z));
    }

    [Fact]
    public void AServerOfAnotherKind_FailsOnFirstCall()
    {
        // A null server is accepted when the wrapper is built; the failure appears only on the
        // first forwarded call.
        var wrapper = new IExternalDataTypeServerManagedWrapper(null);
        Assert.Throws<NullReferenceException>(() => wrapper.GetTopicId());
    }
}
