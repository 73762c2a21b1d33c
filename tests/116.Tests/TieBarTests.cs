using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Xunit;

namespace ZalviRo.Tests
{
    /// <summary>The tie bars of an anchor-bolt cage, round a 400 × 400 square of bolts, bent at radius 20.</summary>
    public class TieBarTests
    {
        private static readonly List<Point3d> Square = new List<Point3d>
        {
            new Point3d(0, 0, 0), new Point3d(400, 0, 0), new Point3d(400, 400, 0), new Point3d(0, 400, 0)
        };

        [Fact]
        public void ClosedTieIsOnePolyBeamWithItsCornersRounded()
        {
            var created = new List<CreatedObjectInformation>();
            int ties = 0;

            List<FilerObject> parts = Common.CreateTieBars("RD#@§@#RD 10", Square, 20, 0, true, false, 0, ref created, ref ties);

            PolyBeam tie = Assert.IsType<PolyBeam>(Assert.Single(parts));
            Assert.Equal("ReinforBeam#0", Assert.Single(created).JointTransferId);
            Assert.Equal(2, ties);
            // Each corner is replaced by the two points where the bend of radius 20 starts and ends.
            Assert.Equal(new[] { "(0, 0, 0)", "(380, 0, 0)", "(400, 20, 0)", "(400, 380, 0)", "(380, 400, 0)", "(20, 400, 0)", "(0, 380, 0)", "(0, 0, 0)" },
                tie.Polyline.Vertices.Select(v => v.ToString()));
            Assert.True(tie.IsInDb);
        }

        [Fact]
        public void TieAsStraightsStopsEachLegShortOfTheBends()
        {
            var created = new List<CreatedObjectInformation>();
            int ties = 0;

            List<FilerObject> parts = Common.CreateTieBars("RD#@§@#RD 10", Square, 20, 0, true, true, 0, ref created, ref ties);

            Assert.Equal(4, parts.Count);
            // The loop starts and ends at the first corner, so the first and last legs are cut at one end only.
            Assert.Equal(new[] { 380.0, 360.0, 360.0, 380.0 }, parts.Select(p => System.Math.Round(((StraightBeam)p).GetLength(), 6)));
            Assert.Equal(new[] { "ReinforBeam#0", "ReinforBeam#1", "ReinforBeam#2", "ReinforBeam#3" }, created.Select(c => c.JointTransferId));
        }

        [Fact]
        public void CircularTieWithAnOffsetHasBothPointsOnItsRadius()
        {
            var created = new List<CreatedObjectInformation>();
            int ties = 0;

            List<FilerObject> parts = Common.CreateTieBars("RD#@§@#RD 10", new List<Point3d> { new Point3d(100, 0, 0) }, 20, 10, true, false, 0, ref created, ref ties, true, new Point3d(0, 0, 0));

            PolyBeam tie = Assert.IsType<PolyBeam>(Assert.Single(parts));
            // Radius 100 + offset 10: the points lie at either end of one diameter.
            Assert.Equal(new[] { "(110, 0, 0)", "(-110, 0, 0)" }, tie.Polyline.Vertices.Select(v => v.ToString()).Take(2));
        }
    }
}
