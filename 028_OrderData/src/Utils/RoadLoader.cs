/*
 * Cuts road paths from a GeoJSON file into an existing Toposolid as subdivisions. Load looks up
 * the Toposolid, picks a ToposolidType and reads every LineString feature into transformed Revit
 * points. It keeps the lines that touch the Toposolid's plan footprint and passes them as
 * FormaRoad objects to CreateSubDivisions inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;

namespace OrderData.Utils
{
    public static class RoadLoader
    {
        public static Result Load(Document revitDoc, ElementId topoId, Transform tform, string geoJsonFilePath)
        {
            var topo = revitDoc.GetElement(topoId) as Toposolid;
            if (topo == null)
            {
                Application.PostInHouseDbgWarn("topo is null");
                return Result.Failed;
            }

            // Any ToposolidType serves as a start, and the load is cancelled when none exists; the
            // loop below then switches to the last type whose name contains "Path", if there is
            // one.
            var type = new FilteredElementCollector(revitDoc)
                .OfClass(typeof(ToposolidType))
                .OfType<ToposolidType>()
                .FirstOrDefault();
            if (type == null)
            {
                return Result.Cancelled;
            }

            using (var filter = new FilteredElementCollector(revitDoc))
            {
                foreach (var t in filter.OfClass(typeof(ToposolidType)).OfType<ToposolidType>())
                {
                    if (t.Name.Contains("Path"))
                    {
                        type = t;
                    }
                }
            }

            // Get the bounding box of the topo (toposolid) in the document
            var topoBounding = topo.get_BoundingBox(null);
            // Both corners are flattened to Z 0, so this box stands for the Toposolid's plan
            // footprint in the containment test below.
            var outline = new Outline(
                new XYZ(topoBounding.Min.X, topoBounding.Min.Y, 0),
                new XYZ(topoBounding.Max.X, topoBounding.Max.Y, 0));

            // Read the GeoJSON file
            var geoJsonContent = File.ReadAllText(geoJsonFilePath);
            var roadData = JsonConvert.DeserializeObject<FeatureCollection>(geoJsonContent);

            var lines = new List<List<XYZ>>();
            var scale = CommonUtils.MetersToRevit();
            foreach (var feature in roadData.Features)
            {
                // Process each road feature
                if (feature.Geometry is GeoJSON.Net.Geometry.LineString)
                {
                    var line = new List<XYZ>();
                    var lineString = feature.Geometry as GeoJSON.Net.Geometry.LineString;

                    foreach (var coord in lineString.Coordinates)
                    {
                        // Longitude becomes X and latitude becomes Y, and both are scaled from
                        // meters to Revit units before the transform, so the file's coordinates
                        // are taken as planar meters.
                        var pt = new XYZ(coord.Longitude, coord.Latitude, 0);
                        pt *= scale;
                        var p = tform.OfPoint(pt);
                        line.Add(p);
                    }
                    lines.Add(line);
                }
            }

            var roads = new List<FormaRoad>();
            foreach(var line in lines)
            {
                // A line is kept when at least one of its points lies inside the footprint with
                // zero tolerance; needIt turns false on that hit, and the whole line, including
                // its outside points, is then kept.
                var needIt = true;
                var ll = new List<XYZ>();
                foreach (var p in line)
                {
                    if(outline.Contains(p, 0))
                    {
                        needIt = false;
                    }
                    ll.Add(p);
                }
                if(!needIt)
                {
                    var r = new FormaRoad(ll);
                    roads.Add(r);
                }
            }
            // Handle overlaps between roads and the topo
            using (Transaction tr = new Transaction(revitDoc, "Load Order Data, Roads"))
            {
                tr.Start();
                var outTopos = topo.CreateSubDivisions(revitDoc, type.Id, roads);
                // With no subdivisions created the transaction is rolled back, yet the method
                // still returns Succeeded.
                if (outTopos.Count == 0)
                {
                    tr.RollBack();
                }
                else
                {
                    tr.Commit();
                }
            }

            return Result.Succeeded;
        }
    }
}
