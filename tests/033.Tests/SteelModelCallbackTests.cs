/*
 * Tests the steel-model callback that reports two things for a framing element linked to a steel
 * beam: the beam's frame with the void intervals its cuts remove along it, and the planes of its
 * end modifiers. The file also tests the bulk helper that adds fabrication data. Each test starts
 * from the constructor's fixture: the add-in is started, the framing model is opened, an attached
 * steel model is created and made current, and a 20 ft W10X12 steel beam is written to it and
 * linked to Revit element 20 by unique id. Dispose closes the attached model and shuts the add-in
 * down. Steel geometry is in millimetres and Revit results in feet, so expected values are divided
 * by MM. The "steel model" collection keeps these tests from running in parallel with the other
 * tests that use the steel model manager singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Contours;
using DocumentManager = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB;
using Xunit;
using RvtSteelModelManager = Autodesk.Revit.DB.Steel.SteelModelManager;

[Collection("steel model")]
public class SteelModelCallbackTests : IDisposable
{
    /// <summary>
    /// Millimetres per foot. It converts between the steel model's millimetres and Revit's feet;
    /// for example, 20 * MM = 6096 mm is the beam's 20 ft end.
    /// </summary>
    private const double MM = 304.8;
    private readonly ControlledApplication m_app = new ControlledApplication(new Application());
    private readonly SteelConnectionsDBApplication m_dbApp = new SteelConnectionsDBApplication();
    private readonly Document m_doc;
    private readonly FamilyInstance m_revitBeam;
    private readonly StraightBeam m_asBeam;

    /// <summary>The framing model's beam 20 (20 ft along x) linked to a steel beam of the document's steel model.</summary>
    public SteelModelCallbackTests()
    {
        // Startup is asserted first, so a failed add-in start stops the fixture before any
        // steel-model call.
        Assert.Equal(ExternalDBApplicationResult.Succeeded, m_dbApp.OnStartup(m_app));
        m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
        m_revitBeam = (FamilyInstance)m_doc.GetElement(new ElementId(20L));
        // The order matters: the attached model must exist before its attachments are read. Its
        // steel document must then be made current before the StraightBeam is built and written
        // with WriteToDb.
        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.CreateAttachedModel(m_doc);
        SteelAttDocument att = Autodesk.SteelConnectionsDB.SteelModelManager.Instance.GetAttachments(m_doc);
        DocumentManager.SetCurrentDocument(att.ASDoc);
        m_asBeam = new StraightBeam("W Shapes#W10X12", new Point3d(0, 0, 0), new Point3d(20 * MM, 0, 0), Vector3d.kZAxis);
        m_asBeam.WriteToDb();
        // Links Revit beam 20 to the steel beam through its unique id, which is how the callback
        // finds the steel beam behind the element id it is given.
        SteelElementProperties.AddToElement(m_revitBeam, m_asBeam.GetUniqueId(), true);
    }

    public void Dispose()
    {
        // The attached model is closed after every test, so the next constructor creates a new
        // one.
        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.CloseAttachedModel(m_doc);
        m_dbApp.OnShutdown(m_app);
    }

    /// <summary>
    /// Goes through Revit's steel model manager to get the callback, unlike the link tests, which
    /// construct a SteelModelCallback themselves.
    /// </summary>
    private static ISteelModelCallback Callback() => RvtSteelModelManager.GetInstance().GetSteelModelCallback();

    /// <summary>
    /// Builds a feature of 20 mm holes placed by the arranger, in a coordinate system at origin
    /// whose z axis is x cross y. For example, x = kXAxis and y = kZAxis give z = -Y, so the holes'
    /// plane is the beam web's x-z plane.
    /// </summary>
    private static ConnectionHoleFeature Holes(Point3d origin, Vector3d x, Vector3d y, Arranger arranger)
    {
        var holes = new ConnectionHoleFeature(new Hole(20)) { Arranger = arranger };
        holes.CS = new Matrix3d().SetCoordSystem(origin, x, y, x.CrossProduct(y));
        return holes;
    }

    [Fact]
    public void ContourNotchAndWebHolesGiveVoidIntervalsAlongTheBeamInFeet()
    {
        // a round notch of radius 50 around x = 300 mm, and three 20 mm holes 100 mm apart in the web around x = 1000 mm
        m_asBeam.AddFeature(new BeamMultiContourNotch(m_asBeam, Beam.eEnd.kStart, new Point3d(300, 0, 100), Vector3d.kYAxis, Vector3d.kXAxis, 50));
        // With spacing 100 and a 3 by 1 grid, the holes are centred at 900, 1000 and 1100. Each 20
        // mm hole spans its centre ± 10, so the intervals start at 890, 990 and 1090, and the
        // middle one ends at 1010.
        m_asBeam.AddFeature(Holes(new Point3d(1000, 0, 0), Vector3d.kXAxis, Vector3d.kZAxis, new RectangularArranger(new Matrix2d(), 100, 0, 3, 1)));

        Callback().GetBeamContourCutVoidIntervals(m_doc, m_revitBeam.Id, out XYZ start, out XYZ dir, out XYZ yAxis, out XYZ zAxis, out IList<SteelBeamVoidInterval> voids);

        Assert.True(dir.IsAlmostEqualTo(XYZ.BasisX) && zAxis.IsAlmostEqualTo(XYZ.BasisZ) && start.IsAlmostEqualTo(XYZ.Zero));
        // Four intervals: one for the notch and one per hole, listed notch first, in the order the
        // features were added.
        Assert.Equal(4, voids.Count);
        Assert.Equal(250 / MM, voids[0].StartX, 9);
        Assert.Equal(350 / MM, voids[0].EndX, 9);
        Assert.Equal(150 / MM, voids[0].MaxZ, 9);
        // Compared with DoubleComparer's 1e-9 tolerance, because each expected value is a division
        // by 304.8.
        Assert.Equal(new[] { 890 / MM, 990 / MM, 1090 / MM }, new[] { voids[1].StartX, voids[2].StartX, voids[3].StartX }, new DoubleComparer());
        Assert.Equal(1010 / MM, voids[2].EndX, 9);
    }

    [Fact]
    public void HolesAcrossTheBeamAxisRemoveNothingAlongItButACircleOfHolesDoes()
    {
        // holes in a plate square to the axis have no extent along it and are skipped
        m_asBeam.AddFeature(Holes(new Point3d(100, 0, 0), Vector3d.kYAxis, Vector3d.kZAxis, new RectangularArranger(new Matrix2d(), 50, 50, 2, 2)));
        // four holes on a 100 mm circle in the web: at 0°, 90°, 180° and 270° from the x axis
        m_asBeam.AddFeature(Holes(new Point3d(2000, 0, 0), Vector3d.kXAxis, Vector3d.kZAxis,
            new Arranger { Type = Arranger.eArrangerType.kArrangerCircle, NumberOfElements = 4, Radius = 100 }));

        Callback().GetBeamContourCutVoidIntervals(m_doc, m_revitBeam.Id, out _, out _, out _, out _, out IList<SteelBeamVoidInterval> voids);

        Assert.Equal(4, voids.Count);
        // Circle of radius 100 around x = 2000 in the x-z plane: the hole at 0° is centred at 2100
        // (start 2090), 90° at 2000 (1990), 180° at 1900 (1890) and 270° at 2000 (1990).
        Assert.Equal(new[] { 2090 / MM, 1990 / MM, 1890 / MM, 1990 / MM }, new[] { voids[0].StartX, voids[1].StartX, voids[2].StartX, voids[3].StartX }, new DoubleComparer());
        // The 90° hole is centred 100 mm up the z axis, so its lowest point is 100 - 10 = 90 mm.
        Assert.Equal(90 / MM, voids[1].MinZ, 9);
    }

    [Fact]
    public void ElementWithoutFabricationLinkHasNoVoidsAndDefaultFrame()
    {
        // Only element 20 was linked by the fixture, so element 21 gets an empty void list and a
        // frame at the origin along x.
        Callback().GetBeamContourCutVoidIntervals(m_doc, new ElementId(21L), out XYZ start, out XYZ dir, out _, out _, out IList<SteelBeamVoidInterval> voids);
        Assert.Empty(voids);
        Assert.True(dir.IsAlmostEqualTo(XYZ.BasisX) && start.IsAlmostEqualTo(XYZ.Zero));
    }

    [Fact]
    public void NativeShorteningGivesItsCutPlaneAndANeededEndExtensionAFakeOne()
    {
        // Gives the Revit beam a 20 ft axis along x, which the modifier planes are expressed
        // against in feet.
        m_revitBeam.SweptProfile = new SweptProfile(Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0)));
        // A 50 mm start shortening, expected as a plane at 50 / MM ft from the start.
        m_asBeam.AddFeature(new BeamShortening(Beam.eEnd.kStart, 50));
        // Index 1 asks for an extension of 0.5 at the end. The test expects it as a plane at the
        // 20 ft end with its normal along +x.
        SteelElementProperties.GetSteelElementProperties(m_revitBeam).SetNeededExtension(1, 0.5);

        Callback().GetBeamModifiersGeometry(m_doc, m_revitBeam.Id, out IList<Autodesk.Revit.DB.Plane> planes);

        // the native start shortening's plane 50 mm in, then the end's fake-extension plane at the end facing out
        Assert.Equal(2, planes.Count);
        Assert.True(planes[0].Origin.IsAlmostEqualTo(new XYZ(50 / MM, 0, 0)));
        Assert.True(planes[1].Origin.IsAlmostEqualTo(new XYZ(20, 0, 0)));
        Assert.True(planes[1].Normal.IsAlmostEqualTo(XYZ.BasisX));
    }

    [Fact]
    public void SlantedColumnTakesTheFakeExtensionAtTheOtherEnd()
    {
        m_revitBeam.SweptProfile = new SweptProfile(Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0)));
        // As a slanted column, the same kind of extension request, now at index 0, is expected at
        // the beam's 20 ft end instead of its start.
        m_revitBeam.IsSlantedColumn = true;
        SteelElementProperties.GetSteelElementProperties(m_revitBeam).SetNeededExtension(0, 0.5);

        Callback().GetBeamModifiersGeometry(m_doc, m_revitBeam.Id, out IList<Autodesk.Revit.DB.Plane> planes);

        // the start extension is matched against the steel beam's end: its plane lies at the end, facing along the beam
        Assert.Single(planes);
        Assert.True(planes[0].Origin.IsAlmostEqualTo(new XYZ(20, 0, 0)));
        Assert.True(planes[0].Normal.IsAlmostEqualTo(XYZ.BasisX));
    }

    [Fact]
    public void AnElementThatGetsNoFabricationDataDoesNotRejectTheElementsAfterIt()
    {
        // beam 21 made non-structural can't be converted; beam 20 after it already has its steel beam
        var other = (FamilyInstance)m_doc.GetElement(new ElementId(21L));
        // A non-structural beam 21 is expected to fail conversion. It is listed before beam 20 so
        // the test shows a failure does not stop the elements that follow.
        other.StructuralType = Autodesk.Revit.DB.Structure.StructuralType.NonStructural;

        // The returned list holds the elements that got no fabrication data. Only beam 21 is
        // expected, not beam 20.
        IList<ElementId> rejected = FabricationDataHelper.AddFabricationData(m_doc, new List<Element> { other, m_revitBeam });

        Assert.Equal(new[] { other.Id }, rejected);
    }

    /// <summary>
    /// Equality within 1e-9 for comparing arrays of computed feet. GetHashCode returns 0 for every
    /// value, so all values land in one bucket and Equals alone decides; tolerant equality cannot
    /// give distinct hashes consistently.
    /// </summary>
    private class DoubleComparer : IEqualityComparer<double>
    {
        public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9;
        public int GetHashCode(double d) => 0;
    }
}
