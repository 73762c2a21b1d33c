// Stand-in for the visual-programming host's CAD-host geometry conversion: RevitToProtoSolid; the geometry stand-in has no solids.
using System;
using Autodesk.Revit.DB;

namespace Revit.GeometryConversion
{
    public static class RevitToProtoSolid
    {
        public static Autodesk.DesignScript.Geometry.Solid ToProtoType(this Solid solid, bool performHostUnitConversion = true)
        {
            throw new NotSupportedException("The geometry stand-in has no solid modelling.");
        }
    }
}
