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
        ElementId instanceId = ExternalDataTypeManager.LinkLocalFile(m_doc, Path.GetFullPath("shapes.glb"));
        ExternalDataType data = ExternalDataTypeManager.GetExternalDataType(m_doc, m_doc.GetElement(instanceId).GetTypeId());
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();

        Assert.Equal(GLBExternalDataTypeServer.Id, data.ServerId);
        Assert.Equal(ExternalDataTypeStatus.Loaded, server.GetStatus(m_doc, ElementId.InvalidElementId, data));
        DrawContext.TakeFlushedBuffers();
        server.Draw(m_doc, new View3D(), DisplayStyle.Shading, data, instanceId);
        var meshes = DrawContext.TakeFlushedBuffers();
        Assert.Equal(new[] { 2, 4 }, meshes.Select(m => m.PrimitiveCount).OrderBy(n => n));
        Assert.All(meshes, m => Assert.Equal(VertexFormatBits.PositionNormalColored, m.Format));
    }

    [Fact]
    public void FileThatIsNotGltfIsInvalidAndDrawsNothing()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".glb");
        File.WriteAllText(path, "not a model");
        var server = GLBExternalDataTypeServer.GetExternalDataTypeServer();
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
        var data = new ExternalDataType(System.Guid.NewGuid(), GLBExternalDataTypeServer.Id, new System.Collections.Generic.Dictionary<string, string>())
        {
            DataSource = Path.Combine(Path.GetTempPath(), "absent-" + Path.GetRandomFileName() + ".glb")
        };
        Assert.Equal(ExternalDataTypeStatus.Unloaded, server.GetStatus(m_doc, ElementId.InvalidElementId, data));
    }
}
