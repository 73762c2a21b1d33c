/*
 * Orders Dynamo points ascending by their projection onto a direction set at construction, as a
 * comparer for sorting.
 */
using System.Collections.Generic;

using Autodesk.DesignScript.Geometry;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt
{
    public class SortDynPointsByDir : IComparer<Point>
    {
        Vector _sortDir = Vector.XAxis();

        public SortDynPointsByDir(Vector sortDirection)
        {
            _sortDir = sortDirection;
        }

        public int Compare(Point x, Point y)
        {
            double dotp = 0;
            // Subtracting y as a vector yields x minus y; e.g. (3,0,0)-(1,5,0) dotted with the X
            // axis gives 2, so 1 is returned, and the temporaries are disposed.
            using(Vector vy = y.AsVector())
            using (Point xSubY = x.Subtract(vy))
            using (Vector v1 = xSubY.AsVector())
                dotp = v1.Dot(_sortDir);

            if (dotp > 0)
                return 1;

            if (dotp < 0)
                return -1;

            return 0;
        }
    }
}
