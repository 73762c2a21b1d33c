/*
 * Tests a SteelModelCallback constructed directly. Adding fabrication data to elements of the
 * framing model creates straight steel members in the attached steel model, carrying profile,
 * role, placement and section rotation. Deleting an element through the callback erases its
 * member. SteelOf reads a member back through the unique id stored in the element's steel
 * properties. The constructor asserts that the add-in started, and Dispose closes the attached
 * model and shuts the add-in down.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB;
using Xunit;

[Collection("steel model")]
public class SteelModelLinkTests : IDisposable
{
    private readonly ControlledApplication m_app = new ControlledApplication(new Application());
    private readonly SteelConnectionsDBApplication m_dbApp = new SteelConnectionsDBApplication();
    private readonly Document m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
    private readonly SteelModelCallback m_callback = new SteelModelCallback();

    public SteelModelLinkTests() => Assert.Equal(ExternalDBApplicationResult.Succeeded, m_dbApp.OnStartup(m_app));

    public void Dispose()
    {
        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.CloseAttachedModel(m_doc);
        m_dbApp.OnShutdown(m_app);
    }

    /// <summary>
    /// Gives null when the object found for the stored unique id is not a StraightBeam, because of
    /// the as cast.
    /// </summary>
    private StraightBeam SteelOf(long id) =>
        Autodesk.SteelConnectionsDB.SteelModelManager.Instance.GetASObject(m_doc, SteelElementProperties.GetSteelElementProperties(m_doc.GetElement(new ElementId(id))).UniqueID) as StraightBeam;

    [Fact]
    public void FramingGetsSteelMembersAlongItsLocationInMillimetres()
    {
        // The returned list holds the ids that failed; empty means element 20 converted. Its 20 ft
        // length is expected as 20 * 304.8 = 6096 mm at the end point.
        var failed = m_callback.AddFabricationData(m_doc, new[] { new ElementId(20L) }, true);

        Assert.Empty(failed);
        StraightBeam beam = SteelOf(20);
        Assert.Equal(("W Shapes", "W10X12", "Beam"), (beam.ProfSectionType, beam.ProfSectionName, beam.Role));
        // The end x is checked to 6 decimal places of millimetres.
        Assert.Equal(20 * 304.8, beam.GetPointAtEnd().x, 6);
    }

    [Fact]
    public void PointPlacedColumnRunsFromItsBaseLevelToItsTopLevel()
    {
        m_callback.AddFabricationData(m_doc, new[] { new ElementId(22L) }, true);

        StraightBeam column = SteelOf(22);
        Assert.Equal(("HSS6X6", "Column"), (column.ProfSectionName, column.Role));
        // Level 1 (0 ft) + 0.5 ft to level 2 (12 ft) - 1 ft.
        Assert.Equal((0.5 * 304.8, 11 * 304.8), (column.GetPointAtStart().z, column.GetPointAtEnd().z));
    }

    [Fact]
    public void BeamSectionIsTurnedByItsCrossSectionRotation()
    {
        m_callback.AddFabricationData(m_doc, new[] { new ElementId(21L) }, true);

        // Beam 21 runs along +x, turned a quarter: its section's up direction is -y instead of +z.
        SteelOf(21).GetCoordSystem().GetCoordSystem(out _, out _, out _, out Vector3d up);
        // Passing up.ToString() as the message shows the actual direction when the check fails.
        Assert.True(up.IsEqualTo(new Vector3d(0, -1, 0)), up.ToString());
    }

    [Fact]
    public void DeletingAnElementErasesItsSteelMember()
    {
        // Both beams are converted, so the test can check that deleting one leaves the other.
        m_callback.AddFabricationData(m_doc, new[] { new ElementId(20L), new ElementId(21L) }, true);
        Guid uid = SteelOf(20).GetUniqueId();

        // Takes the deleted element ids together with their steel unique ids. The uid is read
        // before the call, since element 20's link is gone after it.
        m_callback.ElementsDeleted(m_doc, new[] { new ElementId(20L) }, new[] { uid });

        Assert.Null(Autodesk.SteelConnectionsDB.SteelModelManager.Instance.GetASObject(m_doc, uid));
        Assert.NotNull(SteelOf(21));
    }
}
