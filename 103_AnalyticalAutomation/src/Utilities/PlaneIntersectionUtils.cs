using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;
using Plane = Autodesk.Revit.DB.Plane;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using DynamoCoreExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace AnalyticalAutomation.Utilities
{
    class PlaneIntersectionUtils
    {
        public static PlaneIntersectionResults BuildPlaneIntersectionsMap(IDictionary<int, PlaneEquation> planesEq)
        {
            var dt = RevitShared.TracingStart();

            PlaneIntersectionResults results = new PlaneIntersectionResults();

            // With no planes, an empty map is returned rather than null, so callers can iterate
            // without checks.
            if (planesEq.Count == 0)
                return results; // no planes - no map - nothing to do

            // prepare map of planes. make sure plane with Id = X at result[X]
            List<int> keys = planesEq.Keys.ToList();
            // Every plane gets an entry, including planes parallel to all others, so lookups by
            // plane key never miss.
            foreach (int key in keys)
            {
                results.Planes[key] = new List<PlaneIntersection>();
            }

            int counter = 0;

            // iterate through all planes calculate their intersections
            for (int i = 0; i < keys.Count; ++i)
            {
                // Starting j at i + 1 visits each unordered pair once, so n planes give at most
                // n*(n-1)/2 points, e.g. 4 planes give 6.
                for (int j = i + 1; j < keys.Count; ++j)
                {
                    int key1 = keys[i];
                    int key2 = keys[j];

                    // try to instersect planes
                    XYZ point = planesEq[key1].IntersectPlane(planesEq[key2]);
                    if (point is not null) // if they are not parallel
                    {
                        // new point Id
                        int Id = counter;
                        // Point Ids are dense and start at 0 in pair order, so the same input
                        // order reproduces the same Ids.
                        counter++;

                        // add new point to the results
                        results.Points[Id] = point;

                        // new intersection data for key1 <=> Id <=> key2
                        results.Planes[key1].Add(new PlaneIntersection(key2, Id));
                        // new intersection data for key2 <=> Id <=> key1
                        results.Planes[key2].Add(new PlaneIntersection(key1, Id));
                    }
                }
            }

            RevitShared.TracingEnd(dt);

            return results;
        }

        public static ProtoGeometry.Point? FindClosestPlaneIntersectionsTo(PlaneIntersectionResults result,
                                                                           Dictionary<int, List<PlaneIntersection>> planesMap,
                                                                           ProtoGeometry.Point refPoint,
                                                                           double tolerance)
        {
            // Returns null both for empty input and when no point falls within tolerance.
            if (planesMap.Count == 0 || refPoint is null)
                return null; // no map or no reference point - no result

            XYZ rvtRefPoint = refPoint.ToXyz();

            // Converts the tolerance from Dynamo units into Revit internal units so it can be
            // compared with Revit distances.
            double rvtTol = Converter.ToRevit(tolerance);

            ConcurrentBag<PlanesInt> bag = new ConcurrentBag<PlanesInt>();

            // A horizontal plane through the reference point, so the distance measured below is
            // horizontal only and ignores height.
            Plane projPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, rvtRefPoint);

            // try to find a point closest to refPoint that is also on permitted distance from all planes
            // there should be simple solution of intersection of three where two give a line and third gives intersection with refPoint
            // however, with case of exactly 3 planes, the intersection is often out of boundary of the leftover plane (sheared case)
            // with rotated planes, the third plane can be far away, and then the resulting intersection can be also wrong
            Parallel.ForEach(planesMap, (pair) =>
            {
                // Each pair of planes is listed under both planes, so the same point can be added
                // to the bag twice; ordering by distance still picks the same point.
                foreach (PlaneIntersection idPoint in pair.Value)
                {
                    //Id is a plane to intersect with
                    if (idPoint is null || idPoint.PointId == -1 || result.Points.TryGetValue(idPoint.PointId, out XYZ point) == false || point is null)
                        continue; // no data - no results

                    XYZ intPt = point.ProjectOnPlane(projPlane, projPlane.Normal);

                    double distance = rvtRefPoint.DistanceTo(intPt);
                    if (MathComparisonUtils.IsLessThanOrAlmostEqual(distance, rvtTol))
                    {
                        bag.Add(new PlanesInt(pair.Key, idPoint.Id, intPt, distance));
                    }
                }
            });

            if (bag.Count == 0)
                return null; // no candidates - no results

            // sort by distance and return closest point
            return bag.OrderBy(x => x.Distance).FirstOrDefault().Point.ToPoint();
        }

        public static Dictionary<int, double> CalculatePointPlaneDistances(IReadOnlyDictionary<int, PlaneEquation> planesEq,
                                                                           ProtoGeometry.Point refPoint,
                                                                           double tolerance)
        {
            Dictionary<int, double> dict = new Dictionary<int, double>();

            if (planesEq.Count == 0 || refPoint is null)
                return dict; // no map or no reference point - no result

            // The coordinates are read from the Dynamo point directly, so the plane coefficients
            // must use the same units as the point.
            double x0 = refPoint.X;
            double y0 = refPoint.Y;
            double z0 = refPoint.Z;

            ConcurrentBag<Tuple<int, double>> bag = new ConcurrentBag<Tuple<int, double>>();

            // keep only planes within the permitted distance from refPoint
            Parallel.ForEach(planesEq, (pair) =>
            {
                PlaneEquation p = pair.Value;
                // calculate the distance, http://mathworld.wolfram.com/Point-PlaneDistance.html
                double dist = Math.Abs((p.A * x0 + p.B * y0 + p.C * z0 + p.D) / Math.Sqrt(p.A * p.A + p.B * p.B + p.C * p.C));
                if (MathComparisonUtils.IsLessThanOrAlmostEqual(dist, tolerance))
                    bag.Add(Tuple.Create(pair.Key, dist));
            });

            if (bag.Count == 0)
                return dict; // no candidates - no results

            // Plane keys are unique, so converting to a dictionary cannot raise a duplicate key
            // error.
            return bag.ToDictionary(x => x.Item1, y => y.Item2);
        }

        public static Dictionary<int, List<PlaneIntersection>> GetIntersections(PlaneIntersectionResults planesMap, Dictionary<int, PlaneEquation> planesEq)
        {
            var dict = new Dictionary<int, List<PlaneIntersection>>();

            // if input data is empty - return empty
            if (planesMap.Planes.Count == 0 || planesEq.Count == 0)
                return dict;

            foreach (var key in planesEq.Keys)
                dict[key] = new List<PlaneIntersection>();

            // Only intersections whose partner plane is also in planesEq are kept, so the result
            // describes the chosen subset on its own.
            HashSet<int> hashPlaneIds = new HashSet<int>(planesEq.Keys);

            foreach (int id in planesEq.Keys)
            { 
                // for each target id, take its plane intersections from the map
                if (planesMap.Planes.TryGetValue(id, out var list) && list is not null)
                {
                    foreach (var plInt in list)
                    {

                        if (hashPlaneIds.Contains(plInt.Id) == true)
                        {
                            // if such Id is found within target map of Ids, take this entry
                            dict[id].Add(plInt);
                        }
                    }
                }
            }

            return dict;
        }
    }
}
