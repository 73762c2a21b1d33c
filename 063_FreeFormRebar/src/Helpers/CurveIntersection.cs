using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Where a curve meets a face: the point in the face's own coordinates and on its surface.
    /// </summary>
    public class CurveIntersection
    {
        public CurveIntersection(FreeFormFace face, XYZ intersectionPnt, UV uvPoint)
        {
            Face = face;
            IntersectionPnt = intersectionPnt;
            UVPoint = uvPoint;
        }

        public FreeFormFace Face { get; }

        public XYZ IntersectionPnt { get; }

        public UV UVPoint { get; }
    }
}
