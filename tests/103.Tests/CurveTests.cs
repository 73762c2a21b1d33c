/*
 * Calls `Curve.IsValidForAnalyticalMember` on graph curves and reads its dictionary. "bool" holds
 * the verdict and "exceptionMessage" holds the reason, which is an empty string for a valid curve.
 * No document is set for these checks.
 */
using Autodesk.DesignScript.Geometry;
using Xunit;
using AnalyticalCurve = AnalyticalAutomation.Geometry.Curve;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Whether a graph curve can carry an analytical member.</summary>
    public class CurveTests
    {
        [Fact]
        public void AStraightBeamCurveIsValid()
        {
            var result = AnalyticalCurve.IsValidForAnalyticalMember(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 3), Point.ByCoordinates(6, 0, 3)));

            Assert.Equal(true, result["bool"]);
            Assert.Equal("", result["exceptionMessage"]);
        }

        [Fact]
        public void AClosedCurveIsRefusedFirst()
        {
            // A closed circle of radius 2. Only the closed-curve message is expected, which is
            // what the test name means by refused first.
            var result = AnalyticalCurve.IsValidForAnalyticalMember(Circle.ByCenterPointRadiusNormal(Point.ByCoordinates(0, 0, 0), 2, Vector.ZAxis()));

            Assert.Equal(false, result["bool"]);
            Assert.Equal("The curve is closed.", result["exceptionMessage"]);
        }

        [Fact]
        public void ACurveShorterThanTheHostToleranceIsNotValidForTheHost()
        {
            // A 0.0005 m line, which the test expects to fall under the host's short-curve
            // tolerance.
            var result = AnalyticalCurve.IsValidForAnalyticalMember(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(0.0005, 0, 0)));

            Assert.Equal(false, result["bool"]);
            Assert.Equal("The curve is not valid for the host.", result["exceptionMessage"]);
        }
    }
}
