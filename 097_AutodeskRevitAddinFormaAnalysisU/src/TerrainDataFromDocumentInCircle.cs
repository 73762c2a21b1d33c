using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// The terrain triangles of a document that lie in a circle around a point, for the analysis area's
    /// waiting graphics. The terrain is read once from the document and kept for later requests.
    /// </summary>
    internal class TerrainDataFromDocumentInCircle
    {
        private readonly Document _document;
        private List<XYZ> _points;
        private List<int> _triangles;

        /// <param name="identifier">Names this collection in the journal folder's recordings.</param>
        /// <param name="journalPath">The folder the journal records to.</param>
        public TerrainDataFromDocumentInCircle(Document document, string identifier, string journalPath)
        {
            _document = document;
            Identifier = identifier;
            JournalPath = journalPath;
        }

        public string Identifier { get; }

        public string JournalPath { get; }

        /// <summary>
        /// The terrain triangles whose corners all lie within the radius of the center (in plan).
        /// </summary>
        /// <param name="useCollected">Keeps the terrain read by an earlier request; otherwise it is read again.</param>
        public (List<XYZ> points, List<int> triangles) Get(XYZ center, double radius, bool useCollected)
        {
            if (!useCollected || _points == null)
                Collect();

            var points = new List<XYZ>();
            var triangles = new List<int>();
            var indexMap = new Dictionary<int, int>();
            for (int t = 0; t + 2 < _triangles.Count; t += 3)
            {
                if (!InCircle(_points[_triangles[t]], center, radius) || !InCircle(_points[_triangles[t + 1]], center, radius)
                    || !InCircle(_points[_triangles[t + 2]], center, radius))
                    continue;
                for (int k = 0; k < 3; k++)
                {
                    int source = _triangles[t + k];
                    if (!indexMap.TryGetValue(source, out int target))
                    {
                        target = points.Count;
                        indexMap[source] = target;
                        points.Add(_points[source]);
                    }
                    triangles.Add(target);
                }
            }
            return (points, triangles);
        }

        /// <summary>
        /// Centers the circle where the pointer line first meets the terrain (where it meets the ground
        /// plane when it meets no terrain), then gives the triangles in it.
        /// </summary>
        public (List<XYZ> points, List<int> triangles) Get(XYZ pointerLineStart, XYZ pointerLineEnd, double radius, out XYZ center)
        {
            if (_points == null)
                Collect();

            XYZ direction = pointerLineEnd - pointerLineStart;
            double nearest = double.MaxValue;
            for (int t = 0; t + 2 < _triangles.Count; t += 3)
            {
                double? hit = Intersect(pointerLineStart, direction, _points[_triangles[t]], _points[_triangles[t + 1]], _points[_triangles[t + 2]]);
                if (hit.HasValue && hit.Value < nearest)
                    nearest = hit.Value;
            }

            if (nearest != double.MaxValue)
                center = pointerLineStart + direction * nearest;
            else if (Math.Abs(direction.Z) > 1e-9)
                center = pointerLineStart + direction * (-pointerLineStart.Z / direction.Z);
            else
                center = new XYZ(pointerLineStart.X, pointerLineStart.Y, 0);

            return Get(center, radius, true);
        }

        private void Collect()
        {
            _points = new List<XYZ>();
            _triangles = new List<int>();
            if (_document == null || !_document.IsValidObject)
                return;

            var collector = new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_Topography).WhereElementIsNotElementType();
            foreach (Element element in collector)
            {
                GeometryElement geometry = element.get_Geometry(new Options());
                if (geometry == null)
                    continue;
                foreach (GeometryObject geometryObject in geometry)
                {
                    if (geometryObject is Mesh mesh)
                        AddMesh(mesh);
                    else if (geometryObject is Solid solid)
                        foreach (Face face in solid.Faces)
                            AddMesh(face.Triangulate());
                }
            }
        }

        private void AddMesh(Mesh mesh)
        {
            if (mesh == null)
                return;
            int offset = _points.Count;
            _points.AddRange(mesh.Vertices);
            for (int t = 0; t < mesh.NumTriangles; t++)
            {
                MeshTriangle triangle = mesh.get_Triangle(t);
                for (int k = 0; k < 3; k++)
                    _triangles.Add(offset + (int)triangle.get_Index(k));
            }
        }

        private static bool InCircle(XYZ point, XYZ center, double radius)
        {
            double dx = point.X - center.X, dy = point.Y - center.Y;
            return dx * dx + dy * dy <= radius * radius;
        }

        // Moeller-Trumbore: the line parameter where the line meets the triangle, or null.
        private static double? Intersect(XYZ origin, XYZ direction, XYZ a, XYZ b, XYZ c)
        {
            XYZ edge1 = b - a, edge2 = c - a;
            XYZ p = direction.CrossProduct(edge2);
            double determinant = edge1.DotProduct(p);
            if (Math.Abs(determinant) < 1e-12)
                return null;
            XYZ s = origin - a;
            double u = s.DotProduct(p) / determinant;
            if (u < 0 || u > 1)
                return null;
            XYZ q = s.CrossProduct(edge1);
            double v = direction.DotProduct(q) / determinant;
            if (v < 0 || u + v > 1)
                return null;
            double parameter = edge2.DotProduct(q) / determinant;
            return parameter >= 0 ? parameter : null;
        }
    }
}
