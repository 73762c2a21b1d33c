/*
 * Turns parcel JSON, fetched from a cached scenario representation for network sources or read
 * from a local file, into a coloured line-list draw and a bounding outline stored on a CacheEntry.
 * Load picks the source, then LoadFromUrl or LoadFromFile fill size and time fields and hand the
 * text to ParseJson. ParseJson deserializes parcels and rewrites their coordinates in place with
 * ApplyTransform. It then builds closed boundary rings and, where the terrain lookup yields
 * meshes, clamps them to terrain. Both paths map points back through the inverse transform before
 * CreateVertexDataFromPolyline packs vertices and grows the outline. The transformed parcels are
 * also written to the model-space snapshot keyed by the data source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.FCC.SketchSelection;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Loads FormaJSON parcel data. Produces parcel outline line geometry and its outline.
    /// </summary>
    internal class FormaJSONDataLoader : IFormaDataLoader
    {
        private const string SourceFilePath = "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\CoordinationModel\\CoordinationModelDB\\FormaDataLoader.cs";

        /// <summary>
        /// True only when the data's "ScenarioModelType" property maps to the FormaData type; a
        /// null data object passes a null property value to the converter.
        /// </summary>
        public bool CanHandle(ExternalDataType data)
        {
            return ScenarioModelTypes.ToScenarioModelType(
                data?.GetProperty("ScenarioModelType")) == SupportedDataType.FormaData;
        }

        /// <summary>
        /// Returns the cached representation text for the URL through the connected UI provider
        /// service. A null document yields an empty string, while a missing provider or missing
        /// cached content yields null, and callers treat both the same way.
        /// </summary>
        private string GetJsonStringRawData(Document doc, string repUrl)
        {
            if (doc is null)
                return string.Empty;

            var uiProvider = doc.Application?
                .GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (uiProvider is null)
                return null;

            var cachedContent = uiProvider.GetCachedRepresentationContent(doc, repUrl);
            return cachedContent?.String;
        }

        /// <summary>
        /// Each vertex takes four floats: x, y and z coordinates followed by one float holding the
        /// packed colour.
        /// </summary>
        private const int DefaultFloatsPerVertex = 4; // x, y, z, color

        /// <summary>
        /// Writes the points as consecutive vertices that all share one packed colour, and widens
        /// the caller's outline by every point. For three points the array holds 12 floats. An
        /// empty point list returns null rather than an empty array.
        /// </summary>
        private float[] CreateVertexDataFromPolyline(IList<XYZ> pts, Color color, ref Autodesk.Revit.DB.Outline outline)
        {
            float pColor = LoaderUtils.PackColorAsFloat(color);
            float[] vertexData = new float[pts.Count * DefaultFloatsPerVertex];
            int idx = 0;
            foreach (var pt in pts)
            {
                vertexData[idx++] = (float)pt.X;
                vertexData[idx++] = (float)pt.Y;
                vertexData[idx++] = (float)pt.Z;
                vertexData[idx++] = pColor;
                outline.AddPoint(new XYZ(pt.X, pt.Y, pt.Z));
            }

            if (vertexData.Length == 0)
                return null;
            return vertexData;
        }

        /// <summary>
        /// Rewrites boundary and hole coordinates in place, scaling each flat x,y pair and then
        /// mapping it through the transform at z = 0. The resulting Z is discarded. With geoScale
        /// 2, the pair (3, 4) becomes (6, 8) before the transform is applied. An odd trailing value
        /// fails the i + 1 bound, so it is left untouched.
        /// </summary>
        private void ApplyTransform(List<Parcel> parcels, Transform initTrf, double geoScale)
        {
            foreach (Parcel parcel in parcels)
            {
                List<double> boundaryPts = parcel.Boundary?.Polyline?.Points;
                if (boundaryPts is not null)
                {
                    // 2D version, not apply height
                    for (int i = 0; i + 1 < boundaryPts.Count; i += 2)
                    {
                        double x = boundaryPts[i] * geoScale;
                        double y = boundaryPts[i + 1] * geoScale;
                        if (initTrf is not null)
                        {
                            XYZ pt = initTrf.OfPoint(new XYZ(x, y, 0));
                            boundaryPts[i] = pt.X;
                            boundaryPts[i + 1] = pt.Y;
                        }
                        else
                        {
                            boundaryPts[i] = x;
                            boundaryPts[i + 1] = y;
                        }
                    }
                }

                List<List<double>> holes = parcel.Holes;
                if (holes is not null)
                {
                    foreach (List<double> hole in holes)
                    {
                        // 2D version, not apply height
                        for (int i = 0; i + 1 < hole.Count; i += 2)
                        {
                            double x = hole[i] * geoScale;
                            double y = hole[i + 1] * geoScale;
                            if (initTrf is not null)
                            {
                                XYZ pt = initTrf.OfPoint(new XYZ(x, y, 0));
                                hole[i] = pt.X;
                                hole[i + 1] = pt.Y;
                            }
                            else
                            {
                                hole[i] = x;
                                hole[i + 1] = y;
                            }
                        }
                    }
                }
            }
        }

        private void ParseJson(Document doc, string jsonRawData, double geoScale
            , ExternalDataType data, ref CacheEntry ce)
        {
            // When there is no text, the stored snapshot is cleared and the method returns early,
            // leaving the entry's outline and draws unchanged.
            if (string.IsNullOrEmpty(jsonRawData))
            {
                FormaModelSpaceCacheHelper.Clear(doc, ce.DataSource, false);
                Application.PostInHouseDbgWarn("no content in jsonRawData .", "Jane Doe", "05/09/2026", 1069, SourceFilePath);
                return;
            }

            Outline outline = LoaderUtils.CreateInvalidOutline();
            // A JSON literal of null deserializes to null, so it is replaced with an empty list
            // and the steps below still run.
            List<Parcel> parcels = JsonSerializer.Deserialize<List<Parcel>>(jsonRawData)
                ?? new List<Parcel>();

            if (parcels.Count == 0)
            {
                Application.PostInHouseDbgWarn("no parcel inside the json file.", "Jane Doe", "05/09/2026", 1076, SourceFilePath);
            }

            Transform initTrf = Transform.Identity;
            // The entry's own data source takes precedence, and the ExternalDataType source is
            // used only if that is empty. This key selects the stored transform, and without a
            // stored transform the identity is used.
            string dataSource = !string.IsNullOrEmpty(ce?.DataSource)
                ? ce.DataSource : data?.DataSource ;
            if (FormaModelSpaceCacheHelper.TryGetTransform(doc, dataSource, out Transform t))
            {
                initTrf = t;
            }

            // Mutates the parcel objects themselves, so the snapshot written at the end holds the
            // transformed coordinates, not the raw JSON values.
            ApplyTransform(parcels, initTrf, geoScale);

            var segments = new List<IList<UV>>(parcels.Count);
            foreach (Parcel parcel in parcels)
            {
                Polyline2D boundary = parcel.Boundary?.Polyline;
                // At least four doubles, that is two points, are needed to form a segment. Parcels
                // below that are skipped.
                if (boundary is null || boundary.Points is null || boundary.Points.Count < 4)
                    continue;

                int n = boundary.Points.Count / 2;
                var pts = new List<UV>(n+1);
                for (int i = 0; i < n; i++)
                    pts.Add(new UV(boundary.Points[i * 2], boundary.Points[i * 2 + 1]));

                var first = pts[0];
                var last = pts[pts.Count - 1];

                // Closes the ring when the ends differ by more than 1e-10. For example, [0,0,
                // 10,0, 10,10] gives (0,0), (10,0), (10,10), and (0,0) is appended, making four
                // points.
                if (Math.Abs(first.U - last.U) > 1e-10 || Math.Abs(first.V - last.V) > 1e-10)
                    pts.Add(new UV(first.U, first.V));

                segments.Add(pts);
            }
            if (segments.Count > 0)
            {
                // Clamped or fallback points are still in the transformed space, so this inverse
                // maps them back before they become vertices.
                Transform reverseTrf = initTrf?.Inverse;

                var allPts = new List<XYZ>();
                IFormaConnectedUIProvider UIProvider = doc.Application?
                    .GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                IList<ScenarioRepresentation> allRepresentations = UIProvider?.
                    GetCachedScenarioModelRepresentationsByType(doc, SupportedDataType.BuildingLevels);
                if (allRepresentations is null)
                    allRepresentations = new List<ScenarioRepresentation>();

                IList<ScenarioRepresentation> buildingReps = allRepresentations;
                // The building-level representations, or an empty list when none are cached, are
                // passed along with the rings to choose terrain meshes. When none come back, the
                // flat fallback below is used.
                List<FormaTriangleMesh> formaTriangleMeshes = LoaderUtils.PickBestFormaTerrainsForPolylines(doc, segments, buildingReps);
                
                if (formaTriangleMeshes is not null && formaTriangleMeshes.Count > 0)
                {
                    IList<XYZ> clamped = FormaTriangleMesh.ClampPolylinesToTerrain(
                        (IList<IList<UV>>)segments, (IList<FormaTriangleMesh>)formaTriangleMeshes);
                    // Clamped points are used as line-list vertices in the order returned. If
                    // clamping yields nothing, only a warning is posted and allPts stays empty, so
                    // no draw is added.
                    if (clamped is not null && clamped.Count > 0)
                    {
                        // Apply Terrains for Building Levels
                        allPts = new List<XYZ>(clamped.Count);
                        foreach (XYZ pt in clamped)
                            allPts.Add(reverseTrf is not null ? reverseTrf.OfPoint(pt) : pt);
                    }
                    else
                    {
                        Application.PostInHouseDbgWarn("Clamping to terrain failed.", "Jane Doe", "06/16/2026", 1129, SourceFilePath);
                    }
                }
                else
                {
                    // Fallback on Parcel Data
                    foreach (IList<UV> pts in segments)
                    {
                        // Each consecutive pair becomes its own two-vertex line at z = 0. A closed
                        // four-point ring gives three lines and six vertices.
                        for (int i = 0; i + 1 < pts.Count; i++)
                        {
                            XYZ p0 = new XYZ(pts[i].U, pts[i].V, 0);
                            XYZ p1 = new XYZ(pts[i + 1].U, pts[i + 1].V, 0);

                            p0 = reverseTrf is not null ? reverseTrf.OfPoint(p0) : p0;
                            p1 = reverseTrf is not null ? reverseTrf.OfPoint(p1) : p1;
                            
                            allPts.Add(p0);
                            allPts.Add(p1);
                        }
                    }
                }
                
                if (allPts.Count > 0)
                {
                    // A colour is kept for light and dark backgrounds, and the one matching the
                    // current background is baked into the vertices. The pair is stored on the
                    // draw as ThemeColors.
                    Color[] themeColors = LoaderUtils.MakeThemeColors(LoaderUtils.ParcelColorLightBackground,
                        LoaderUtils.ParcelColorDarkBackground);
                    Color fallbackColor = LoaderUtils.PickColorForBackground(themeColors);
                    float[] vertexData = CreateVertexDataFromPolyline(allPts, fallbackColor, ref outline);
                    if (vertexData is not null)
                    {
                        // VertexCount is the float count divided by four, matching the x, y, z,
                        // colour layout.
                        ce.Draws.Add(new MeshDraw { Layout = VertexLayout.PositionColor, PrimType = PrimitiveType.LineList, VertexData = vertexData, VertexCount = vertexData.Length / DefaultFloatsPerVertex, ThemeColors = themeColors });
                    }
                }
            }

            // The snapshot is written even when no parcel produced a segment. The outline stays
            // invalid in that case, because no point was added.
            FormaModelSpaceCacheHelper.WriteSnapshot(doc, ce.DataSource
                , new FormaModelSpaceSnapshot(Array.Empty<MeshData>(), parcels));
            ce.Outline = outline;
        }

        /// <summary>
        /// Builds the entry for a network source from cached representation text. A missing text
        /// clears the snapshot and returns an entry with no draws and LoadError left at its
        /// default.
        /// </summary>
        internal CacheEntry LoadFromUrl(Document doc, ExternalDataType data)
        {
            string url = data.DataSource;
            var ce = new CacheEntry { DataSource = url };
            try
            {
                string jsonRawData = GetJsonStringRawData(doc, url);
                if (string.IsNullOrEmpty(jsonRawData))
                {
                    FormaModelSpaceCacheHelper.Clear(doc, url, false);
                    Application.PostInHouseDbgInfo($"Failed to get representation content for {url} of {data.DisplayName} .", "Jane Doe", "05/09/2026", 1185, SourceFilePath);
                    return ce;
                }

                // FileSize here is the string's character count, and the timestamp is the moment
                // of loading, because no file is involved.
                ce.FileSize = jsonRawData.Length;
                ce.LastWriteTimeUtc = DateTime.UtcNow;

                double geoScale = LoaderUtils.GetGeoScale(data);

                ParseJson(doc, jsonRawData, geoScale, data, ref ce);
                ce.GeoScale = geoScale;
                ce.LoadError = false;
                return ce;
            }
            catch (Exception ex)
            {
                // On any failure, draws and outline are reset and the snapshot cleared, so the
                // entry carries nothing partial from ParseJson.
                Application.PostInHouseDbgWarn($"FormaJSONDataLoader: Failed to load {url}: {ex.Message}", "John Roe", "03/30/2026", 1202, SourceFilePath);
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource, false);
                return ce;
            }
        }

        internal CacheEntry LoadFromFile(Document doc, string filePath, ExternalDataType data)
        {
            var ce = new CacheEntry { DataSource = filePath };
            try
            {
                var fi = new FileInfo(filePath);
                // A missing file is flagged as a load error without touching the stored snapshot.
                if (!fi.Exists)
                {
                    ce.LoadError = true;
                    return ce;
                }

                ce.FileSize = fi.Length;
                ce.LastWriteTimeUtc = fi.LastWriteTimeUtc;
                string jsonData = File.ReadAllText(filePath);

                double geoScale = LoaderUtils.GetGeoScale(data);

                ParseJson(doc, jsonData, geoScale, data, ref ce);
                ce.GeoScale = geoScale;
                ce.LoadError = false;
                return ce;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"FormaJSONDataLoader: Failed to load {filePath}: {ex.Message}", "John Roe", "03/30/2026", 1237, SourceFilePath);
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource, false);
                return ce;
            }
        }

        /// <summary>
        /// Dispatches on whether the source is a network URL. The entry prepared here, with
        /// LoadError already true, is returned only if the dispatch itself throws, since both
        /// loaders catch their own exceptions.
        /// </summary>
        public CacheEntry Load(Document doc, ExternalDataType data)
        {
            string modelFile = data.DataSource;
            var ce = new CacheEntry { DataSource = modelFile, LoadError = true };
            try
            {
                if (LoaderUtils.IsNetworkUrl(modelFile))
                    return LoadFromUrl(doc, data);
                return LoadFromFile(doc, modelFile, data);
            }
            catch (Exception)
            {
                return ce;
            }
        }
    }
}
