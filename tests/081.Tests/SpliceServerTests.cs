/*
 * Starts the RebarSplice add-in through a static field, then opens rebar.json again in each test's
 * constructor. Splice asks the host API to split set 40 at points along X inside a transaction,
 * and Span reads the X of the first curve's start and of the last curve's end. The tests check
 * piece spans for the Centered and Near_End positions, the splice chain order, the splice record
 * that joins two pieces, that a point off the bar changes nothing, and that unifying spliced
 * pieces restores one span and keeps the thicker bar type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;

public class SpliceServerTests
{
    // The host starts the add-in once per session: it adds its splice servers and registers its updaters.
    private static readonly ExternalDBApplicationResult s_started =
        new RebarSplice.RebarSplice().OnStartup(new ControlledApplication(new Application()) { ActiveAddInId = new AddInId(new Guid("8C1F0E52-3D47-4B6A-A2E9-5D081B7C4F81")) });

    private readonly Document m_doc;
    private readonly ElementId m_spliceType = new ElementId(30);

    public SpliceServerTests()
    {
        Assert.Equal(ExternalDBApplicationResult.Succeeded, s_started);
        // The host stand-in's sample: bar type 20 (lap length 2 for splice type 30), shape 21, splice type 30 (no shift),
        // and set 40 of three bars from (0, 0, 0) to (20, 0, 0).
        m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "rebar.json"));
    }

    /// <summary>
    /// Returns set 40 from the opened file; nothing is created.
    /// </summary>
    private Rebar AddSet() => (Rebar)m_doc.GetElement(new ElementId(40));

    /// <summary>The host's splice call: it asks the registered splice servers.</summary>
    private IList<ElementId> Splice(Rebar rebar, RebarSplicePosition position, params double[] atX)
    {
        using var t = new Transaction(m_doc, "Splice");
        t.Start();
        // Each x becomes a splice point at (x, 0, 0) with BasisX as its direction.
        IList<ElementId> ids = RebarSpliceUtils.SpliceRebar(m_doc, rebar.Id, new RebarSpliceOptions(m_doc, m_spliceType, position),
            atX.Select(x => new RebarSpliceGeometry(new XYZ(x, 0, 0), XYZ.BasisX)).ToList());
        t.Commit();
        return ids;
    }

    private static (double Start, double End) Span(Element rebar)
    {
        // The first and last curves are used so the span covers the whole bar whatever the curve
        // count.
        IList<Curve> curves = ((Rebar)rebar).GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
        return (curves[0].GetEndPoint(0).X, curves.Last().GetEndPoint(1).X);
    }

    [Fact]
    public void Host_splices_a_bar_set_into_two_lapped_sets_connected_by_the_splice()
    {
        Rebar rebar = AddSet();

        // A centred lap of 2 at x = 10 ends the first piece at 10 + 1 = 11 and starts the second
        // at 10 − 1 = 9.
        IList<ElementId> ids = Splice(rebar, RebarSplicePosition.Centered, 10);

        Assert.Equal(2, ids.Count);
        // The original set is deleted and replaced by the two pieces.
        Assert.Null(m_doc.GetElement(rebar.Id));
        // A lap of 2 centred on the splice point.
        Assert.Equal((0.0, 11.0), Span(m_doc.GetElement(ids[0])));
        Assert.Equal((9.0, 20.0), Span(m_doc.GetElement(ids[1])));
        // Asked from the second piece, the chain comes back in reverse: second piece first, then
        // first piece.
        Assert.Equal(ids.Reverse(), RebarSpliceUtils.GetSpliceChain((Rebar)m_doc.GetElement(ids[1])));
        // End 1 of the first piece joins end 0 of the second piece through splice type 30.
        Autodesk.Revit.DB.Structure.RebarSplice splice = ((Rebar)m_doc.GetElement(ids[0])).GetRebarSplice(1);
        Assert.Equal((ids[1], 0, m_spliceType), (splice.ConnectedRebarId, splice.ConnectedRebarEnd, splice.SpliceTypeId));
    }

    [Fact]
    public void Several_splice_points_give_pieces_in_order_along_the_bar()
    {
        IList<ElementId> ids = Splice(AddSet(), RebarSplicePosition.Near_End, 5, 15);

        // Near_End: each piece ends at its splice point and the next starts a lap length before it.
        Assert.Equal(new[] { (0.0, 5.0), (3.0, 15.0), (13.0, 20.0) }, ids.Select(id => Span(m_doc.GetElement(id))));
        // Asked from the first piece, the chain is still the reversed list of pieces.
        Assert.Equal(ids.Reverse(), RebarSpliceUtils.GetSpliceChain((Rebar)m_doc.GetElement(ids[0])));
    }

    [Fact]
    public void A_splice_point_off_the_bar_leaves_the_set_as_it_was()
    {
        Rebar rebar = AddSet();

        // x = 25 lies past the bar's end at 20, so no ids come back and the span stays 0–20.
        Assert.Empty(Splice(rebar, RebarSplicePosition.Centered, 25));
        Assert.Equal((0.0, 20.0), Span(m_doc.GetElement(rebar.Id)));
    }

    [Fact]
    public void Unifying_two_spliced_sets_gives_one_set_over_both()
    {
        IList<ElementId> ids = Splice(AddSet(), RebarSplicePosition.Centered, 10);

        ElementId unified;
        using (var t = new Transaction(m_doc, "Unify"))
        {
            t.Start();
            unified = RebarSpliceUtils.UnifyRebarsIntoOne(m_doc, ids[0], ids[1]);
            t.Commit();
        }

        Assert.Equal((0.0, 20.0), Span(m_doc.GetElement(unified)));
        // The unified set has no splice at either end.
        Assert.Null(((Rebar)m_doc.GetElement(unified)).GetRebarSplice(0));
        Assert.Null(((Rebar)m_doc.GetElement(unified)).GetRebarSplice(1));
    }

    [Fact]
    public void Unifying_sets_of_two_bar_types_keeps_the_bigger_bar_type()
    {
        // A second bar type, thicker than 20, given to the second spliced set.
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "rebar.json")).Replace("\"elements\": [",
            "\"elements\": [\n    {\"id\": 22, \"class\": \"Structure.RebarBarType\", \"name\": \"25M\", \"properties\": {\"BarModelDiameter\": 0.08, \"StandardBendDiameter\": 0.5}, \"lapLengths\": {\"30\": 2}},");
        string path = Path.Combine(Path.GetTempPath(), "rebar-two-types-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, json);
        Document doc = new Application().OpenDocumentFile(path);
        // The file is deleted once the document has been opened from it.
        File.Delete(path);
        IList<ElementId> ids;
        ElementId unified;
        using (var t = new Transaction(doc, "Splice and unify"))
        {
            t.Start();
            ids = RebarSpliceUtils.SpliceRebar(doc, new ElementId(40), new RebarSpliceOptions(doc, m_spliceType, RebarSplicePosition.Centered),
                new List<RebarSpliceGeometry> { new RebarSpliceGeometry(new XYZ(10, 0, 0), XYZ.BasisX) });
            // Only the second piece gets type 22, just before the two pieces are unified in the
            // same transaction.
            doc.GetElement(ids[1]).ChangeTypeId(new ElementId(22));
            unified = RebarSpliceUtils.UnifyRebarsIntoOne(doc, ids[0], ids[1]);
            t.Commit();
        }

        Assert.Equal(new ElementId(22), doc.GetElement(unified).GetTypeId());
    }
}
