/*
 * Shows that GetSmartCurves merges points on one straight run into a single line and ends it where
 * the direction changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FreeFormRebar;
using Xunit;

public class SmartCurvesTests
{
    private static string P(XYZ p) => FormattableString.Invariant($"({p.X:0.###}, {p.Y:0.###}, {p.Z:0.###})");

    [Fact]
    public void A_straight_run_that_turns_at_its_last_point_keeps_the_bend()
    {
        // Four points along x, then a turn up y at the last point.
        FreeFormCurve bar = FreeFormCurve.Create(new List<XYZ> { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(2, 0, 0), new XYZ(3, 0, 0), new XYZ(3, 1, 0) });

        List<Curve> curves = bar.GetSmartCurves(0.1);

        // The three segments along x become one line from 0 to 3, and the turn at (3, 0, 0)
        // remains its own segment.
        Assert.Equal(new[] { "(0, 0, 0)-(3, 0, 0)", "(3, 0, 0)-(3, 1, 0)" },
                     curves.Select(c => $"{P(c.GetEndPoint(0))}-{P(c.GetEndPoint(1))}"));
    }
}
