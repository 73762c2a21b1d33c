/*
 * Checks bending-detail geometry on small planar bars. A helper builds a filleted centerline, and
 * the tests run the unfold and offset algorithms on it, shorten one segment through its ribbon,
 * and push offsets through an angle constraint. Ribbons of width Diameter stand for the bar's
 * physical extent when overlaps are checked.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BendingDetails;
using BendingDetails.Utils;
using Xunit;

namespace BendingDetails.Tests
{
    public class BendingDetailsTests
    {
        /// <summary>
        /// Bar width passed to the algorithms and ribbons; the unfold and offset tests also use it
        /// as the least distance a moved end must clear.
        /// </summary>
        private const double Diameter = 0.02;
        /// <summary>
        /// Fillet radius for every corner that Bar rounds.
        /// </summary>
        private const double Radius = 0.05;

        /// <summary>Lines through the points, each corner rounded at the radius.</summary>
        private static IList<Curve> Bar(params XYZ[] points)
        {
            // n points give n - 1 lines and n - 2 arcs, so 2n - 3 curves: six points make nine,
            // five make seven, three make three.
            var curves = new List<Curve>();
            // start is where the next line begins; after each corner it becomes the arc's far end,
            // so every line runs from tangent point to tangent point.
            XYZ start = points[0];
            for (int i = 1; i < points.Length - 1; i++)
            {
                // The incoming line starts at start, not at the previous corner, so the fillet is
                // computed on the already trimmed line.
                var arc = (Arc)ReinforcementUtils.ComputeFilletBetweenCurves(Line.CreateBound(start, points[i]), Line.CreateBound(points[i], points[i + 1]), Radius);
                curves.Add(Line.CreateBound(start, arc.GetEndPoint(0)));
                curves.Add(arc);
                start = arc.GetEndPoint(1);
            }
            curves.Add(Line.CreateBound(start, points[points.Length - 1]));
            return curves;
        }

        [Fact]
        public void Unfold_TurnsTheStartSegmentOffTheEndSegmentItLiesOn()
        {
            // The path runs from (0.8,0) to the origin, round a unit square and back along the X
            // axis to (0.2,0), so the first and last segments overlap between x 0.2 and 0.8.
            IList<Curve> curves = Bar(new XYZ(0.8, 0, 0), XYZ.Zero, new XYZ(0, 1, 0), new XYZ(1, 1, 0), new XYZ(1, 0, 0), new XYZ(0.2, 0, 0));

            bool unfolded = UnfoldAlgorithm.UnfoldCenterlines(ref curves, XYZ.BasisZ, false, false, Diameter, out int idxUnfolded);

            Assert.True(unfolded);
            Assert.Equal(0, idxUnfolded);
            Assert.Equal(9, curves.Count);
            // Unfolding the first segment is expected to swing its free end below the axis by more
            // than the bar width.
            Assert.True(curves[0].GetEndPoint(0).Y < -Diameter);
            // Null neighbours give bare ribbons of just the first and last curves; they must no
            // longer intersect after unfolding.
            Assert.False(new RibbonCurve(curves[0], null, null, XYZ.BasisZ, Diameter).IntersectWith(new RibbonCurve(curves[8], null, null, XYZ.BasisZ, Diameter)));
        }

        [Fact]
        public void Unfold_LeavesABarWhoseEndsDoNotMeet()
        {
            // Four points ending at (1,1,0), so no segment lies on another; the call still returns
            // true but reports -1 and leaves the list untouched, checked by reference.
            IList<Curve> curves = Bar(new XYZ(0.8, 0, 0), XYZ.Zero, new XYZ(0, 1, 0), new XYZ(1, 1, 0));
            Curve first = curves[0];

            Assert.True(UnfoldAlgorithm.UnfoldCenterlines(ref curves, XYZ.BasisZ, false, false, Diameter, out int idxUnfolded));
            Assert.Equal(-1, idxUnfolded);
            Assert.Same(first, curves[0]);
        }

        [Fact]
        public void Offset_MovesTheClosingSegmentOfAStirrupOutwards()
        {
            // Closed square from the origin back to it; of the seven curves, index 4 is the top
            // line and index 6 the closing left line.
            IList<Curve> curves = Bar(XYZ.Zero, new XYZ(1, 0, 0), new XYZ(1, 1, 0), new XYZ(0, 1, 0), XYZ.Zero);
            double topLength = curves[4].Length;

            OffsetAlgorithm.OffsetCenterlines(ref curves, XYZ.BasisZ, false, false, Diameter);

            Assert.Equal(7, curves.Count);
            // Moving the closing segment out lengthens the top line that meets it.
            Assert.True(curves[4].Length > topLength);
            XYZ end = curves[6].GetEndPoint(1);
            // The closing line ends left of the origin by more than the bar width, yet stays on y
            // = 0.
            Assert.True(end.X < -Diameter, end.ToString());
            Assert.Equal(0, end.Y, 9);
        }

        [Fact]
        public void Shortening_ASegmentMovesItsEndHookBackWithIt()
        {
            // Three points give bottom line, arc and right line; the ribbon wraps the first line
            // with its fillet and the line after it.
            IList<Curve> curves = Bar(XYZ.Zero, new XYZ(1, 0, 0), new XYZ(1, 1, 0));
            var segment = new RibbonCurve(curves[0], curves[1], curves[2], XYZ.BasisZ, Diameter);

            // A negative amount shortens the segment by 0.2; moveOthers is the shift the rest of
            // the bar must take.
            segment.enlargeCurve(-0.2, false, out Transform moveOthers);

            Assert.True(moveOthers.Origin.IsAlmostEqualTo(new XYZ(-0.2, 0, 0)), moveOthers.Origin.ToString());
            // The fillet moves with the segment, so it still starts where the shortened line ends.
            Assert.True(segment.FilletCurve.GetEndPoint(0).IsAlmostEqualTo(segment.Curve.GetEndPoint(1)));
        }

        [Fact]
        public void AngleConstraint_KeepsTheOffsetOnItsDirectionAndAtLeastTheMinimum()
        {
            var collector = new BendingDetailAnnotationGeometryCollectorDocumentSet(System.Guid.NewGuid()).GetOrCreateCollector(null, new ElementId(7));
            var id = new ExternalGeometryId("dim");
            collector.AddGeometry(new AugmentationGeometryObject(id, Line.CreateBound(XYZ.Zero, XYZ.BasisX)),
                new AngleOffsetConstraint(collector, id, new ElementId(7), XYZ.BasisY, 0.5));

            // (3,2,0) has length sqrt(13); the constraint turns it onto +Y and keeps that length.
            Assert.True(collector.SetOffset(id, new XYZ(3, 2, 0)).IsAlmostEqualTo(new XYZ(0, System.Math.Sqrt(13), 0)));
            // An offset pointing against the direction gives the minimum 0.5 instead.
            Assert.True(collector.SetOffset(id, new XYZ(0, -2, 0)).IsAlmostEqualTo(new XYZ(0, 0.5, 0)));
            // The stored offset is the constrained one, not the one requested.
            Assert.True(collector.GetOffset(id).IsAlmostEqualTo(new XYZ(0, 0.5, 0)));
        }
    }
}
