using System.Collections.Generic;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of Autodesk.Revit.DB.MeshData
    /// </summary>
    public interface IMeshData
    {
        /// <summary>
        /// Point positions to render the mesh.
        /// </summary>
        IList<IXYZ> Points { get; }

        /// <summary>
        /// Point normals to render the mesh.
        /// </summary>
        IList<IXYZ> Normals { get; }

        /// <summary>
        /// Indexes to form the triangles.
        /// </summary>
        IList<uint> Triangles { get; }
    }
}
