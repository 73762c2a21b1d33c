// Stand-in for the visual-programming host's geometry library: Solid; the stand-in has no solid modelling kernel.
using System;
using System.Collections.Generic;

namespace Autodesk.DesignScript.Geometry
{
    public abstract class Solid : Geometry
    {
        public static Solid ByUnion(IEnumerable<Solid> solids) => throw new NotSupportedException("The geometry stand-in has no solid modelling.");
    }
}
