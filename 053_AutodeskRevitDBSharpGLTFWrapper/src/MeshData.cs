using System.Collections.Generic;

namespace Autodesk.Revit.DB.SharpGLTFWrapper
{
    /// <summary>
    /// A collection of 3D mesh data, consisting of points and face indices.
    /// </summary>
    public class MeshData
    {
        // fields
        public List<XYZ> Points { get; set; }

        /// <summary>
        /// Normal of each point in Points, should have same count as Points if requested when Reader.GetMeshes.
        /// </summary>
        public List<XYZ> Normals { get; set; }

        /// <summary>
        /// Holds indices into Points, three per triangle; GetMeshes fills it from the primitive's
        /// index accessor or, when there is none, with 0..Points.Count-1 in order.
        /// </summary>
        public List<uint> Triangles { get; set; }
    }
}
