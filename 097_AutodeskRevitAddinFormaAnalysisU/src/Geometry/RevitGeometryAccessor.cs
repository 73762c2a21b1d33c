using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// Reads the host geometry of elements as meshes.
/// </summary>
internal static class RevitGeometryAccessor
{
    /// <summary>
    /// The meshes of an element's geometry: its meshes as they are, its solids' faces triangulated,
    /// instances' geometry placed by their transform.
    /// </summary>
    internal static List<Mesh> GetNativeMeshesForElement(Element element)
    {
        var meshes = new List<Mesh>();
        Collect(element?.get_Geometry(new Options()), null, meshes);
        return meshes;
    }

    private static void Collect(GeometryElement geometry, Transform transform, List<Mesh> meshes)
    {
        if (geometry == null)
            return;
        foreach (GeometryObject geometryObject in geometry)
        {
            switch (geometryObject)
            {
                case Mesh mesh:
                    meshes.Add(transform == null ? mesh : mesh.get_Transformed(transform));
                    break;
                case Solid solid:
                    foreach (Face face in solid.Faces)
                    {
                        Mesh faceMesh = face.Triangulate();
                        if (faceMesh != null)
                            meshes.Add(transform == null ? faceMesh : faceMesh.get_Transformed(transform));
                    }
                    break;
                case GeometryInstance instance:
                    Collect(instance.GetInstanceGeometry(), transform, meshes);
                    break;
            }
        }
    }
}
