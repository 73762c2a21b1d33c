using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;

namespace DynamoCoreExtensionsTeltaLia
{
    /// <summary>Small helpers the node libraries use on numbers, sequences and polycurves.</summary>
    public static class CoreExtensions
    {
        /// <summary>The two values differ by no more than the tolerance.</summary>
        public static bool AlmostEquals(this double value, double other, double tolerance)
        {
            return Math.Abs(value - other) <= tolerance;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>The polycurve's vertices in host units (feet): each piece's start, and the last end when it is open.</summary>
        public static List<Autodesk.Revit.DB.XYZ> GetAllPointAsRvt(this PolyCurve polyCurve)
        {
            var points = polyCurve.Curves().Select(c => c.StartPoint).ToList();
            if (!polyCurve.IsClosed)
                points.Add(polyCurve.EndPoint);
            return points.Select(p => new Autodesk.Revit.DB.XYZ(Converter.ToRevit(p.X), Converter.ToRevit(p.Y), Converter.ToRevit(p.Z))).ToList();
        }
    }
}
