/*
 * Orders Dynamo points by their projection onto a chosen direction, so a list sort can use it as
 * its comparer.
 */
using Autodesk.DesignScript.Geometry;
using System.Collections.Generic;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    //make a point list sorted by a certain direction
    internal class SortDynPointsByDir : IComparer<Point>
    {

        Vector _sortDir = Vector.XAxis();


        public SortDynPointsByDir(Vector sortDirection)
        {
            _sortDir = sortDirection;
        }
        public int Compare(Point x, Point y)
        {
            // Projects x minus y onto the direction; e.g. X axis, x=(3,0,0), y=(1,5,0) gives 2, so
            // x sorts after y.
            double different = x.Subtract(y.AsVector()).AsVector().Dot(_sortDir);
            if (different > 0) return 1;
            if (different < 0) return -1;
            return 0;
        }

    }
}
