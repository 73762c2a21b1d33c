/*
 * Tests ReinforcementUtils.SplitRebar on straight bar sets in an in-memory document. Each set is
 * one bar 4 long along y, laid out along x, so the bar positions fall at the running sums of the
 * spacings starting at 0. Split runs the call inside its own transaction and returns the new sets'
 * ids, first set then second. The tests check bar positions, excluded bars, annotation references,
 * constraints between the two sets, arrangement formulas, dependent sets, and splits that would
 * leave one side without a bar.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;
using Xunit;

public class SplitRebarTests
{
    private readonly Document m_doc = new Document();
    private readonly ElementId m_barType;

    public SplitRebarTests()
    {
        // The host starts the add-in, which registers its rebar interface for the host's split tool.
        new ReinforcementUtilitiesApp().OnStartup(new ControlledApplication(new Application()));
        m_barType = m_doc.AddElement(new RebarBarType { BarModelDiameter = 0.1, StandardBendDiameter = 0.4 });
    }

    private Rebar AddSet(RebarLayoutRule layout, params double[] spacings)
    {
        var rebar = new Rebar(m_barType, new List<Curve> { Line.CreateBound(XYZ.Zero, new XYZ(0, 4, 0)) }, XYZ.BasisX, layout, spacings);
        m_doc.AddElement(rebar);
        return rebar;
    }

    /// <summary>
    /// The x of each bar position's transform origin, in position order.
    /// </summary>
    private static double[] BarX(Rebar rebar) =>
        Enumerable.Range(0, rebar.NumberOfBarPositions).Select(i => rebar.GetShapeDrivenAccessor().GetBarPositionTransform(i).Origin.X).ToArray();

    private IList<ElementId> Split(Rebar rebar, int barIndex, bool constrain) => Split(rebar.Id, barIndex, constrain);

    private IList<ElementId> Split(ElementId rebarId, int barIndex, bool constrain)
    {
        // The transaction is committed even when the split returns nothing.
        using var t = new Transaction(m_doc, "Split");
        t.Start();
        IList<ElementId> ids = ReinforcementUtils.SplitRebar(m_doc, rebarId, barIndex, constrain);
        t.Commit();
        return ids;
    }

    [Fact]
    public void Host_splits_a_set_into_two_sets_that_keep_the_bars_where_they_were()
    {
        // Four spacings of 2 give five bars, at x = 0, 2, 4, 6 and 8.
        Rebar rebar = AddSet(RebarLayoutRule.FixedNumber, 2, 2, 2, 2);
        var options = new MultiReferenceAnnotationOptions();
        options.SetElementsToDimension(new List<ElementId> { rebar.Id });
        ElementId annotation = m_doc.AddElement(new MultiReferenceAnnotation(options));
        using (var t = new Transaction(m_doc, "Exclude"))
        {
            t.Start();
            // Bar 3, at x = 6, is excluded before the split.
            rebar.SetBarIncluded(false, 3);
            t.Commit();
        }

        // Index 1 puts bars 0 and 1 in the first set and bars 2 to 4 in the second.
        IList<ElementId> ids = Split(rebar, 1, false);

        Assert.Equal(2, ids.Count);
        var first = (Rebar)m_doc.GetElement(ids[0]);
        var second = (Rebar)m_doc.GetElement(ids[1]);
        Assert.Null(m_doc.GetElement(rebar.Id));
        Assert.Equal(new double[] { 0, 2 }, BarX(first));
        Assert.Equal(new double[] { 4, 6, 8 }, BarX(second));
        // Original bar 3 becomes index 1 of the second set, and it is still excluded there.
        Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(second.DoesBarExistAtPosition));
        // The annotation now refers to both new sets, in the order returned, in place of the
        // original.
        Assert.Equal(ids, ((MultiReferenceAnnotation)m_doc.GetElement(annotation)).GetMultiReferenceAnnotationOptions().GetElementsToDimension());
    }

    [Theory]
    [InlineData(RebarLayoutRule.FixedNumber, 0, true)]
    [InlineData(RebarLayoutRule.FixedNumber, 2, true)]
    [InlineData(RebarLayoutRule.NumberWithSpacing, 1, false)]
    public void Split_sets_are_constrained_plane_to_extent_and_bound_unless_numbered_with_spacing(RebarLayoutRule layout, int barIndex, bool bound)
    {
        Rebar rebar = AddSet(layout, 2, 2, 2, 2);

        IList<ElementId> ids = Split(rebar, barIndex, true);

        var first = (Rebar)m_doc.GetElement(ids[0]);
        var second = (Rebar)m_doc.GetElement(ids[1]);
        RebarConstraintsManager manager = second.GetRebarConstraintsManager();
        // Single: the second set has exactly one constrained handle.
        RebarConstraint constraint = manager.GetCurrentConstraintOnHandle(manager.GetAllConstrainedHandles().Single());
        Assert.Equal(RebarHandleType.RebarPlane, constraint.GetRebarConstrainedHandle().GetHandleType());
        Assert.Same(first, constraint.GetTargetElement());
        // The expected target follows the first set's layout: its plane when it is a Single set,
        // its out-of-plane extent otherwise.
        Assert.Equal(first.LayoutRule == RebarLayoutRule.Single ? TargetRebarConstraintType.RebarPlane : TargetRebarConstraintType.OutOfPlaneExtent,
                     constraint.GetTargetRebarConstraintType());
        Assert.Equal(bound, constraint.IsBindingHandleWithTarget());
    }

    [Fact]
    public void Arrangement_sets_get_formulas_of_their_own_spacings_with_a_variable_count()
    {
        // Spacings 1, 2, 2, 3 and 3 place bars at 0, 1, 3, 5, 8 and 11.
        Rebar rebar = AddSet(RebarLayoutRule.Arrangement, 1, 2, 2, 3, 3);

        // Index 3 ends the first set at x = 5 and starts the second at x = 8; the spacing of 3
        // between them belongs to neither set.
        IList<ElementId> ids = Split(rebar, 3, false);

        var first = (Rebar)m_doc.GetElement(ids[0]);
        var second = (Rebar)m_doc.GetElement(ids[1]);
        // The first set keeps its spacings 1, 2, 2 and the second its single 3; in each formula
        // the count of the last group is variable.
        Assert.Equal("1x1; ?x2", first.GetLayoutFormula(true));
        Assert.Equal("?x3", second.GetLayoutFormula(true));
        Assert.Equal(new double[] { 0, 1, 3, 5 }, BarX(first));
        Assert.Equal(new double[] { 8, 11 }, BarX(second));
    }

    [Fact]
    public void A_dependent_set_constrained_to_the_original_extent_moves_to_the_second_set()
    {
        Rebar rebar = AddSet(RebarLayoutRule.FixedNumber, 2, 2, 2);
        // One spacing of 1 gives this set two bars, at x = 0 and 1.
        Rebar dependent = AddSet(RebarLayoutRule.FixedNumber, 1);
        using (var t = new Transaction(m_doc, "Constrain"))
        {
            t.Start();
            RebarConstraintsManager manager = dependent.GetRebarConstraintsManager();
            RebarConstrainedHandle plane = manager.GetAllHandles().First(h => h.GetHandleType() == RebarHandleType.RebarPlane);
            // Ties the dependent set's plane handle to the original set's out-of-plane extent.
            manager.SetPreferredConstraint(manager.GetConstraintCandidatesForHandle(plane, rebar.Id)
                .First(c => c.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent));
            t.Commit();
        }

        // Index 1 leaves bars at 0 and 2 in the first set and bars at 4 and 6 in the second.
        IList<ElementId> ids = Split(rebar, 1, false);

        RebarConstraintsManager after = dependent.GetRebarConstraintsManager();
        // The dependent set's only constraint now targets the second new set.
        Assert.Equal(ids[1], after.GetCurrentConstraintOnHandle(after.GetAllConstrainedHandles().Single()).GetTargetElement().Id);
    }

    [Theory]
    [InlineData(RebarLayoutRule.FixedNumber, 3)]
    [InlineData(RebarLayoutRule.FixedNumber, 4)]
    [InlineData(RebarLayoutRule.Single, 0)]
    public void A_split_that_leaves_no_bar_on_one_side_changes_nothing(RebarLayoutRule layout, int barIndex)
    {
        Rebar rebar = AddSet(layout, 2, 2, 2);

        // With four bars, index 3 puts every bar in the first set and index 4 is past the last
        // index; a Single set is expected to give an empty result at index 0 as well.
        Assert.Empty(Split(rebar, barIndex, false));
        // The original set is still in the document, unchanged.
        Assert.Same(rebar, m_doc.GetElement(rebar.Id));
        // An id with no element also gives an empty list, not null.
        Assert.Empty(Split(new ElementId(999), 0, false));
    }
}
