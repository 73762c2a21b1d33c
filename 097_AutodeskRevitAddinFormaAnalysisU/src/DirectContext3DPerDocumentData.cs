using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// Holds one mesh for one document: analysis values coloured by bands, or a single flat colour,
    /// plus its GPU buffers.
    /// </summary>
    internal class DirectContext3DPerDocumentData
    {
        // Tracks the number of primitives
        private int primitiveCount;

        // Tracks the number of vertex buffer verticies
        private int vertexBufferCount;

        // Tracks the number of index buffer verticies
        private int indexBufferCount;

        // Tracks the vertex buffer
        private VertexBuffer vertexBuffer;

        // Tracks the index buffers
        private List<PerIndexBufferOptions> indexBufferData;

        // Tracks the vertex format
        private VertexFormat vertexFormat;

        // Tracks the effect instance
        private EffectInstance effectInstance;

        // Tracks the bounding box for the outlines
        private Outline boundingBox;

        // Tracks the positions
        private List<XYZ> positions;

        // Tracks the Values (used for topology geometries)
        private List<double> values;

        // Tracks the indices
        private List<int> indices;

        // Tracks the min and max
        private double minValue;
        private double maxValue;

        // The color range
        private Utils.ColorData colorData;

        // Tracks whether or not any data has changed
        private bool dirty = false;

        // Tracks whether or not any color data has changed
        private bool colorsDirty = false;

        // Per-band ColorWithTransparency lookup, built lazily from colorData.
        // Only populated when interpolation == Nearest; Smooth keeps the
        // existing per-vertex lerp path in MpsToColor.
        private ColorWithTransparency[] bandColors;

        // Whether or not we need transparency
        bool needsTransparency = false;

        // Flat color path for non-analysis direct-shape assets.
        private ColorWithTransparency flatColor;
        private bool useFlatColor;

        /// <summary>
        /// int.MaxValue is the default when no id is supplied.
        /// </summary>
        public int ID { get; set; } = int.MaxValue;



        /// <summary>
        /// Whether or not this data needs updating
        /// </summary>
        /// <returns>Whether or not this data needs updating</returns>
        public bool NeedsUpdate()
        {
            // Either flag forces a rebuild; colorsDirty alone rebuilds only the vertex buffer.
            if (dirty || colorsDirty)
                return true;

            // On a fresh document / removed color policy, dirty remains false
            // but all GPU objects are null. Force a rebuild in that case.
            if (primitiveCount > 0)
            {
                if (vertexBuffer == null
                    || !vertexBuffer.IsValid()
                    || vertexFormat == null
                    || !vertexFormat.IsValid()
                    || effectInstance == null
                    || !effectInstance.IsValid())
                    return true;
            }

            // A null index list, or any invalid buffer, counts as needing an update even when
            // there are no primitives.
            if (indexBufferData == null
                || indexBufferData.Any(i => i.Buffer == null || !i.Buffer.IsValid()))
                return true;

            return false;
        }

        /// <summary>
        /// True when vertex format / effect instance / index buffers are valid.
        /// Vertex buffers are intentionally not included: setting colorsDirty
        /// legitimately invalidates the color-only vertex buffer without
        /// requiring topology to be recreated.
        /// </summary>
        private bool GeometryBuffersUsable()
        {
            if (indexBufferData == null) return false;
            if (indexBufferData.Any(i => i.Buffer == null || !i.Buffer.IsValid()))
                return false;
            return vertexFormat != null && vertexFormat.IsValid()
                && effectInstance != null && effectInstance.IsValid();
        }

        /// <summary>
        /// Get a bounding box of all the drawn data
        /// </summary>
        /// <returns>A bounding box of all the drawn data</returns>
        public Outline GetBoundingBox()
        {
            return boundingBox;
        }

        /// <summary>
        /// Sets all the drawing properties
        /// </summary>
        /// <param name="points">The list of points to draw</param>
        /// <param name="indices">The list of vertex indices for triangle faces</param>
        /// <param name="values">The list of values, in meters per second that describe wind speed</param>
        /// <param name="min">The min speed in the model</param>
        /// <param name="max">The max speed in the model</param>
        /// <param name="boundingBox">The bounding box rectangular prism that we'll use to help find the object</param>
        public void SetData(IList<XYZ> points, IList<int> indices, IList<double> values, double min, double max, Utils.ColorData colorData, Outline boundingBox)
        {
            // Copies are taken so later changes to the caller's lists do not affect this mesh.
            this.positions = points.ToList();
            this.values = values.ToList();
            this.indices = indices.ToList();
            this.colorData = colorData;
            this.minValue = min;
            this.maxValue = max;

            this.boundingBox = boundingBox;

            // Clearing bandColors forces the band table to be rebuilt from the new colorData on
            // the next generation.
            this.needsTransparency = false;
            this.useFlatColor = false;
            this.bandColors = null;
            this.colorsDirty = false;
            // New geometry: dirty makes GenerateBuffers recreate index buffers, format and effect.
            this.dirty = true;
        }
        public void UpdateValues(IList<double> values, double min, double max, Utils.ColorData colorData)
        {
            this.values = values.ToList();
            this.colorData = colorData;
            this.minValue = min;
            this.maxValue = max;
            this.bandColors = null;
            // Only colours change, so the index buffers are reused when still valid.
            this.colorsDirty = true;
        }

        /// <summary>
        /// Sets all the drawing properties for the solid shape
        /// </summary>
        /// <param name="points">The list of points to draw</param>
        /// <param name="indices">The list of vertex indices for triangle faces</param>
        /// <param name="boundingBox">The bounding box rectangular prism that we'll use to help find the object</param>
        public void SetData(IList<XYZ> points, IList<int> indices, Color color, uint transparencyLevel, Outline boundingBox, int id = int.MaxValue)
        {
            this.positions = points.ToList();
            this.indices = indices.ToList();

            // Flat colour: every vertex gets this colour; values are not needed.
            flatColor = new ColorWithTransparency((uint)color.Red, (uint)color.Green, (uint)color.Blue, transparencyLevel);
            useFlatColor = true;

            this.boundingBox = boundingBox;
            this.ID = id;

            // Route transparent-colored geometry through Revit's transparent
            // pass and skip it in the normal opaque pass.
            needsTransparency = transparencyLevel != 0u;
            dirty = true;
        }

        /// <summary>
        /// Maps a value to a normalized and scaled integer between 0 and 255
        /// </summary>
        /// <param name="v">Value to normalize</param>
        /// <returns>A value that is normalized and scaled between 0 and 255</returns>
        public uint ValueToNormalizedValue(double v)
        {
            // Equal min and max would divide by zero, so the range becomes 1. Example: min 2, max
            // 4, v 3 gives 255*1/2 = 127.
            double range = AnalysisUtils.AlmostEqual(maxValue, minValue) ? 1.0 : maxValue - minValue;
            // The result is clamped below to 0..255.
            int scaledValue = (int)(255.0 * (v - minValue) / range);

            if (scaledValue < 0)
            {
                return 0;
            }
            if (scaledValue > 255)
            {
                return 255u;
            }
            return (uint)scaledValue;
        }

        // Index of the color band that contains v — the last band whose lower
        // limit is <= v (clamps to the highest band above max).
        private int BandIndex(double v)
        {
            // Band 0 is the fallback for values below every lower limit; LowerLimits[0] is never
            // checked.
            int idx = 0;
            for (int i = 1; i < colorData.Colors.Length; i++)
            {
                // Assumes LowerLimits ascend; the scan stops at the first limit above v. Example:
                // limits 0,5,10 and v 7 give band 1.
                if (v < colorData.LowerLimits[i]) break;
                idx = i;
            }
            return idx;
        }

        // Build a mask-stamped per-band lookup table for nearest interpolation.
        // Returns null when colorData is missing or not nearest-interpolated.
        private ColorWithTransparency[] BandColors(uint mask)
        {
            if (colorData == null
                || colorData.Interpolation != Utils.ColorData.InterpolationTypes.Nearest)
                return null;

            var bands = new ColorWithTransparency[colorData.Colors.Length];
            for (int i = 0; i < bands.Length; i++)
            {
                bands[i] = new ColorWithTransparency(
                    (uint)colorData.Colors[i].Red,
                    (uint)colorData.Colors[i].Green,
                    (uint)colorData.Colors[i].Blue,
                    mask);
            }
            return bands;
        }

        /// <summary>
        /// Converts a value into its normalized color.
        /// </summary>
        public ColorWithTransparency MpsToColor(double v, uint mask)
        {
            // The last band always uses its own colour, since there is no next band to blend
            // towards.
            var n = colorData.Colors.Length;
            int band = BandIndex(v);

            bool nearest = colorData.Interpolation == Utils.ColorData.InterpolationTypes.Nearest
                || band + 1 >= n;
            if (nearest)
            {
                var c = colorData.Colors[band];
                return new ColorWithTransparency(
                    (uint)c.Red, (uint)c.Green, (uint)c.Blue, mask);
            }

            // Smooth: linear lerp between band and band+1.
            double lo = colorData.LowerLimits[band];
            double hi = colorData.LowerLimits[band + 1];
            // Equal or descending limits give t = 0 so no division by zero occurs. Example: lo 5,
            // hi 10, v 7 gives t 0.4.
            double t = hi > lo
                ? System.Math.Clamp((v - lo) / (hi - lo), 0.0, 1.0)
                : 0.0;
            var c0 = colorData.Colors[band];
            var c1 = colorData.Colors[band + 1];
            uint r = LerpChannel(c0.Red, c1.Red, t);
            uint g = LerpChannel(c0.Green, c1.Green, t);
            uint b = LerpChannel(c0.Blue, c1.Blue, t);
            return new ColorWithTransparency(r, g, b, mask);
        }

        private static byte LerpChannel(byte from, byte to, double t)
        {
            // Rounds rather than truncates. Example: 100 to 200 at t 0.4 gives 140.
            return (byte)System.Math.Round(from + (to - from) * t);
        }

        /// <summary>
        /// Actually generates drawable data
        /// </summary>
        public void GenerateData()
        {
            if (!NeedsUpdate())
                return;

            // The stopwatch is created only when profiling is on; finally records the time even if
            // generation throws.
            var timer = DirectContext3DProfile.Enabled ? System.Diagnostics.Stopwatch.StartNew() : null;
            int processed = 0;
            try
            {
                processed = GenerateBuffers();
            }
            finally
            {
                if (timer != null)
                    DirectContext3DProfile.Add(timer.Elapsed.TotalMilliseconds, processed);
            }
        }

        /// <summary>
        /// Returns the number of vertices written, or 0 when nothing was built.
        /// </summary>
        private int GenerateBuffers()
        {
            // Early returns leave dirty set and the old buffers in place.
            if (positions == null || positions.Count == 0)
                return 0;
            // Flat-color items (direct shapes with colorData) - values may be empty.
            if (!useFlatColor)
            {
                if (values == null || values.Count == 0)
                {
                    colorsDirty = false;
                    return 0;
                }
            }
            // Analysis data needs exactly one value per position.
            if (!useFlatColor && positions.Count != values.Count)
            {
                colorsDirty = false;
                return 0;
            }

            if (indices.Count == 0)
                return 0;
            var triangles = indices;
            int triangleCount = triangles.Count;
            if (triangleCount == 0)
            {
                return 0;
            }
            // A count that is not a multiple of 3 is not a triangle list and nothing is built.
            if (triangleCount % 3 != 0)
            {
                return 0;
            }

            // dirty==true: new geometry. Recreate everything.
            // dirty==false && GPU objects missing: recreate everything.
            // dirty==false && GPU objects valid: color-only update. Reuse
            // vertex format / effect instance / index buffers and only
            // rebuild the color vertex buffer.
            bool recreateBuffers = dirty || !GeometryBuffersUsable();

            primitiveCount = triangleCount / 3;
            vertexBufferCount = positions.Count;
            indexBufferCount = IndexTriangle.GetSizeInShortInts() * primitiveCount;

            // With nearest interpolation the band table is built once and reused; with smooth
            // interpolation it stays null and each vertex is blended.
            if (bandColors == null) bandColors = BandColors(0u);

            int vertexArraySize = VertexPositionColored.GetSizeInFloats() * vertexBufferCount;
            // The vertex buffer is always rebuilt, even for colour-only updates.
            vertexBuffer = new VertexBuffer(vertexArraySize);
            vertexBuffer.Map(vertexArraySize);
            // Each triangle has an array of 3 indicies we can use to extract that triangles vertex
            // It's cheaper for us to give the idices directly rather than give and index lookup for each vertex

            // For triangles, each triangle has 3 indices, one for each vertex in the triangle
            // Every index corresponds to 1 vertex (not all points in grid)
            // Index buffer takes the form: Tri-0-vertex-0, Tri-0-vertex-1, Tri-0-vertex-2, Tri-1-vertex-0, ...


            VertexStreamPositionColored stream = vertexBuffer.GetVertexStreamPositionColored();

            for (int i = 0; i < positions.Count; i++)
            {
                if (useFlatColor)
                {
                    stream.AddVertex(new VertexPositionColored(positions[i], flatColor));
                }
                else
                {
                    var color = bandColors != null
                        ? bandColors[BandIndex(values[i])]
                        : MpsToColor(values[i], 0u);
                    stream.AddVertex(new VertexPositionColored(positions[i], color));
                }
            }

            vertexBuffer.Unmap();

            // Colour-only path: existing index buffers, format and effect are still valid and are
            // kept.
            if (!recreateBuffers)
            {
                colorsDirty = false;
                return vertexBufferCount;
            }

            // Tiered buffer creation
            // This is done to ensure we don't exceed underlying bounds for draw calls
            // Each Index Buffer in the list needs to be drawn with a seperate draw call
            int idx = 0;
            int triCount = 0;

            indexBufferData = new List<PerIndexBufferOptions>();
            // Indices are split into chunks of at most 65535 per buffer, each drawn with its own
            // call. A chunk size that is not a multiple of 3 can leave a triangle split across
            // chunks, and the split triangle is skipped by the bounds check.
            for (int i = 0; i < triangles.Count; i += UInt16.MaxValue) //65535
            {
                // The current number of indices
                int indexCount = System.Math.Min(triangles.Count - idx, UInt16.MaxValue);

                // Create a new index buffer, and set it to the size of indicies that will be in it
                IndexBuffer indexBuffer = new IndexBuffer(indexCount);

                // Map the buffer to ensure we can write data to it
                indexBuffer.Map(indexCount);

                // Populate the index buffer data
                IndexStreamTriangle streamTriangle = indexBuffer.GetIndexStreamTriangle();

                for (int j = 0; j < indexCount; j += 3)
                {
                    // Skips a trailing partial triangle instead of reading past the list.
                    if (j + idx + 2 < triangles.Count)
                    {
                        streamTriangle.AddTriangle(new IndexTriangle(
                            triangles[j + idx],
                            triangles[j + idx + 1],
                            triangles[j + idx + 2]));
                        triCount++;
                    }
                }

                // Free the buffer
                indexBuffer.Unmap();

                // Add it to the collection of index buffer data
                indexBufferData.Add(new PerIndexBufferOptions()
                {
                    Buffer = indexBuffer,
                    Start = idx,
                    Count = indexCount,
                    Primitives = triCount,
                });

                // Counted per buffer, so it is reset before the next chunk.
                triCount = 0;
                idx += indexCount;
            }

            // Create our vertex format and effect instance
            vertexFormat = new VertexFormat(VertexFormatBits.PositionColored);
            effectInstance = new EffectInstance(VertexFormatBits.PositionColored);

            // Cleared last, only after every GPU object exists.
            dirty = false;
            colorsDirty = false;
            return vertexBufferCount;
        }

        /// <summary>
        /// Draws to the document
        /// </summary>
        public void Draw(bool transparentPass)
        {
            // If we can't draw, bail out - no use drawing something that won't show.
            if (transparentPass != needsTransparency)
                return;

            // Mismatched-pass items return above, so each mesh is generated only in the pass that
            // draws it.
            GenerateData();

            // Generation can leave the data unbuilt, for example with empty or mismatched input,
            // so drawing is skipped.
            if (NeedsUpdate())
                return;

            if (indexBufferData == null || indexBufferData.Count == 0)
                return;

            for (int i = 0; i < indexBufferData.Count; i++)
            {
                DrawContext.FlushBuffer(
                    vertexBuffer,
                    vertexBufferCount,
                    indexBufferData[i].Buffer,
                    indexBufferData[i].Count,
                    vertexFormat,
                    effectInstance,
                    PrimitiveType.TriangleList,
                    0,
                    indexBufferData[i].Primitives
                );
            }
        }

        // Contains properties for a single index buffer
        private class PerIndexBufferOptions
        {
            // The first index in the buffer
            public int Start;

            // The number of indices in the buffer
            public int Count;

            // The number of triangles in the buffer
            public int Primitives;

            // The index buffer
            public IndexBuffer Buffer;
        }
    }
}
