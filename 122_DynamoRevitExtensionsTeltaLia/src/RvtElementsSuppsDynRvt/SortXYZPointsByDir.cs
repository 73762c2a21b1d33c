/*
 * Orders Revit XYZ points ascending by their projection onto a direction set at construction, as a
 * comparer for sorting.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt
{
    public class SortXYZPointsByDir : IComparer<XYZ>
    {
        XYZ _sortDir = XYZ.BasisX;

        public SortXYZPointsByDir(XYZ sortDirection)
        {
            _sortDir = sortDirection;
        }

        public int Compare(XYZ x, XYZ y)
        {
            // Points that differ only perpendicular to the direction give 0 here and compare as
            // equal.
            double dotp = x.Subtract(y).DotProduct(_sortDir);
            if (dotp > 0)
                return 1;

            if (dotp < 0)
                return -1;

            return 0;
        }
    }
}
