using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.CoordinationModelDB
{

    /// <summary>
    /// One draw call's vertex buffer and the state needed to re-render it.
    /// </summary>
    internal sealed class MeshDraw
    {
        public VertexLayout Layout;
        public PrimitiveType PrimType;
        public float[] VertexData;
        public int VertexCount;

        /// <summary>
        /// Null when no theme colours have been applied.
        /// </summary>
        public Color[]? ThemeColors;
        public float? LastPackedColor;

        // stripped VBs (for PositionNormal/Position/PositionColored)
        public float[] StrippedVertexData_PositionNormal;
        public float[] StrippedVertexData_Position;
        public float[] StrippedVertexData_PositionColored;
    }

    /// <summary>
    /// Cached render data for one data source.
    /// </summary>
    internal sealed class CacheEntry
    {
        public string DataSource = string.Empty;

        public Outline Outline;

        /// <summary>
        /// File size and write time are stored for comparison with the file on disk.
        /// </summary>
        public long FileSize;
        public DateTime LastWriteTimeUtc;

        // The mesh data
        public List<MeshDraw> Draws = new List<MeshDraw>();

        // If we ever fail to load, let’s just store an error flag
        public bool LoadError = false;

        // scaling factor for the data read off the disk
        public double GeoScale = 0;

        public ExternalDataInstanceViewDrawingInfo DrawingInfo;
    }
}
