// Stand-in for the steel host's geometry COM library: an ordered list of points.
using System.Collections;
using System.Collections.Generic;

namespace DSCGEOMCOMLib
{
    public class Point3dArray : AstSTEELAUTOMATIONLib.IPoint3dArray
    {
        private readonly List<Point3d> m_Points = new List<Point3d>();
        public Point3d this[object Index] => m_Points[System.Convert.ToInt32(Index)];
        AstSTEELAUTOMATIONLib.IPoint3d AstSTEELAUTOMATIONLib.IPoint3dArray.this[object Index] => this[Index];
        public int Count => m_Points.Count;
        public void Add(Point3d pVal) => m_Points.Add(pVal);
        public IEnumerator GetEnumerator() => m_Points.GetEnumerator();
    }
}
