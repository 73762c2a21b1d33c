/*
 * Creates one road alignment from JSON inside a transaction on a fresh Document. It then checks
 * stations, 3D points, horizontal and vertical tangents, and curve endpoints along a tangent
 * followed by an arc. Narrowing the displayed range makes stations outside it throw and clips the
 * endpoint list. Lookup by the JSON guid finds the alignment, and a non-alignment element is
 * rejected.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Infrastructure;
using Xunit;

namespace Autodesk.Revit.DB.Infrastructure.Tests
{
    public class AlignmentTests
    {
        // A 100 ft tangent east, then a quarter circle of radius 50 turning north, stationed from
        // 1000, on a 2 % grade from elevation 10.
        private const string Json = @"{""guid"": ""5b0d7c1e-2f4a-4e8b-9d3c-6a1f0e2b7c95"", ""startStation"": 1000,
            ""horizontal"": [{""type"": ""Line"", ""start"": [0, 0], ""end"": [100, 0]},
                             {""type"": ""Arc"", ""start"": [100, 0], ""end"": [150, 50], ""center"": [100, 50], ""clockwise"": false}],
            ""vertical"": [{""start"": [0, 10], ""end"": 300, ""startGrade"": 0.02}]}";
        /// <summary>
        /// A quarter circle of radius 50 has length 2π·50/4 = 25π, about 78.54.
        /// </summary>
        private static readonly double ArcLength = 25 * Math.PI;

        /// <summary>
        /// A negative displayedEnd selects the whole length, 100 + 25π. Creation happens inside a
        /// started and committed transaction.
        /// </summary>
        private static Alignment Create(Document document, double displayedStart = 0, double displayedEnd = -1)
        {
            using (var t = new Transaction(document, "alignment"))
            {
                t.Start();
                Alignment alignment = Alignment.CreateAlignment(document, new AlignmentData
                {
                    JSON = Json, Name = "Main road", DisplayedStartDistance = displayedStart,
                    DisplayedEndDistance = displayedEnd < 0 ? 100 + ArcLength : displayedEnd
                });
                t.Commit();
                return alignment;
            }
        }

        [Fact]
        public void Stationing_RunsAlongTheTangentAndTheCurve()
        {
            var document = new Document();
            Alignment alignment = Create(document);

            Assert.Equal("Main road", Alignment.GetAlignments(document).Single().Name);
            Assert.Equal(1000, alignment.StartStation, 9);
            Assert.Equal(1100 + ArcLength, alignment.EndStation, 9);
            // Station 1050 lies 50 ft along the tangent, at (50, 0), with elevation 10 + 0.02 × 50
            // = 11.
            Assert.True(alignment.GetPointAtStation(1050).IsAlmostEqualTo(new XYZ(50, 0, 11), 1e-9));
            XYZ onCurve = alignment.GetPointAtStation(1100 + ArcLength / 2);
            // Halfway along the arc, the point has turned 45° counterclockwise about the center
            // (100, 50) from the start (100, 0). The grade applies to the distance along the
            // alignment, 100 + 25π/2.
            Assert.True(onCurve.IsAlmostEqualTo(new XYZ(100 + 50 * Math.Sqrt(0.5), 50 - 50 * Math.Sqrt(0.5), 10 + 0.02 * (100 + ArcLength / 2)), 1e-9));
            // The point (50, 7) projects onto the tangent at x = 50, which is station 1050.
            Assert.Equal(1050, alignment.GetClosestStation(new XYZ(50, 7, 0)), 9);
            // The distance is signed: from 1060 back to 1020 is -40.
            Assert.Equal(-40, alignment.GetDistance(1060, 1020), 9);
            // At the arc's end the heading has turned 90° from east to north, which is +Y.
            Assert.True(alignment.GetHCurveTangentAtStation(1100 + ArcLength).IsAlmostEqualTo(XYZ.BasisY, 1e-9));
            // A 2 % grade means 0.02 of rise per unit of run, normalized to a unit vector.
            Assert.True(alignment.GetVCurveTangentAtStation(1050).IsAlmostEqualTo(new XYZ(1, 0.02, 0).Normalize(), 1e-9));
            // Stations are rounded to 9 places so that floating-point error does not break the
            // tuple comparison. The first and last endpoints have Unknown on their open side.
            Assert.Equal(new[] { (1000.0, HorizontalCurveType.Unknown, HorizontalCurveType.Line), (1100.0, HorizontalCurveType.Line, HorizontalCurveType.Arc),
                (Math.Round(1100 + ArcLength, 9), HorizontalCurveType.Arc, HorizontalCurveType.Unknown) },
                alignment.GetDisplayedHorizontalCurveEndpoints().Select(e => (Math.Round(e.Station, 9), e.PreviousCurveType, e.NextCurveType)));
        }

        [Fact]
        public void Stations_OutsideTheDisplayedPart_AreRejected()
        {
            // Displayed distances 20 to 80 become stations 1020 to 1080, which lie entirely on the
            // tangent, so 1010 and 1090 are outside the displayed part.
            Alignment alignment = Create(new Document(), 20, 80);

            Assert.Equal(1020, alignment.DisplayedStartStation, 9);
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => alignment.GetPointAtStation(1010));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => alignment.GetDistance(1030, 1090));
            Assert.Equal(new[] { (1020.0, HorizontalCurveType.Unknown, HorizontalCurveType.Line), (1080.0, HorizontalCurveType.Line, HorizontalCurveType.Unknown) },
                alignment.GetDisplayedHorizontalCurveEndpoints().Select(e => (Math.Round(e.Station, 9), e.PreviousCurveType, e.NextCurveType)));
        }

        [Fact]
        public void Get_FindsTheAlignmentByItsGuid_AndRejectsOtherElements()
        {
            var document = new Document();
            Create(document);

            // This guid is the one written in the Json constant.
            Assert.Equal("Main road", Alignment.Get(document, new Guid("5b0d7c1e-2f4a-4e8b-9d3c-6a1f0e2b7c95")).Name);
            Assert.Null(Alignment.Get(document, Guid.NewGuid()));
            var other = new DirectShape();
            document.AddElement(other);
            // A DirectShape is not an alignment, so IsValid is false and Get(element) throws.
            Assert.False(Alignment.IsValid(other));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => Alignment.Get(other));
        }
    }
}
