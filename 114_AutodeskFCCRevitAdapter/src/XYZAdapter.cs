/*
 * Exposes a native Revit point's coordinates read-only through IXYZ.
 */
using System;
using Autodesk.FCC.Abstractions;
using DB = Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    public class XYZAdapter : IXYZ
    {
        private readonly DB.XYZ _xyz;

        public XYZAdapter(DB.XYZ xyz)
        {
            // Rejecting null here means the coordinate getters never dereference null.
            _xyz = xyz ?? throw new ArgumentNullException(nameof(xyz));
        }

        public double X => _xyz.X;
        public double Y => _xyz.Y;
        public double Z => _xyz.Z;
    }
}
