/*
 * Turns GLB binary content into triangle vertex arrays and a bounding outline stored in a
 * CacheEntry for DirectContext3D drawing. Three entry points share one pipeline. LoadFromUrl and
 * LoadFromTiledRepresentation fetch bytes through a service from the document's application, and
 * LoadFromFile reads a path; the bytes are then parsed into MeshData. ProcessMeshes scales the
 * points into feet, flattens each mesh into interleaved 7-float vertices with a packed color, and
 * accumulates the bounds. The two document-based paths also read GeoScale/GeoScaleZ properties and
 * pass the finished vertex arrays to an analysis geometry collector. Failures are logged and
 * reported through LoadError, usually with an inverted outline, rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaAnalysis;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Pure logic class for loading GLB data from URLs or files.
    /// Handles parsing and conversion to VertexData for DirectContext3D rendering.
    /// </summary>
    internal class GLBLoader
    {
        // Constants
        private const int DefaultFloatsPerVertex = 7;  // 3 position + 3 normal + 1 color
        /// <summary>
        /// Fraction of full brightness used in both directions: an average channel above 0.95 × 255
        /// = 242.25 is darkened, and one below 0.05 × 255 = 12.75 is lifted.
        /// </summary>
        private const float DefaultColorThreshold = 0.95f;
        /// <summary>
        /// Multiplier applied to each channel of a too-bright color, so a channel of 250 becomes
        /// 200.
        /// </summary>
        private const float DarkenFactor = 0.8f;
        /// <summary>
        /// Floor applied to each channel of a too-dark color: 255 × 0.15 = 38.25, which truncates
        /// to 38 when cast back to byte.
        /// </summary>
        private const float BrightenFactor = 0.15f;
        private const float MinColorValue = 0.05f;
        private const int DefaultTimeoutMinutes = 5;

        // Conversion factor: 1 meter = 3.28084 feet
        private static readonly double s_metersToFeet = UnitUtils.ConvertToInternalUnits(1, UnitTypeId.Meters);

        public GLBLoader()
        {
        }

        #region HTTP Download

        /// <summary>
        /// Returns null when the document is null, when the service cannot be obtained, or when it
        /// has no content for the link. Callers treat null as "nothing to load", not as a parse
        /// error.
        /// </summary>
        private byte[] GetGLBRawDataByLink(Document doc, string glbUrl)
        {
            if (doc == null)
            {
                return null;
            }

            IFormaConnectedUIProvider service = doc.Application?.GetInternalExtendedApiService<IFormaConnectedUIProvider>();

            if (service == null)
            {
                return null;
            }

            // The null-conditional means a missing cached representation also yields null instead
            // of throwing.
            return service.GetCachedRepresentationContent(doc, glbUrl)?.Bytes;
        }

        #endregion

        #region GLB Parsing
        /// <summary>
        /// Parses raw GLB bytes into meshes. On a parse failure it marks the caller's entry through
        /// ref with LoadError and an inverted outline, then returns null. A non-null result may
        /// still be an empty list.
        /// </summary>
        private List<MeshData> GetMeshesByGLBRawData(byte[] glbRawData, ref CacheEntry ce)
        {
            // Parse GLB
            Reader reader = new Reader();
            // A debug-mode flag decides whether the parser may attempt to repair malformed GLB
            // input before giving up.
            bool fixGLB = Application.IsDebugModeSet("EnableTryFixGLBFile");
            if (!reader.ParseGLB(glbRawData, fixGLB))
            {
                Application.PostInHouseDbgWarn("GLBLoader: Failed to parse GLB from URL.", "Sam Example", "03/30/2026", 85);
                ce.LoadError = true;
                ce.Outline = CreateInvalidOutline();
                return null;
            }

            // Get meshes
            return reader.GetMeshes(true);
        }

        /// <summary>
        /// Hands the already built vertex arrays to the analysis geometry collector, keyed by the
        /// data element's id string. It must run after ProcessMeshes has filled ce.Draws, or an
        /// empty list is cached.
        /// </summary>
        private void SaveDataForAnalysis(Document doc, ExternalDataType data, CacheEntry ce)
        {
            IFormaAnalysisScenarioGeometryCollector service = doc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
            if (service != null)
            {
                string modelType = data.GetProperty("ScenarioModelType");
                RepresentationType repType = RepresentationType.Terrain;
                // A property value containing "tile" or "terrain", in any case, is stored as
                // Terrain. Everything else is stored as Default. A missing property is treated as
                // an empty value and so is stored as Default.
                string lowerType = (modelType ?? string.Empty).ToLower();
                if (!lowerType.Contains("tile") && !lowerType.Contains("terrain"))
                {
                    repType = RepresentationType.Default;
                }

                // Each draw contributes its interleaved 7-float array unchanged, in the same order
                // as ce.Draws.
                service.CacheRepresentation(doc, data.Id.ToString(), repType, ce.Draws.Select(i => i.VertexData).ToList());
            }
        }

        /// <summary>
        /// Load GLB from HTTP URL
        /// </summary>
        internal CacheEntry LoadFromUrl(Document doc, ExternalDataType data)
        {
            // The data source string is used directly as the link passed to the cached-content
            // lookup.
            var dataSource = data.DataSource;
            var entry = new CacheEntry { DataSource = dataSource };
            try
            {
                byte[] glbRawData = GetGLBRawDataByLink(doc, dataSource);
                if (glbRawData == null)
                {
                    // When no bytes are available, the entry is returned as constructed: this path
                    // neither sets LoadError nor assigns an outline.
                    return entry;
                }

                // FileSize records the GLB byte count. LastWriteTimeUtc records the moment of
                // loading, not any modification time of the remote content.
                entry.FileSize = glbRawData.Length;
                entry.LastWriteTimeUtc = DateTime.UtcNow;
                
                List<MeshData> meshes = GetMeshesByGLBRawData(glbRawData, ref entry);
                if (meshes == null)
                {
                    return entry;
                }
                
                // Either value is 0.0 when its property is absent or unusable, which makes
                // ProcessMeshes fall back to the meters-to-feet factor for that axis group.
                double geoScale = GetGeoScale(data);
                double geoScaleZ = GetGeoScaleZ(data);
                ProcessMeshes(meshes, ref entry, geoScale, geoScaleZ);
                entry.GeoScale = geoScale;

                // LoadError is cleared even if no mesh had triangles; in that case the outline set
                // by ProcessMeshes is the inverted marker.
                entry.LoadError = false;

                SaveDataForAnalysis(doc, data, entry);
                return entry;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn("GLBLoader: Failed to load " + dataSource + ": " + ex.Message, "Sam Example", "03/30/2026", 144);
                entry.LoadError = true;
                entry.Draws.Clear();
                entry.Outline = CreateInvalidOutline();
                return entry;
            }
        }

        /// <summary>
        /// Reads the horizontal scale from the "GeoScale" property, parsed with the invariant
        /// culture and float styles. "0.3048" and "3e-1" both parse, while a comma decimal such as
        /// "0,3048" fails. Missing, empty, unparsable, zero or negative values all return 0.0, the
        /// "not set" signal.
        /// </summary>
        internal static double GetGeoScale(ExternalDataType data)
        {
            IDictionary<string, string> props = data.GetPropertiesInformation();
            string geoScaleStr;
            double geoScale;
            if (props.TryGetValue("GeoScale", out geoScaleStr)
                && !string.IsNullOrEmpty(geoScaleStr)
                && double.TryParse(geoScaleStr, NumberStyles.Float, CultureInfo.InvariantCulture, out geoScale)
                && geoScale > 0)
            {
                return geoScale;
            }

            return 0.0;
        }

        /// <summary>
        /// Same rules as GetGeoScale, applied to the "GeoScaleZ" property, so vertical scale can
        /// differ from horizontal scale.
        /// </summary>
        internal static double GetGeoScaleZ(ExternalDataType data)
        {
            IDictionary<string, string> props = data.GetPropertiesInformation();
            string geoScaleStr;
            double geoScale;
            if (props.TryGetValue("GeoScaleZ", out geoScaleStr)
                && !string.IsNullOrEmpty(geoScaleStr)
                && double.TryParse(geoScaleStr, NumberStyles.Float, CultureInfo.InvariantCulture, out geoScale)
                && geoScale > 0)
            {
                return geoScale;
            }

            return 0.0;
        }

        /// <summary>
        /// Load GLB from parsed tiled representation.
        /// Downloads and concatenates all tile data with grid offsets.
        /// </summary>
        internal CacheEntry LoadFromTiledRepresentation(Document doc, ExternalDataType data, ScenarioRepresentation tiledRepresentation)
        {
            var entry = new CacheEntry { DataSource = data.DataSource };
            // A null representation, a null tile list or an empty tile list fails immediately with
            // an inverted outline, without contacting the service.
            if (tiledRepresentation == null || tiledRepresentation.Tiles == null || tiledRepresentation.Tiles.Count == 0)
            {
                entry.LoadError = true;
                entry.Outline = CreateInvalidOutline();
                return entry;
            }

            List<MeshData> allMeshes = new List<MeshData>();
            long totalGlbSize = 0;
            foreach(var tile in tiledRepresentation.Tiles)
            {
                // Tiles without a location are skipped without logging.
                if (!string.IsNullOrEmpty(tile.Location))
                {
                    try
                    {
                        var glbRawData = GetGLBRawDataByLink(doc, tile.Location);
                        if (glbRawData == null)
                        {
                            Application.PostInHouseDbgInfo("Failed to get representation content.", "Sam Example", "01/18/2026", 226);
                            continue;
                        }
                        totalGlbSize += glbRawData.Length;

                        // Every tile shares the same entry. A tile that fails to parse sets
                        // LoadError and an inverted outline, and both are overwritten later if any
                        // other tile produces meshes.
                        var currentMeshes = GetMeshesByGLBRawData(glbRawData, ref entry);
                        if (currentMeshes == null || currentMeshes.Count == 0)
                        {
                            continue;
                        }

                        // Calculate offset using tiled representation grid parameters
                        double offsetX = tiledRepresentation.GridDimensions.X * (tile.GridIndexX + 0.5) + tiledRepresentation.GridOffset.X;
                        // Each tile is centered in its grid cell and shifted by the grid offset.
                        // Example: GridDimensions.X = 100, GridIndexX = 2 and GridOffset.X = -250
                        // give 100 × 2.5 − 250 = 0.
                        double offsetY = tiledRepresentation.GridDimensions.Y * (0.5 + tile.GridIndexY) + tiledRepresentation.GridOffset.Y;
                        // Z has no half-cell term; it is the tile's own elevation plus the grid's
                        // Z offset.
                        double offsetZ = tile.ElevationOffset + tiledRepresentation.GridOffset.Z;

                        // Apply offset translation (not scaling) to each mesh
                        Transform translation = Transform.CreateTranslation(new XYZ(offsetX, offsetY, offsetZ));
                        
                        // Points are translated here, before ProcessMeshes scales them. The
                        // offsets are therefore in the GLB's own units and get multiplied by the
                        // scale factors along with the geometry.
                        foreach (var mesh in currentMeshes)
                        {
                            for (int i = 0; i < mesh.Points.Count; i++)
                            {
                                mesh.Points[i] = translation.OfPoint(mesh.Points[i]);
                            }
                            
                            allMeshes.Add(mesh);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one tile is logged, and the loop continues with the
                        // remaining tiles.
                        Application.PostInHouseDbgWarn("GLBLoader: Error processing tile " + tile.Location + ": " + ex.Message, "Sam Example", "03/30/2026", 256);
                    }
                }
            }
            
            // Reached when every tile was skipped, failed, or yielded no meshes.
            if (allMeshes.Count == 0)
            {
                entry.LoadError = true;
                entry.Outline = CreateInvalidOutline();
                return entry;
            }
            
            try
            {
                double geoScale = GetGeoScale(data);
                double geoScaleZ = GetGeoScaleZ(data);
                ProcessMeshes(allMeshes, ref entry, geoScale, geoScaleZ);
                entry.GeoScale = geoScale;
                // FileSize is the total byte count of the tiles whose content was obtained,
                // including tiles that later failed to parse.
                entry.FileSize = totalGlbSize;
                entry.LastWriteTimeUtc = DateTime.UtcNow;

                entry.LoadError = false;

                SaveDataForAnalysis(doc, data, entry);
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn("Failed to load tiled representation " + data.DataSource + ": " + ex.Message, "Sam Example", "03/30/2026", 283);
                entry.LoadError = true;
                entry.Draws.Clear();
                entry.Outline = CreateInvalidOutline();
                return entry;
            }
            
            return entry;
        }

        /// <summary>
        /// Load GLB from local file
        /// </summary>
        internal CacheEntry LoadFromFile(string filePath)
        {
            var entry = new CacheEntry { DataSource = filePath };
            try
            {
                // Relative paths resolve against the process's current directory, as with any
                // FileInfo.
                var fileInfo = new FileInfo(filePath);
                if (!fileInfo.Exists)
                {
                    // A missing file sets LoadError but leaves the outline unassigned, unlike the
                    // parse-failure path below.
                    entry.LoadError = true;
                    return entry;
                }
                entry.FileSize = fileInfo.Length;
                entry.LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;

                // Parse GLB
                Reader reader = new Reader();
                bool fixGLB = Application.IsDebugModeSet("EnableTryFixGLBFile");
                // This overload parses directly from the path instead of from a byte array.
                if (!reader.ParseGLB(filePath, fixGLB))
                {
                    Application.PostInHouseDbgWarn("GLBLoader: Failed to parse GLB from file: " + filePath, "Sam Example", "03/30/2026", 319);
                    entry.LoadError = true;
                    entry.Outline = CreateInvalidOutline();
                    return entry;
                }

                // Get meshes
                List<MeshData> meshes = reader.GetMeshes(true);

                // Process meshes
                ProcessMeshes(meshes, ref entry);

                // ProcessMeshes was called without geo scales, so file loads always use the
                // meters-to-feet factor on every axis.
                entry.LoadError = false;
                return entry;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn("GLBLoader: Failed to load " + filePath + ": " + ex.Message, "Sam Example", "03/30/2026", 332);
                entry.LoadError = true;
                entry.Draws.Clear();
                entry.Outline = CreateInvalidOutline();
                return entry;
            }
        }
        #endregion

        #region Mesh Processing

        /// <summary>
        /// Create an invalid outline marker
        /// </summary>
        internal static Outline CreateInvalidOutline()
        {
            // The minimum exceeds the maximum on every axis (1e20 versus -1e20), so the box
            // encloses no point and serves as a marker for "no valid geometry".
            XYZ invalidMin = new XYZ(1e20, 1e20, 1e20);
            return new Outline(invalidMin, -invalidMin);
        }

        /// <summary>
        /// Rebuilds ce.Draws from the meshes, one draw per mesh that yields vertex data, and tracks
        /// shared bounds across all of them. If no triangle contributed a point, the minima stay
        /// infinite and the outline becomes the inverted marker. Points are scaled in place, so
        /// passing the same mesh list twice would scale them twice.
        /// </summary>
        private void ProcessMeshes(List<MeshData> meshes, ref CacheEntry ce, double geoScale = 0.0, double geoScaleZ = 0.0)
        {
            if (meshes == null || meshes.Count == 0)
            {
                ce.Outline = CreateInvalidOutline();
                return;
            }

            // Clearing first keeps earlier draws on the entry from mixing with the new ones.
            ce.Draws.Clear();

            // Initialize bounds
            double minX = double.PositiveInfinity;
            double minY = double.PositiveInfinity;
            double minZ = double.PositiveInfinity;
            double maxX = double.NegativeInfinity;
            double maxY = double.NegativeInfinity;
            double maxZ = double.NegativeInfinity;

            // Fall back to 1 meter = s_metersToFeet if not set.
            double scaleFactorXY = (geoScale > 0.0) ? geoScale : s_metersToFeet;
            // A positive scale is taken as-is; otherwise 1 meter is assumed, so a coordinate of 10
            // becomes about 32.81 feet.
            double scaleFactorZ = (geoScaleZ > 0.0) ? geoScaleZ : s_metersToFeet;

            foreach (var mesh in meshes)
            {
                // Meshes without triangles are skipped before scaling, so their points are neither
                // converted nor counted in the bounds.
                if (mesh.Triangles == null || mesh.Triangles.Count == 0)
                {
                    continue;
                }

                // Convert to feet unit.
                ConvertUnits(mesh, scaleFactorXY, scaleFactorZ);

                // Create color (gray) from the provided color or use default
                Color meshColor = new Color(128, 128, 128);

                // Create vertex data
                float[] vData = CreateVertexDataFromMesh(mesh, meshColor, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);

                // A null array comes back when the mesh has no points list.
                if (vData != null && vData.Length > 0)
                {
                    // Add MeshDraw with vertex data

                    MeshDraw draw = new MeshDraw
                    {
                        PrimType = PrimitiveType.TriangleList,
                        VertexData = vData,
                        VertexCount = mesh.Triangles.Count
                    };
                    // VertexCount equals the index count, because every index becomes one
                    // non-indexed vertex of 7 floats in VertexData.
                    ce.Draws.Add(draw);
                }
            }

            // Set outline after processing all meshes
            ce.Outline = (double.IsInfinity(minX) || double.IsInfinity(minY) || double.IsInfinity(minZ))
                ? CreateInvalidOutline()
                : new Outline(new XYZ(minX, minY, minZ), new XYZ(maxX, maxY, maxZ));
        }

        // need to Convert units to Feet other mesh.Points points will be wrong (ex. infinity, large coordinate)
        private static void ConvertUnits(MeshData mesh, double scaleFactorXY, double scaleFactorZ)
        {
            // Overwrites each point in the caller's mesh; X and Y share one factor, and Z uses its
            // own.
            for (int i = 0; i < mesh.Points.Count; ++i)
            {
                XYZ p = mesh.Points[i];
                mesh.Points[i] = new XYZ(p.X * scaleFactorXY, p.Y * scaleFactorXY, p.Z * scaleFactorZ);
            }
        }

        /// <summary>
        /// The cross product of (v1−v0) and (v2−v0) follows the right-hand rule, so
        /// counter-clockwise winding seen from above gives +Z. Example: (0,0,0), (1,0,0), (0,1,0)
        /// gives (0,0,1).
        /// </summary>
        private static XYZ CalculateFaceNormal(XYZ v0, XYZ v1, XYZ v2)
        {
            // Cross product of edges
            XYZ edge1 = v1 - v0;
            XYZ edge2 = v2 - v0;
            XYZ normal = edge1.CrossProduct(edge2);

            if (!normal.IsZeroLength())
            {
                return normal.Normalize();
            }

            // Degenerate triangles (collinear or repeated points) have a zero cross product, and
            // they get straight up as a substitute normal.
            return XYZ.BasisZ;
        }

        /// <summary>
        /// Create VertexData [X,Y,Z,NX,NY,NZ,Color] from mesh data.
        /// Converts triangle list to non-indexed vertex data with interleaved attributes.
        /// </summary>
        private float[] CreateVertexDataFromMesh(MeshData mesh, Color defaultColor,
            ref double minX, ref double minY, ref double minZ,
            ref double maxX, ref double maxY, ref double maxZ)
        {
            if (mesh.Points == null || mesh.Triangles == null || mesh.Triangles.Count == 0)
            {
                return null;
            }

            // One output vertex per index. For example, 36 indices give 36 vertices and 252
            // floats.
            var vertexCount = mesh.Triangles.Count;

            // Interleaved data: [x,y,z, nx,ny,nz, color] per vertex
            int dataSize = vertexCount * DefaultFloatsPerVertex;
            float[] vertexData = new float[dataSize];

            // Pack color into the stream as per-vertex attributes (matches legacy shader input)
            float packedColor = PackColorAsFloat(defaultColor);

            // Supplied normals are used only when their count matches the points, because they are
            // looked up with the same index as the position.
            bool hasNormals = mesh.Normals != null;
            if (hasNormals && mesh.Normals.Count != mesh.Points.Count)
            {
                Application.PostInHouseDbgWarn("GLBLoader: Normals provided but its count doesn't match Points!", "Sam Example", "03/30/2026", 465);

                // Normals that don't match the points are ignored,
                // so fall back to compute normals.
                hasNormals = false;
            }

            // Process triangles
            int vi = 0;
            for (int ti = 0; ti < mesh.Triangles.Count; ti += 3) // iterate as triangles
            {
                // A trailing group of one or two indices stops the loop. With 8 indices, triangles
                // start at 0 and 3, and at 6 the check 8 >= 8 ends it, so the last two vertex
                // slots stay zero.
                if ((ti + 2) >= mesh.Triangles.Count)
                {
                    Application.PostInHouseDbgWarn("GLBLoader: Triangle indices overflow detected, terminate iterating.", "Sam Example", "03/30/2026", 475);
                    break;
                }

                int i0 = (int)mesh.Triangles[ti];
                int i1 = (ti + 1) < mesh.Triangles.Count ? (int)mesh.Triangles[ti + 1] : i0; // fallback to first point
                int i2 = (ti + 2) < mesh.Triangles.Count ? (int)mesh.Triangles[ti + 2] : i0; // fallback to first point

                // Only upper bounds are checked here. An index at or past the point count skips
                // the triangle.
                if (i0 >= mesh.Points.Count || i1 >= mesh.Points.Count || i2 >= mesh.Points.Count)
                {
                    Application.PostInHouseDbgWarn("GLBLoader: Invalid vertex indices, skipping triangle.", "Sam Example", "03/30/2026", 487);
                    // Advancing by 21 floats keeps vi equal to ti × 7, so later triangles still
                    // land at their fixed slots; the skipped slots remain zero.
                    vi += 3 * DefaultFloatsPerVertex;
                    continue;
                }

                // Get vertices
                XYZ v0 = mesh.Points[i0];
                XYZ v1 = mesh.Points[i1];
                XYZ v2 = mesh.Points[i2];

                XYZ n0, n1, n2;
                if (hasNormals)
                {
                    n0 = mesh.Normals[i0];
                    n1 = mesh.Normals[i1];
                    n2 = mesh.Normals[i2];
                }
                else
                {
                    // Without usable normals, all three corners share the flat face normal, which
                    // gives faceted shading.
                    XYZ faceNormal = CalculateFaceNormal(v0, v1, v2);
                    n0 = n1 = n2 = faceNormal;
                }

                // Write interleaved vertex data for v0
                vertexData[vi++] = (float)v0.X;
                vertexData[vi++] = (float)v0.Y;
                vertexData[vi++] = (float)v0.Z;
                vertexData[vi++] = (float)n0.X;
                vertexData[vi++] = (float)n0.Y;
                vertexData[vi++] = (float)n0.Z;
                vertexData[vi++] = packedColor;

                // Write interleaved vertex data for v1
                vertexData[vi++] = (float)v1.X;
                vertexData[vi++] = (float)v1.Y;
                vertexData[vi++] = (float)v1.Z;
                vertexData[vi++] = (float)n1.X;
                vertexData[vi++] = (float)n1.Y;
                vertexData[vi++] = (float)n1.Z;
                vertexData[vi++] = packedColor;

                // Write interleaved vertex data for v2
                vertexData[vi++] = (float)v2.X;
                vertexData[vi++] = (float)v2.Y;
                vertexData[vi++] = (float)v2.Z;
                vertexData[vi++] = (float)n2.X;
                vertexData[vi++] = (float)n2.Y;
                vertexData[vi++] = (float)n2.Z;
                vertexData[vi++] = packedColor;

                // Update bounds
                minX = Math.Min(minX, Math.Min(v0.X, Math.Min(v1.X, v2.X)));
                minY = Math.Min(minY, Math.Min(v0.Y, Math.Min(v1.Y, v2.Y)));
                minZ = Math.Min(minZ, Math.Min(v0.Z, Math.Min(v1.Z, v2.Z)));
                maxX = Math.Max(maxX, Math.Max(v0.X, Math.Max(v1.X, v2.X)));
                maxY = Math.Max(maxY, Math.Max(v0.Y, Math.Max(v1.Y, v2.Y)));
                maxZ = Math.Max(maxZ, Math.Max(v0.Z, Math.Max(v1.Z, v2.Z)));
            }

            // The array length always equals the index count × 7, regardless of skipped or
            // truncated triangles.
            return vertexData;
        }

        /// <summary>
        /// Pack a Color into a 32-bit ARGB integer, then reinterpret as float.
        /// Format: 0xAARRGGBB (alpha in highest byte)
        /// Reinterprets raw bits without type conversion.
        /// </summary>
        private static float PackColorAsFloat(Color color)
        {
            byte r = color.Red;
            byte g = color.Green;
            byte b = color.Blue;

            // Calculate average brightness
            float brightness = (r + g + b) / 3.0f;

            // Contrast adjustment: scale down too-bright colors, lift too-dark colors
            if (brightness > DefaultColorThreshold * 255)
            {
                // Example: white (255,255,255) averages above 242.25 and becomes (204,204,204).
                r = (byte)(r * DarkenFactor);
                g = (byte)(g * DarkenFactor);
                b = (byte)(b * DarkenFactor);
            }
            else if (brightness < (1 - DefaultColorThreshold) * 255)
            {
                // Each channel is raised to at least 38.25 and truncated by the cast, so black
                // (0,0,0) becomes (38,38,38). The default gray of 128 falls between both
                // thresholds and stays unchanged.
                r = (byte)Math.Max(r, 255 * BrightenFactor);
                g = (byte)Math.Max(g, 255 * BrightenFactor);
                b = (byte)Math.Max(b, 255 * BrightenFactor);
            }

            // Pack as 32-bit ARGB: 0xAARRGGBB
            uint alpha = 255u << 24;
            // For gray 128 the channels pack to 0xFF808080, with alpha fixed at fully opaque.
            uint red = (uint)r << 16;
            uint green = (uint)g << 8;
            uint blue = b;
            uint packed = alpha | red | green | blue;

            // Reinterpret bits as float (like C++ reinterpret_cast)
            byte[] bytes = BitConverter.GetBytes(packed);
            // The float carries the exact 32 bits of the packed integer, so the consumer must read
            // those bits back rather than use the numeric float value.
            return BitConverter.ToSingle(bytes, 0);
        }

        #endregion
    };
}
