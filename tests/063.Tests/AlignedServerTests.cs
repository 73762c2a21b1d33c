/*
 * Exercises the free-form rebar add-in's aligned distribution server on a 10 × 4 × 1 slab.
 * Start-up runs once per type, through the static field, and each test instance asserts that it
 * succeeded. AddAlignedSet creates a free-form set for the aligned server and ties its custom
 * handles to slab faces in one transaction. Bar and P turn each bar's centerline into text with
 * fixed, culture-independent formatting, so whole layouts can be compared as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;

public class AlignedServerTests
{
    // The host starts the add-in once per session: it adds its servers to the rebar update service.
    private static readonly ExternalDBApplicationResult s_started =
        new FreeFormRebar.FreeFormRebar().OnStartup(new ControlledApplication(new Application()));
    /// <summary>
    /// Passed to CreateFreeForm to choose which registered server computes the set.
    /// </summary>
    private static readonly Guid s_alignedServer = new Guid("78CE2A95-71E7-4FE2-96EE-A38554320EA6");

    private readonly Document m_doc = new Document(new Application());
    private readonly RebarBarType m_barType = new RebarBarType { BarModelDiameter = 0.05, StandardBendDiameter = 0.3 };
    private readonly Element m_slab = new Element();
    private readonly Solid m_box;

    public AlignedServerTests()
    {
        // A static initializer's result can't be asserted where it is made, so every test checks
        // it here.
        Assert.Equal(ExternalDBApplicationResult.Succeeded, s_started);
        m_doc.AddElement(m_barType);
        // A slab 10 long (x), 4 wide (y), 1 thick: faces bottom, top, then the sides at y = 0, x = 10, y = 4, x = 0.
        m_box = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 4, 0)),
            Line.CreateBound(new XYZ(10, 4, 0), new XYZ(0, 4, 0)), Line.CreateBound(new XYZ(0, 4, 0), XYZ.Zero)
        }) }, XYZ.BasisZ, 1);
        m_slab.AddGeometry(m_box);
        m_doc.AddElement(m_slab);
    }

    private Face Top => m_box.Faces[1];
    private Face Front => m_box.Faces[2];

    /// <summary>An aligned set on the slab: its handles held to the faces given by tag (host surface 0, distribution path faces 1 and 2).</summary>
    private Rebar AddAlignedSet(int bars, params (int Tag, Face Face, double Distance)[] constraints)
    {
        using var t = new Transaction(m_doc, "Aligned set");
        t.Start();
        Rebar rebar = Rebar.CreateFreeForm(m_doc, s_alignedServer, m_barType, m_slab);
        rebar.NumberOfBarPositions = bars;
        RebarConstraintsManager manager = rebar.GetRebarConstraintsManager();
        foreach (var (tag, face, distance) in constraints)
        {
            // Single throws unless exactly one custom handle has the tag, so a tag the server does
            // not define fails here.
            RebarConstrainedHandle handle = manager.GetAllHandles().Single(h => h.IsCustomHandle() && h.GetCustomHandleTag() == tag);
            manager.SetPreferredConstraint(RebarConstraint.Create(handle, new List<Reference> { face.Reference }, false, distance));
        }
        // Committing the transaction is what runs the server, so bars and error messages are read
        // after this returns.
        t.Commit();
        return rebar;
    }

    private static string Bar(Rebar rebar, int index) => string.Join("; ",
        rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, index).Select(c => $"{P(c.GetEndPoint(0))}-{P(c.GetEndPoint(1))}"));

    /// <summary>
    /// Invariant formatting to three decimals keeps the comparison strings the same on any locale.
    /// </summary>
    private static string P(XYZ p) => FormattableString.Invariant($"({p.X:0.###}, {p.Y:0.###}, {p.Z:0.###})");

    [Fact]
    public void Start_up_adds_the_four_servers_to_the_rebar_update_service_and_installs_the_interior_direction_interface()
    {
        var service = Autodesk.Revit.DB.ExternalService.ExternalServiceRegistry.GetService(
            Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices.RebarUpdateService);

        // The servers are listed in the order they were registered.
        Assert.Equal(new[] { "Surface Distribution Server", "Aligned Distribution Server", "3dPath Distribution Server", "Morphed Distribution Server" },
                     service.GetRegisteredServerIds().Select(id => service.GetServer(id).GetName()));
        Assert.NotNull(ReinforcementUtilities.RebarInterfaceImpl.s_ffrDBInterface);
    }

    [Fact]
    public void Host_computes_an_aligned_set_across_the_host_face_at_planes_spread_along_the_path()
    {
        // Bars 0.2 inside the top face; the path is the slab's top front edge.
        Rebar rebar = AddAlignedSet(3, (0, Top, 0.2), (1, Top, 0), (2, Front, 0));

        Assert.Null(rebar.GetFreeFormAccessor().ServerErrorMessage);
        // Three bars are spread evenly along the 10-long path at x = 0, 5 and 10, and lie at z =
        // 0.8, which is 0.2 below the top at z = 1.
        Assert.Equal(new[] { "(0, 0, 0.8)-(0, 4, 0.8)", "(5, 0, 0.8)-(5, 4, 0.8)", "(10, 0, 0.8)-(10, 4, 0.8)" },
                     Enumerable.Range(0, rebar.NumberOfBarPositions).Select(i => Bar(rebar, i)));
    }

    [Fact]
    public void Without_a_host_surface_the_server_refuses_the_set()
    {
        // No constraint uses tag 0, so the set has no host surface.
        Rebar rebar = AddAlignedSet(3, (1, Top, 0), (2, Front, 0));

        Assert.Equal("No host faces selected", rebar.GetFreeFormAccessor().ServerErrorMessage);
    }

    [Fact]
    public void Distribution_faces_that_do_not_meet_leave_the_set_without_bars()
    {
        // The top and bottom faces are parallel: no path.
        Rebar rebar = AddAlignedSet(3, (0, Top, 0), (1, Top, 0), (2, m_box.Faces[0], 0));

        // The message text is not fixed here; only that some error is reported and no bars are
        // produced.
        Assert.NotNull(rebar.GetFreeFormAccessor().ServerErrorMessage);
        Assert.Empty(rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0));
    }
}
