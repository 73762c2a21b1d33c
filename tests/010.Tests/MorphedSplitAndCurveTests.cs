/*
 * Tests splitting of morphed rebar sets, and the curve helpers, on an in-memory document. The
 * constructor starts the add-in and adds two bar types: a thin bar with diameter 0.1 and bend
 * diameter 0.4, and a target bar with diameter 0.2. AddMorphedSet lays a set beside an L-shaped
 * target and can constrain its handles to it; SetHandleDistance finds a handle of a split set by
 * its custom tag and reads its current distance. The theories check filleting options on placed
 * and in-family curves, and which arc chains count as a lapped circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;
using Xunit;

public class MorphedSplitAndCurveTests
{
    private readonly Document m_doc = new Document();
    private readonly ElementId m_barType, m_targetType;

    public MorphedSplitAndCurveTests()
    {
        // The add-in is started first so its registrations are in place for the split and curve
        // calls.
        new ReinforcementUtilitiesApp().OnStartup(new ControlledApplication(new Application()));
        m_barType = m_doc.AddElement(new RebarBarType { BarModelDiameter = 0.1, StandardBendDiameter = 0.4 });
        m_targetType = m_doc.AddElement(new RebarBarType { BarModelDiameter = 0.2 });
    }

    /// <summary>Four morphed bars across an L-shaped target bar, at x = 1, 3, 5, 7; its set handles constrained as given.</summary>
    private Rebar AddMorphedSet(bool constrained)
    {
        // The target runs 10 along x and then 10 up y, so its edge is 20 long with a corner at
        // (10, 0, 0).
        var target = new Rebar(m_targetType, new List<Curve> { Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 10, 0)) },
                               XYZ.BasisY, RebarLayoutRule.Single, new double[0]);
        m_doc.AddElement(target);
        // The set is laid out along x with a fixed number of bars and three spacings of 2, which
        // gives four bar positions.
        var rebar = new Rebar(m_barType, new List<Curve> { Line.CreateBound(new XYZ(1, 1, 0), new XYZ(1, 5, 0)) }, XYZ.BasisX,
                              RebarLayoutRule.FixedNumber, new double[] { 2, 2, 2 }, "Morphed");
        RebarConstraintsManager manager = rebar.GetRebarConstraintsManager();
        // Custom tags 1, 2 and 3 mark the definition, start and end handles; SetHandleDistance
        // finds them by these tags after the split.
        RebarConstrainedHandle definition = manager.AddHandle(RebarHandleType.Custom, 1);
        RebarConstrainedHandle start = manager.AddHandle(RebarHandleType.Custom, 2);
        RebarConstrainedHandle end = manager.AddHandle(RebarHandleType.Custom, 3);
        if (constrained)
        {
            // The definition handle is tied to edge 0 of the target at distance 1.
            manager.SetPreferredConstraint(RebarConstraint.CreateConstraintToRebarEdge(definition,
                new List<ConstraintToRebarEdgeProperties> { new ConstraintToRebarEdgeProperties(target, 0) { DistanceToTargetRebar = 1 } }));
            foreach (RebarConstrainedHandle handle in new[] { start, end })
            {
                var toTarget = new RebarConstraint(handle, RebarConstraintType.ToOtherRebar, target);
                // The start and end handles sit 0.5 from the target, and a split is expected to
                // keep 0.5 on the ends it does not move.
                toTarget.SetDistanceToCustomTarget(0.5);
                manager.SetPreferredConstraint(toTarget);
            }
        }

        // The set is added only after its constraints are set, so the document holds it already
        // constrained.
        m_doc.AddElement(rebar);
        return rebar;
    }

    private static double SetHandleDistance(Element rebar, int tag)
    {
        RebarConstraintsManager manager = ((Rebar)rebar).GetRebarConstraintsManager();
        // Single throws unless exactly one handle carries the tag.
        return manager.GetCurrentConstraintOnHandle(manager.GetAllHandles().Single(h => h.GetCustomHandleTag() == tag)).GetDistanceToCustomTarget();
    }

    [Fact]
    public void Host_splits_a_morphed_set_where_the_sets_meet_measured_along_the_target_edge()
    {
        Rebar rebar = AddMorphedSet(true);

        IList<ElementId> ids;
        using (var t = new Transaction(m_doc, "Split"))
        {
            t.Start();
            // Bar index 1 is the split point: bars 0 and 1 stay in the first set, and bars 2 and 3
            // go to the second.
            ids = ReinforcementUtils.SplitRebar(m_doc, rebar.Id, 1, false);
            t.Commit();
        }

        Assert.Equal(2, ids.Count);
        // The first set keeps the original start and ends at bar 1 (x = 3): 10 - 3 less both bar radii, the edge turning at a corner.
        Assert.Equal(0.5, SetHandleDistance(m_doc.GetElement(ids[0]), 2), 9);
        Assert.Equal(6.85, SetHandleDistance(m_doc.GetElement(ids[0]), 3), 9);
        // The second set starts at bar 2 (x = 5) less its bar radius, and keeps the original end.
        Assert.Equal(4.95, SetHandleDistance(m_doc.GetElement(ids[1]), 2), 9);
        Assert.Equal(0.5, SetHandleDistance(m_doc.GetElement(ids[1]), 3), 9);
        // The original set is gone from the document after the split.
        Assert.Null(m_doc.GetElement(rebar.Id));
    }

    [Fact]
    public void A_morphed_set_without_a_target_bar_is_not_split_and_its_copies_are_rolled_back()
    {
        Rebar rebar = AddMorphedSet(false);
        int before = new FilteredElementCollector(m_doc).OfClass(typeof(Rebar)).Count();

        using var t = new Transaction(m_doc, "Split");
        t.Start();
        // Without constraints to a target, the split returns null.
        Assert.Null(ReinforcementUtils.SplitRebar(m_doc, rebar.Id, 1, false));
        t.Commit();

        // Any copies made during the attempt are gone, so the number of rebar matches the count
        // taken before.
        Assert.Equal(before, new FilteredElementCollector(m_doc).OfClass(typeof(Rebar)).Count());
        // The test expects a host debug warning that starts with "Invalid arguments".
        Assert.Contains(Application.DebugWarnings, w => w.StartsWith("Invalid arguments"));
    }

    [Theory]
    [InlineData(RVTReinforcementFilletingOptions.IncludeFillets, 3)]
    [InlineData(RVTReinforcementFilletingOptions.IncludeDrawnArcs, 2)]
    [InlineData(RVTReinforcementFilletingOptions.UntrimmedSegments, 2)]
    public void Filleting_options_choose_whether_corners_get_bend_arcs(RVTReinforcementFilletingOptions option, int curves)
    {
        // Two legs of length 4 meet at (4, 0, 0); the set is laid out along z with one spacing of
        // 1, so bar index 1 is at z = 1.
        var rebar = new Rebar(m_barType, new List<Curve> { Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)), Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 4, 0)) },
                              XYZ.BasisZ, RebarLayoutRule.FixedNumber, new double[] { 1 });
        m_doc.AddElement(rebar);

        // Placed curves for index 1 carry the layout offset and start at z = 1, while the
        // in-family curves stay at z = 0.
        IList<Curve> placed = ReinfUtilitiesWrapper.GetTransformedCenterlineCurvesAtIndex(rebar, false, false, option, MultiplanarOption.IncludeAllMultiplanarCurves, 1);
        IList<Curve> inFamily = ReinfUtilitiesWrapper.GetReinforcementCurvesAsInFamily(rebar, false, option, MultiplanarOption.IncludeAllMultiplanarCurves, 1);

        Assert.Equal(curves, placed.Count);
        Assert.Equal(1.0, placed[0].GetEndPoint(0).Z, 9);
        Assert.Equal(0.0, inFamily[0].GetEndPoint(0).Z, 9);
        // Only IncludeFillets adds an arc at the corner. Its radius, 0.2, is half the bend
        // diameter of 0.4, and it ends 0.2 up the second leg, at (4, 0.2, 1).
        if (curves == 3)
        {
            var arc = Assert.IsType<Arc>(placed[1]);
            Assert.Equal(0.2, arc.Radius, 9);
            Assert.True(arc.GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, 0.2, 1)));
        }
    }

    /// <summary>
    /// An arc centred at the origin in the xy plane, running from the start angle to the end angle
    /// in radians.
    /// </summary>
    private static Curve ArcOf(double radius, double start, double end) => Arc.Create(XYZ.Zero, radius, start, end, XYZ.BasisX, XYZ.BasisY);

    /// <summary>
    /// Two halves of radius 1 close a ring. One arc stops at 1.9π and stays open. A second pair
    /// leaves a gap of 0.1π. The last pair closes a ring but has radii 1 and 2.
    /// </summary>
    public static IEnumerable<object[]> ArcChains => new[]
    {
        new object[] { new[] { ArcOf(1, 0, Math.PI), ArcOf(1, Math.PI, 2 * Math.PI) }, true },
        new object[] { new[] { ArcOf(1, 0, 1.9 * Math.PI) }, false },
        new object[] { new[] { ArcOf(1, 0, Math.PI), ArcOf(1, Math.PI, 1.9 * Math.PI) }, false },
        new object[] { new[] { ArcOf(1, 0, Math.PI), ArcOf(2, Math.PI, 2 * Math.PI) }, false },
    };

    [Theory]
    [MemberData(nameof(ArcChains))]
    public void A_free_form_set_is_a_lapped_circle_when_its_arcs_share_a_circle_and_close_a_ring(Curve[] arcs, bool lapped)
    {
        var rebar = new Rebar(m_barType, arcs, XYZ.BasisZ, RebarLayoutRule.Single, new double[0], "Aligned");
        m_doc.AddElement(rebar);

        Assert.Equal(lapped, ReinfUtilitiesWrapper.isLappedCircle(rebar));
        // None of these chains counts as a spiral.
        Assert.False(ReinfUtilitiesWrapper.isSpiral(rebar));
    }
}
