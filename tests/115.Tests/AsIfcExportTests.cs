/*
 * Exports the steel model attached to a document into IFC and checks the handles that are written.
 * Each test opens the framing document, clears the exporter caches and registers two storeys:
 * ground at 0 ft and upper at 10 ft. A test then attaches a steel model from a data file and calls
 * ExportASElements. It inspects the file's instances, the product wrapper's product-to-level map
 * and the element-to-handle cache. Dispose closes the attached model and resets the instance model
 * and the conversion cache, so the next test starts without them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnections.ASIFC.Converters;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Export.Utility;
using RvtAS_IFC;
using Xunit;
using DocumentManager = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager;
using SteelModelManager = Autodesk.SteelConnectionsDB.SteelModelManager;

// The steel drawing, the IFC instance model and the exporter caches are static: the tests run one after the other.
[Collection("steel model")]
public class AsIfcExportTests : IDisposable
{
    /// <summary>
    /// Used to compare steel placements in millimetres with level elevations in feet.
    /// </summary>
    private const double MmPerFoot = 304.8;
    /// <summary>
    /// xUnit constructs the class once per test, so each test gets a freshly opened document.
    /// </summary>
    private readonly Document m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
    private readonly IFCFile m_file = new IFCFile();
    private readonly ExporterIFC m_exporter;
    private readonly IFCLevelInfo m_ground;
    private readonly IFCLevelInfo m_upper;

    public AsIfcExportTests()
    {
        // The caches are cleared before the levels are added, because the export reads the level
        // cache.
        ExporterCacheManager.Clear();
        m_exporter = new ExporterIFC(m_file);
        m_ground = AddLevel(1, 0, 10);
        // The upper level has 0 ft to the next level, as the topmost one.
        m_upper = AddLevel(2, 10, 0);
    }

    public void Dispose()
    {
        SteelModelManager.Instance.CloseAttachedModel(m_doc);
        EarlyBindingInstanceModel.Reset();
        ASExporter.conversionCache = new Dictionary<uint, IFCAnyHandle>();
    }

    /// <summary>An exported level (elevation and height to the next level in feet, the document's unit).</summary>
    private IFCLevelInfo AddLevel(long id, double elevation, double toNext)
    {
        // The storey and its placement are both created in this test's IFC file. Products assigned
        // to the level are placed relative to that placement.
        var level = IFCLevelInfo.Create(m_file.CreateInstance("IfcBuildingStorey"), m_file.CreateInstance("IfcLocalPlacement"), elevation, toNext);
        ExporterCacheManager.LevelInfoCache.AddLevelInfo(new ElementId(id), level);
        return level;
    }

    /// <summary>Attaches a steel model to the document and writes the model file's objects into it.</summary>
    private Dictionary<string, FilerObject> AttachSteelModel(string modelFile)
    {
        // If attaching fails, the test fails here. The current steel document is then set to the
        // attachment's before the loader writes the model file's objects.
        Assert.True(SteelModelManager.Instance.CreateAttachedModel(m_doc));
        DocumentManager.SetCurrentDocument(SteelModelManager.Instance.GetAttachments(m_doc).ASDoc);
        // Returns the loaded objects keyed by the model file's ids, such as "linked-1". The tests
        // use them to link host elements to steel objects.
        return SteelHost.ModelLoader.Load(Path.Combine(AppContext.BaseDirectory, "data", modelFile), TextWriter.Null);
    }

    /// <summary>
    /// Follows attribute names in order. For example, ObjectPlacement, then RelativePlacement, then
    /// Location reaches a product's placement point.
    /// </summary>
    private static IFCAnyHandle Handle(IFCAnyHandle handle, params string[] path) =>
        path.Aggregate(handle, (h, name) => (IFCAnyHandle)h.GetAttribute(name));

    /// <summary>The height of the product's placement (relative to what it is placed in).</summary>
    private static double PlacementZ(IFCAnyHandle product) =>
        (double)((List<object>)Handle(product, "ObjectPlacement", "RelativePlacement", "Location").GetAttribute("Coordinates"))[2];

    [Fact]
    public void SteelBeamsOfTheAttachedModelAreExportedOnTheLevelTheirElevationFallsIn()
    {
        AttachSteelModel("levels.json");

        ASExporter.ExportASElements(m_exporter, m_doc);

        IList<IFCAnyHandle> beams = m_file.GetInstances("IfcBeam");
        Assert.Equal(2, beams.Count);
        // Lets each exported beam be matched to the level it was assigned to.
        Dictionary<IFCAnyHandle, IFCLevelInfo> levels = ASExporter.productWrapper.Products.ToDictionary(p => p.Key, p => p.Value);
        // The beam at 4000 mm (12.6 ft) is above the upper level (10 ft, the topmost); its placement is relative to that level.
        IFCAnyHandle rafter = beams.Single(b => levels[b] == m_upper);
        Assert.Same(m_upper.LocalPlacement, Handle(rafter, "ObjectPlacement", "PlacementRelTo"));
        // The expected value is 4000 − 10 × 304.8 = 952 mm above the upper level's placement.
        Assert.Equal(4000 - 10 * MmPerFoot, PlacementZ(rafter), 6);
        // The beam at -1000 mm is below the lowest level, so it goes to the lowest one.
        IFCAnyHandle sill = beams.Single(b => levels[b] == m_ground);
        // The ground level sits at 0 ft, so the relative z stays −1000.
        Assert.Equal(-1000, PlacementZ(sill), 6);
        // The steel model's property sets come along with their relationships.
        Assert.Equal(2, m_file.GetInstances("IfcRelDefinesByProperties").Count);
    }

    [Fact]
    public void LinkedSteelBeamsTakeTheirHostBeamsGuidAndShareTheHostTypesBeamType()
    {
        Dictionary<string, FilerObject> steel = AttachSteelModel("linked.json");
        // Hosts 20 and 21 each get an empty solid and are then linked to linked-1 and linked-2 by
        // the steel object's unique id.
        foreach (var (id, steelId) in new[] { (20L, "linked-1"), (21L, "linked-2") })
        {
            Element host = m_doc.GetElement(new ElementId(id));
            host.AddGeometry(new Solid(new Face[0], new Edge[0]));
            SteelElementProperties.AddToElement(host, steel[steelId].GetUniqueId(), false);
        }

        ASExporter.ExportASElements(m_exporter, m_doc);

        // Keyed by element id, so each linked beam is found through its host.
        var handles = ExporterCacheManager.ElementToHandleCache.ElementIdToHandleAndInfo;
        foreach (long id in new[] { 20L, 21L })
        {
            IFCAnyHandle beam = handles[new ElementId(id)].Item1;
            Assert.Equal("IfcBeam", beam.TypeName);
            // The beam's GlobalId must equal the GUID made from the host element.
            Assert.Equal(GUIDUtil.CreateGUID(m_doc.GetElement(new ElementId(id))), beam.GetAttribute("GlobalId"));
        }
        // Both linked beams share a single beam type.
        Assert.Single(m_file.GetInstances("IfcBeamType"));
        // Linked beams are placed by their host beams, not sorted onto levels by elevation.
        Assert.Empty(ASExporter.productWrapper.Products);
    }

    [Fact]
    public void ALinkedSteelColumnsTypeGetsAGuidOfItsOwn()
    {
        Dictionary<string, FilerObject> steel = AttachSteelModel("column.json");
        Element host = m_doc.GetElement(new ElementId(20));
        host.AddGeometry(new Solid(new Face[0], new Edge[0]));
        SteelElementProperties.AddToElement(host, steel["column-1"].GetUniqueId(), false);

        ASExporter.ExportASElements(m_exporter, m_doc);

        IFCAnyHandle column = m_file.GetInstances("IfcColumn").Single();
        // The column type must not reuse the column's GlobalId.
        Assert.NotEqual(column.GetAttribute("GlobalId"), m_file.GetInstances("IfcColumnType").Single().GetAttribute("GlobalId"));
    }

    [Fact]
    public void WithoutLevelsTheSteelProductsAreAddedOnNoLevelAndKeepTheirPlacement()
    {
        // Clears the two levels the constructor added, so the export finds no levels.
        ExporterCacheManager.Clear();
        AttachSteelModel("levels.json");

        ASExporter.ExportASElements(m_exporter, m_doc);

        Assert.Equal(2, ASExporter.productWrapper.Products.Count);
        // A null level marks a product that was added on no level.
        Assert.All(ASExporter.productWrapper.Products, p => Assert.Null(p.Value));
        // With no level, the beam at 4000 mm keeps that z unchanged.
        Assert.Contains(ASExporter.productWrapper.Products, p => PlacementZ(p.Key) == 4000);
    }

    [Fact]
    public void AClosedSteelModelIsNotExportedButStaysKnownAsUnlinked()
    {
        AttachSteelModel("levels.json");
        // After closing, the attachment moves to the unlinked list, as the last assertions show,
        // so the export finds no attached model.
        SteelModelManager.Instance.CloseAttachedModel(m_doc);

        ASExporter.ExportASElements(m_exporter, m_doc);

        Assert.Empty(m_file.GetInstances("IfcBeam"));
        Assert.Null(SteelModelManager.Instance.GetAttachments(m_doc));
        Assert.NotNull(SteelModelManager.Instance.GetUnlinkedAttachments(m_doc));
    }

    [Fact]
    public void ElevationBoundsAreWidenedByTheToleranceAndZeroIsStrict()
    {
        // Half a tolerance past the upper bound still counts as inside; a whole tolerance past it
        // does not.
        Assert.True(ConverterUtils.Between(10 + ASExporter.dblTol / 2, 0, 10));
        Assert.False(ConverterUtils.Between(10 + ASExporter.dblTol, 0, 10));
        // In the same way, a magnitude of a whole tolerance is not zero.
        Assert.True(ConverterUtils.IsZero(ASExporter.dblTol / 2));
        Assert.False(ConverterUtils.IsZero(ASExporter.dblTol));
    }

    [Fact]
    public void AnEntityReachedTwiceIsWrittenOnceAndAnEmptyPropertySetGetsNoPropertyList()
    {
        // Points the converter at this test's file so the handles are created there.
        ASExporter.EDMFile = m_file;
        var beam = new IfcBeam { GlobalId = new IfcGloballyUniqueId("0beam000000000000000001"), Name = "B1" };
        var empty = new IfcPropertySet { GlobalId = new IfcGloballyUniqueId("0pset000000000000000001"), Name = "Empty", HasProperties = new List<IfcProperty>() };
        var first = new IfcRelDefinesByProperties { RelatedObjects = new List<IfcObject> { beam }, RelatingPropertyDefinition = empty };
        var second = new IfcRelDefinesByProperties { RelatedObjects = new List<IfcObject> { beam }, RelatingPropertyDefinition = empty };
        // Both relationships refer to the same beam object and the same empty property set object.
        EarlyBindingInstanceModel.Add(first);
        EarlyBindingInstanceModel.Add(second);

        // Each relationship gets its own handle, but the beam reached from both is written only
        // once.
        IFCAnyHandle one = first.ToIFCAnyHandle(), two = second.ToIFCAnyHandle();

        Assert.NotSame(one, two);
        Assert.Same(((List<object>)one.GetAttribute("RelatedObjects")).Single(), ((List<object>)two.GetAttribute("RelatedObjects")).Single());
        Assert.Single(m_file.GetInstances("IfcBeam"));
        IFCAnyHandle propertySet = m_file.GetInstances("IfcPropertySet").Single();
        Assert.Equal("Empty", propertySet.GetAttribute("Name"));
        // An empty property list is left unset rather than written as an empty list.
        Assert.Null(propertySet.GetAttribute("HasProperties"));
    }
}
