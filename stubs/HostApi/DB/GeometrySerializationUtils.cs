// Stand-in for the CAD host's internal geometry serializer: meshes and solids written as small binaries, one blob each.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal static class GeometrySerializationUtils
    {
        /// <summary>
        /// Each blob starts with the element's external id; a mesh then holds its vertices and triangle indices,
        /// a solid its face count and bounding box, in millimetres for meshes and centimetres for solids (serializer
        /// version 1). Other geometry gets no blob.
        /// </summary>
        private static IEnumerable<Blob> SerializeGeometryAsBinaries(Document document, ElementId elementId, List<GeometryObject> geometries,
            IATFGeometrySerializationIdConverter converter)
        {
            foreach (GeometryObject geometry in geometries)
            {
                var stream = new MemoryStream();
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write(converter.GetExternalId(elementId));
                    IEnumerable<XYZ> points;
                    double scale = geometry is Mesh ? 304.8 : 30.48;
                    if (geometry is Mesh mesh)
                    {
                        writer.Write(mesh.Vertices.Count);
                        points = mesh.Vertices;
                    }
                    else if (geometry is Solid solid)
                    {
                        writer.Write(solid.Faces.Size);
                        BoundingBoxXYZ box = solid.GetBoundingBox();
                        points = new[] { box.Min, box.Max };
                    }
                    else
                        continue;
                    foreach (XYZ point in points)
                    {
                        writer.Write(point.X * scale);
                        writer.Write(point.Y * scale);
                        writer.Write(point.Z * scale);
                    }
                    if (geometry is Mesh triangles)
                        foreach (int i in Enumerable.Range(0, triangles.NumTriangles))
                            foreach (int corner in new[] { 0, 1, 2 })
                                writer.Write(triangles.get_Triangle(i).get_Index(corner));
                }
                yield return new Blob(geometry.GetHashCode().ToString(), stream.ToArray());
            }
        }
    }
}
