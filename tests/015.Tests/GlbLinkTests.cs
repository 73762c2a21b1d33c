using System.IO;
using System.Linq;
using Autodesk.CoordinationModelDB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.ExternalData;
using Xunit;

public class GlbLinkTests
{
    private readonly Document m_doc;

    public GlbLinkTests()
    {
        var application = new Application();
        new CoordinationModelDBApplication().OnStartup(new ControlledApplication(application));
        m_doc = new Document(application);
    }

    [Fact]
    public void LinkedGlbYieldsItsMeshes()
    {
        // shapes.glb is resolved against the test's working directory.
        ElementId instanceId = ExternalDataTypeManager.LinkLocalFile(m_doc, Path.GetFullPath("shapes.glb"));
        ExternalDataType data = ExternalDataTypeManager.GetExternalDataType(m_doc, m_doc.GetElement(instanceId).GetTypeId());
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();

        Assert.Equal(GLBExternalDataTypeServer.Id, data.ServerId);
        // The instance element id is not needed for status, so InvalidElementId is passed.
        Assert.Equal(ExternalDataTypeStatus.Loaded, server.GetStatus(m_doc, ElementId.InvalidElementId, data));
        DrawContext.TakeFlushedBuffers();
        server.Draw(m_doc, new View3D(), DisplayStyle.Shading, data, instanceId);
        var meshes = DrawContext.TakeFlushedBuffers();
        // Buffers are sorted by primitive count because the test does not fix the order in which
        // meshes are flushed. Two meshes are expected, with 2 and 4 primitives.
        Assert.Equal(new[] { 2, 4 }, meshes.Select(m => m.PrimitiveCount).OrderBy(n => n));
        Assert.All(meshes, m => Assert.Equal(VertexFormatBits.PositionNormalColored, m.Format));
    }

    [Fact]
    public void LinkHiddenInTheViewIsNotDrawnEvenWithAColorOverride()
    {
        ElementId instanceId = ExternalDataTypeManager.LinkLocalFile(m_doc, Path.GetFullPath("shapes.glb"));
        ExternalDataType data = ExternalDataTypeManager.GetExternalDataType(m_doc, m_doc.GetElement(instanceId).GetTypeId());
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();
        var view = new View3D();
        // The override is set on the link's type id. It hides the link and also sets a red color.
        view.GetDirectContext3DHandleOverrides().SetDirectContext3DHandleSettings(m_doc, m_doc.GetElement(instanceId).GetTypeId(),
            new DirectContext3DHandleSettings { Visibility = false, Color = new Color(255, 0, 0) });

        DrawContext.TakeFlushedBuffers();
        server.Draw(m_doc, view, DisplayStyle.Shading, data, instanceId);
        // A hidden link draws no buffers, so the color override has no effect on visibility.
        Assert.Empty(DrawContext.TakeFlushedBuffers());
    }

    [Fact]
    public void RoadWithARepeatedPointKeepsItsStraightOutline()
    {
        // A straight road along Y whose centerline repeats its middle point, 2 ft wide.
        var type = typeof(GLBExternalDataTypeServer).Assembly.GetType("Autodesk.CoordinationModelDB.RoadWidthPolygonBuilder");
        // The builder type is not public, so the test creates it and calls its methods through
        // reflection with nonPublic set.
        object builder = System.Activator.CreateInstance(type, nonPublic: true);
        var centerline = new System.Collections.Generic.List<XYZ> { new XYZ(0, 0, 0), new XYZ(0, 10, 0), new XYZ(0, 10, 0), new XYZ(0, 20, 0) };
        // Per the X assertion below, the 1.0 argument is the offset to each side of the
        // centerline. The trailing false is passed as is.
        type.GetMethod("AddPolyline").Invoke(builder, new object[] { centerline, 1.0, false });
        object result = type.GetMethod("Build").Invoke(builder, null);
        // PerRoadRegion is a field holding a list of regions. Each region is a list of outlines,
        // and each outline is a list of points.
        var regions = (System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<XYZ>>>)result.GetType().GetField("PerRoadRegion").GetValue(result);

        // The duplicated point at Y 10 must not split the road into two regions or add a second
        // outline.
        var outline = Assert.Single(Assert.Single(regions));
        Assert.All(outline, p =>
        {
            // Precision 9 compares |X| to 1.0 to nine decimal places, so every point lies on one
            // of the two side lines.
            Assert.Equal(1.0, System.Math.Abs(p.X), 9);
            // No point may appear at any Y other than the centerline's own stations. A zero-length
            // segment at Y 10 would otherwise risk a stray offset point.
            Assert.Contains(p.Y, new[] { 0.0, 10.0, 20.0 });
        });
    }

    [Fact]
    public void FileThatIsNotGltfIsInvalidAndDrawsNothing()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".glb");
        // The file exists with a .glb name but holds plain text.
        File.WriteAllText(path, "not a model");
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();
        // The data type is made straight from the server with identity placement, and no element
        // is linked.
        ExternalDataType data = server.GetNewExternalDataType(m_doc, path, new CoordinationModelLinkOptions(), Transform.Identity);

        Assert.Equal(ExternalDataTypeStatus.Invalid, server.GetStatus(m_doc, ElementId.InvalidElementId, data));
        DrawContext.TakeFlushedBuffers();
        server.Draw(m_doc, new View3D(), DisplayStyle.Shading, data, ElementId.InvalidElementId);
        Assert.Empty(DrawContext.TakeFlushedBuffers());
    }

    [Fact]
    public void MissingFileIsUnloaded()
    {
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();
        // The type is built by hand with a fresh GUID and no parameters. Only its DataSource, a
        // random path that does not exist, matters here.
        var data = new ExternalDataType(System.Guid.NewGuid(), GLBExternalDataTypeServer.Id, new System.Collections.Generic.Dictionary<string, string>())
        {
            DataSource = Path.Combine(Path.GetTempPath(), "absent-" + Path.GetRandomFileName() + ".glb")
        };
        // A missing file gives Unloaded, while an existing but unreadable file gives Invalid.
        Assert.Equal(ExternalDataTypeStatus.Unloaded, server.GetStatus(m_doc, ElementId.InvalidElementId, data));
    }
}
