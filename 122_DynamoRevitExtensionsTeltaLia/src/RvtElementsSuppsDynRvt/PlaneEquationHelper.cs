/*
 * Turns a list of Dynamo planes into plane equations keyed by list position.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt
{
    public static class PlaneEquationHelper
    {
        public static Dictionary<int, PlaneEquation> AsPlanesEquation(List<Plane> planes)
        {
            Dictionary<int, PlaneEquation> planesEquations = new Dictionary<int, PlaneEquation>();

            for (int i = 0; i < planes.Count; i++)
            {
                // Null planes are skipped, so keys can have gaps. For example, [p0, null, p2]
                // gives keys 0 and 2.
                if (planes[i] != null)
                {
                    planesEquations.Add(i, new PlaneEquation(planes[i]));
                }
            }

            return planesEquations;
        }
    }
}
