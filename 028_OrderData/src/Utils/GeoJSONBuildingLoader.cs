/*
 * Turns the Polygon features of a GeoJSON file into building solids, placed as a single Revit
 * DirectShape over a toposolid. Load checks the toposolid first. ReadBuildingInfoFromGeoJsonFile
 * then parses each feature into closed curve loops, plus a height and an elevation keyed by the
 * feature id. Load shifts all footprints so their combined plan extent is centred on the
 * toposolid, lifts each footprint to its elevation and extrudes it by its height.
 * CreateDirectShapeFromGeometry then stores the solids inside its own transaction. Failures are
 * reported as debug warnings and returned as Result.Failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json;

namespace OrderData.Utils
{
    /// <summary>
    /// Holds no state: every method works only on its arguments and the Revit document passed in.
    /// </summary>
    public static class GeoJSONBuildingLoader
    {
        /// <summary>
        /// Loads a building .geojson file to a revit document
        /// </summary>
        /// <param name="revitDoc">The Revit document into which the geometry will be loaded. Ex.(Site).</param>
        /// <param name="topoId">The Revit toposolid element Id.</param>
        public static Result Load(Document revitDoc, ElementId topoId, Transform tform, string? filePath)
        {
            #region original code to get GIS building gemetry

            // The file reading also runs inside this try. An exception thrown while parsing, such
            // as Dictionary.Add meeting the same feature id twice, therefore ends as Result.Failed
            // instead of reaching the caller.
            try
            {
                // The cast gives null both when the id names no element and when the element is
                // not a Toposolid, and either case stops the load.
                var topo = revitDoc.GetElement(topoId) as Autodesk.Revit.DB.Toposolid;
                if (topo == null)
                {
                    Application.PostInHouseDbgWarn("topo is null", "Dana Whitfield", "06/18/2025");
                    return Result.Failed;
                }

                // Passing null as the view asks for the model bounding box rather than a
                // view-specific one.
                var topoBBox = topo.get_BoundingBox(null);
                if (topoBBox == null)
                {
                    Application.PostInHouseDbgWarn("topoBBox is null", "Dana Whitfield", "06/18/2025");
                    return Result.Failed;
                }

                // Centre of the toposolid box. For example, min (0,0,0) and max (100,200,10) give
                // (50,100,5).
                var geoCenter = 0.5 * (topoBBox.Min + topoBBox.Max);

                var r = ReadBuildingInfoFromGeoJsonFile(revitDoc, topo, tform, filePath, out var allBuildingLoops, out var allBuildingHeight, out var allBuildingElevation);
                if (r != Result.Succeeded)
                {
                    return Result.Failed;
                }

                #region show loops of building footprint

                // The outline starts inverted, with min far above max, so the added footprint
                // points alone decide its extent.
                Outline bbox = new Outline(new XYZ(1e30, 1e30, 1e30), new XYZ(-1e30, -1e30, -1e30));
                foreach (var building in allBuildingLoops)
                {
                    var profiles = building.GetProfiles();
                    foreach (var p in profiles)
                    {
                        // Only curve end points are measured, which is exact for the straight
                        // segments that createCurveLoopFromPoints builds.
                        var o = GetCurveLoopOutline(p);
                        bbox.AddPoint(o.MinimumPoint);
                        bbox.AddPoint(o.MaximumPoint);
                    }
                }

                var loopCenter = 0.5 * (bbox.MinimumPoint + bbox.MaximumPoint);

                // Worked example: with geoCenter (50,100,5) and footprints spanning (1000,2000) to
                // (1040,2060), loopCenter is (1020,2030,0) and the offset becomes (-970,-1930,0).
                var offset = geoCenter - loopCenter;
                // Z is dropped so the shift is horizontal only; vertical placement comes from each
                // building's elevation below.
                offset = new XYZ(offset.X, offset.Y, 0);
                for (int i = 0; i < allBuildingLoops.Count; i++)
                {
                    var b = allBuildingLoops[i];
                    var profiles = b.GetProfiles();
                    for (int j = 0; j < profiles.Count; j++)
                    {
                        // CurveLoop.Transform moves the loop in place; SetProfiles then stores the
                        // moved list back on the building.
                        profiles[j].Transform(Transform.CreateTranslation(offset));
                    }
                    allBuildingLoops[i].SetProfiles(profiles);
                }

                #endregion

                #region show solids of building

                var buildingSolids = new List<Solid>();
                var d = CommonUtils.MetersToRevit();
                foreach (var b in allBuildingLoops)
                {
                    var k = b.GetId();
                    var profiles = b.GetProfiles();
                    // The reader adds a height and an elevation for every building it keeps, so
                    // both keys are normally present here.
                    if (allBuildingHeight.ContainsKey(k) &&
                       allBuildingElevation.ContainsKey(k))
                    {
                        var height = allBuildingHeight[k];
                        var deviation = 0.0;
                        var ele = allBuildingElevation[k];

                        var _height = height + deviation;
                        // A zero height would give no volume, so such buildings produce no solid.
                        if (_height != 0)
                        {
                            // Lifting the footprint by its elevation makes the extrusion run from
                            // ele to ele + height. For example, ele 10 and height 30 give a solid
                            // spanning Z 10 to 40.
                            var elemTForPolygonLoops = Transform.CreateTranslation(new XYZ(0, 0, ele));
                            foreach (var pl in profiles)
                            {
                                pl.Transform(elemTForPolygonLoops);
                            }

                            Solid? solid = null;
                            try
                            {
                                // All kept rings of one feature are extruded together, so inner
                                // rings of the polygon become holes in the solid.
                                solid = GeometryCreationUtilities.CreateExtrusionGeometry(profiles, XYZ.BasisZ, _height);
                            }
                            catch (Exception ex)
                            {
                                // A building whose footprint or height cannot be extruded is skipped.
                                Application.PostInHouseDbgWarn($"extrusion failed for {k}: {ex.Message}", "Dana Whitfield", "06/18/2025");
                                solid = null;
                            }
                            if (solid != null)
                            {
                                buildingSolids.Add(solid);
                            }
                        }
                    }
                }

                // The load counts as successful only if at least one building was extruded.
                if (buildingSolids.Count == 0)
                {
                    Application.PostInHouseDbgWarn("no solid created.", "Dana Whitfield", "06/18/2025");
                    return Result.Failed;
                }

                // All solids go into one DirectShape in the Site category, so the buildings appear
                // as a single element.
                var directShape = CreateDirectShapeFromGeometry(revitDoc, buildingSolids, new ElementId(BuiltInCategory.OST_Site));
                if (directShape == null)
                {
                    Application.PostInHouseDbgWarn("directShape is null.", "Dana Whitfield", "06/18/2025");
                    return Result.Failed;
                }

                #endregion

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Failed to create DirectShape: {ex.Message}", "Dana Whitfield", "09/19/2025");
                return Result.Failed;
            }

            #endregion
        }

        /// <summary>
        /// Reads the geojson file and collects the building footprints, heights and elevations
        /// </summary>
        /// <param name="revitDoc">The Revit document</param>
        /// <param name="topo">The Revit toposolid whose bounding box limits the footprints</param>
        /// <param name="geoJsonFilePath">The geojson file from which is read the geo building data</param>
        /// <returns>Returns Succeeded once the file has been read</returns>
        private static Result ReadBuildingInfoFromGeoJsonFile(Document revitDoc,
                                                              Autodesk.Revit.DB.Toposolid topo,
                                                              Transform tform,
                                                              string geoJsonFilePath,
                                                              out List<FormaBuilding> allBuildingLoops,
                                                              out Dictionary<string, double> allBuildingHeight,
                                                              out Dictionary<string, double> allBuildingElevation)
        {
            // The list and both dictionaries share the feature id as key. A building enters the
            // list only in the same step that adds its id to both dictionaries.
            allBuildingHeight = new Dictionary<string, double>();
            allBuildingLoops = new List<FormaBuilding>();
            allBuildingElevation = new Dictionary<string, double>();

            #region read geojson file into memory

            // Create a Revit Outline from min/max points using Outline with XYZ corners
            var site_bbox = topo.get_BoundingBox(null);
            // Z is flattened to 0 so the containment test below compares footprints in plan only.
            var outline = new Outline(new XYZ(site_bbox.Min.X, site_bbox.Min.Y, 0),
                                      new XYZ(site_bbox.Max.X, site_bbox.Max.Y, 0));

            // read the file in, as text from the target file
            var jsonContent = File.ReadAllText(geoJsonFilePath);

            // to convert the file to a simple c# Feature Collection object, again using the JsonConvert 
            var featureCollection = JsonConvert.DeserializeObject<GeoJSON.Net.Feature.FeatureCollection>(jsonContent);
            var metersToRevit = CommonUtils.MetersToRevit();
            // Features are handled independently; one with a bad ring or missing height is skipped
            // without stopping the others.
            foreach (GeoJSON.Net.Feature.Feature feature in featureCollection.Features)
            {
                // Features without an id get a fresh GUID, so they never collide with one another.
                var fid = feature.Id ?? Guid.NewGuid().ToString();
                // Only Polygon geometries are read; every other geometry type is passed over
                // without a warning.
                if (feature.Geometry is GeoJSON.Net.Geometry.Polygon)
                {
                    ///building footprint
                    List<CurveLoop> polygonLoops = new List<CurveLoop>();

                    GeoJSON.Net.Geometry.Polygon polygon = (GeoJSON.Net.Geometry.Polygon)feature.Geometry;
                    // In GeoJSON the first ring is the outer boundary and any later rings are
                    // holes. Each ring is tested and converted on its own.
                    foreach (var loop in polygon.Coordinates)
                    {
                        var polygonLoop = new List<XYZ>();
                        foreach (var position in loop.Coordinates)
                        {
                            // set point in ft
                            XYZ point = new XYZ(position.Longitude, position.Latitude, 0) * metersToRevit;

                            // Longitude becomes X and latitude becomes Y, both multiplied by
                            // metersToRevit. With factor f, position (10, 20) becomes (10f, 20f)
                            // before tform is applied.
                            if (tform != null)
                            {
                                XYZ newPoint = tform.OfPoint(point);
                                polygonLoop.Add(newPoint);
                            }
                            else
                            {
                                polygonLoop.Add(point);
                            }
                        }
                        
                        // Closes the ring when the last point differs from the first in plan. For
                        // example, (0,0),(5,0),(5,5) gains a final (0,0), giving three segments.
                        if (polygonLoop.Last().X != polygonLoop.First().X || polygonLoop.Last().Y != polygonLoop.First().Y)
                        {
                            polygonLoop.Add(polygonLoop.First());
                        }

                        // Without tform no filtering is done. With it, rings that
                        // CommonUtils.IsContains reports as Outside the toposolid outline are
                        // dropped, while partly overlapping rings are kept.
                        if (tform == null || CommonUtils.IsContains(outline, polygonLoop) != ContainStatus.Outside)
                        {
                            var curveLoop = createCurveLoopFromPoints(revitDoc, polygonLoop);
                            if (curveLoop != null)
                            {
                                polygonLoops.Add(curveLoop);
                            }
                        }
                    }

                    // A feature whose rings were all dropped or invalid is skipped before its
                    // properties are read.
                    if (polygonLoops.Count == 0)
                    {
                        continue;
                    }

                    // building height
                    double height = 0;
                    // Height is mandatory: a feature without a usable HEIGHT value is skipped
                    // entirely.
                    var r = getBuildingHeight(feature, out height);
                    if (r == false)
                    {
                        continue;
                    }
                    height *= metersToRevit;

                    // building elevation
                    double ele = 0;
                    // Elevation is optional: when it is missing, ele keeps the 0 that getPropValue
                    // assigned, so the building sits at Z 0 before the offset.
                    r = getBuildingElevation(feature, out ele);
                    if (r == true)
                    {
                        ele *= metersToRevit;
                    }

                    FormaBuilding building_info = new FormaBuilding(fid, polygonLoops);
                    allBuildingLoops.Add(building_info);
                    allBuildingHeight.Add(fid, height);
                    allBuildingElevation.Add(fid, ele);
                }
            }

            return Result.Succeeded;

            #endregion
        }

        private static bool getBuildingHeight(GeoJSON.Net.Feature.Feature building, out double height)
        {
            return getPropValue(building, "HEIGHT", out height);
        }

        private static bool getBuildingElevation(GeoJSON.Net.Feature.Feature building, out double elevation)
        {
            return getPropValue(building, "ELEVATION", out elevation);
        }

        private static bool getPropValue(GeoJSON.Net.Feature.Feature building, string key, out double value)
        {
            value = 0;
            try
            {
                // Matching is case-insensitive on the key: "height", "Height" and "HEIGHT" all
                // match the upper-case key passed in.
                var prop = building.Properties.FirstOrDefault(prop => 
                        prop.Key.ToUpper().CompareTo(key) == 0);
                // When nothing matches, FirstOrDefault returns a default pair whose Key is null,
                // which ends here with false.
                if (prop.Key == null ||
                    prop.Key.ToUpper().CompareTo(key) != 0
                    || prop.Value == null)
                {
                    return false;
                }

                // Newtonsoft.Json reads whole JSON numbers as long and fractional ones as double.
                // A numeric value stored as a string, such as "12.5", falls to the else branch and
                // is rejected.
                if (prop.Value is long)
                {
                    value = (long)prop.Value;
                }
                else if (prop.Value is int)
                {
                    value = (int)prop.Value;
                }
                else if (prop.Value is double)
                {
                    value = (double)prop.Value;
                }
                else
                {
                    Application.PostInHouseDbgWarn("Unknown height value type", "Dana Whitfield", "06/18/2025");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.ToString(), "Dana Whitfield", "06/18/2025");
                return false;
            }
        }

        public static CurveLoop? createCurveLoopFromPoints(Document revitDoc, List<XYZ> polygon)
        {
            try
            {
                // Builds one straight segment between each pair of consecutive points, expecting
                // the caller to have repeated the first point at the end.
                CurveLoop polygonLoop = new CurveLoop();
                XYZ prev = null;
                foreach (XYZ cur in polygon)
                {
                    if (prev != null)
                    {
                        ///check for bad 2d curves
                        if ((prev.DistanceTo(cur) <= revitDoc.Application.ShortCurveTolerance))
                        {
                            // prev is left unchanged, so the near-duplicate point is dropped and
                            // the next segment starts from the last kept point.
                            continue;
                        }

                        var line = Line.CreateBound(prev, cur);
                        polygonLoop.Append(line);
                    }
                    prev = cur;
                }

                // Fewer than three segments cannot enclose an area, and an open loop cannot be
                // extruded, so both cases give null.
                if (polygonLoop.NumberOfCurves() < 3 || polygonLoop.IsOpen())
                {
                    Application.PostInHouseDbgWarn("curveloop is open or not valid", "Dana Whitfield", "06/18/2025");
                    return null;
                }

                return polygonLoop;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Dana Whitfield", "06/18/2025");
                return null;
            }
        }

        /// <summary>
        /// Opens and commits its own transaction, so it has to be called while no other transaction
        /// is open on the document.
        /// </summary>
        public static DirectShape CreateDirectShapeFromGeometry(Document document, IEnumerable<GeometryObject> geometryObjectList, ElementId categoryId = null)
        {
            using (var trans = new Transaction(document, "Create Building DirectShape"))
            {
                trans.Start();
                // Default to Generic Models if not specified
                categoryId = categoryId ?? new ElementId(BuiltInCategory.OST_GenericModel);
                DirectShape ds = DirectShape.CreateElement(document, categoryId);
                // ToList turns the sequence into the list that SetShape takes; Load passes only
                // solids.
                ds.SetShape(geometryObjectList.ToList());
                trans.Commit();
                return ds;
            }
        }

        /// <summary>
        /// 计算一个 CurveLoop 的最小二维外接 Outline（忽略 Z）。
        /// </summary>
        /// <param name="curveLoop">输入的 CurveLoop（应为 2D 平面环）</param>
        /// <returns>由最小 XYZ 和最大 XYZ 构成的 Outline</returns>
        private static Outline GetCurveLoopOutline(CurveLoop curveLoop)
        {
            // The bounds start at the extreme doubles, so the first end point sets all four of
            // them. The returned outline always lies at Z 0.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;

            foreach (var curve in curveLoop)
            {
                // 获取每条曲线的起点和终点
                var points = new[]
                {
                    curve.GetEndPoint(0),
                    curve.GetEndPoint(1)
                };

                foreach (var pt in points)
                {
                    minX = Math.Min(minX, pt.X);
                    minY = Math.Min(minY, pt.Y);
                    maxX = Math.Max(maxX, pt.X);
                    maxY = Math.Max(maxY, pt.Y);
                }
            }

            var minPoint = new XYZ(minX, minY, 0);
            var maxPoint = new XYZ(maxX, maxY, 0);
            return new Outline(minPoint, maxPoint);
        }
    }
}
