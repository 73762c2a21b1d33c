/*
 * Trims or extends the geometry of walls so their ends meet at junctions, then makes a second pass
 * that trims walls still open at an end against structural columns. A separate node filters an
 * element selection and can delete the elements associated with it. In the trim step, intersection
 * nodes come from bounding boxes and are handled with the busiest junctions first. Each adjusted
 * (element id, end) pair is recorded in a visited map so that end is not changed again. Results
 * are written into a copy of the geometry list, found through an element-id-to-index map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using AnalyticalAutomation.Utilities;
using Dynamo.Graph.Nodes;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Revit.GeometryConversion;
using RevitServices.Transactions;
using Element = Revit.Elements.Element;
using Geometry = Autodesk.DesignScript.Geometry.Geometry;
using Line = Autodesk.DesignScript.Geometry.Line;
using Curve = Autodesk.DesignScript.Geometry.Curve;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
  // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
  using Geometry = Autodesk.DesignScript.Geometry.Geometry;

  public static partial class AnalyticalAdjustment
  {
    [NodeName("Trim or Extend Geometry")]
    [NodeCategory("Align")]
    [MultiReturn(["structuralElements", "geometry"])]
    public static Dictionary<string, object> TrimExtendGeometry(List<Element> structuralElements, List<Geometry> geometry, List<ElementGeometricalData> geomData)
    {
      var start = RevitShared.TracingStart();
      RevitShared.Document.Application.PurgeReleasedAPIObjects();
      // Geometry is read by position alongside the elements, so the counts must match; if they
      // differ, or any input is null, both inputs are returned unchanged.
      if (structuralElements == null || geometry == null || structuralElements.Count != geometry.Count || geomData == null)
        return new Dictionary<string, object>()
      {
        { "structuralElements", structuralElements },
        { "geometry", geometry },
      };
      RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Properties.Resources.R182);
      // Adjustments go into this copy, while intersections below are still built from the original
      // geometry list.
      var geom = new List<Geometry>(geometry);
      var dictGeom = geomData.AsDictionary();
      // Keyed by element id value; the list holds the ends of that element already trimmed, so
      // later junctions skip them.
      var visitedElements = new Dictionary<long, List<int>>();
      var options = new InflateOptions(InflateType.LeftRight);

      // Maps an element id to its position in both structuralElements and the geometry lists.
      var elemIdToIdxMap = structuralElements.GetElementsIndexMap();

      // Trim Extend Walls
      var walls = structuralElements.Where(x => x != null && x.InternalElement != null && x.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_Walls).ToList();
      var wallBBs = AdjustmentUtilities.GetElementsBoundingBoxMap([BuiltInCategory.OST_Walls]);
      var wallIntersectionNodes = AdjustmentUtilities.BuildIntersections(walls, wallBBs, geometry, elemIdToIdxMap,
                                                                         dictGeom, options).OrderByDescending(x => x.Children.Count);
      var parentIntersections = wallIntersectionNodes.ToList();
      for (int i = 0; i < parentIntersections.Count; i++)
      {
        // The abort check runs once per junction and cancels the whole node by throwing.
        if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted()) throw new OperationCanceledException();
        if (visitedElements.Contains(parentIntersections[i].Id.Value, parentIntersections[i].End)) continue;
        // The parent is added as a node with its own end, so the data covers every element meeting
        // at this junction.
        var trimExtendData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(parentIntersections[i].Children) { new IntersectionNode(parentIntersections[i].Id, parentIntersections[i].End) },
                                                             elemIdToIdxMap, geom);
        // determine level elements (horizontal) vs non level elements (anything else)
        var trimExtendDataPlumb = trimExtendData.Where(x => x.End != -1).ToList();
        // A best pair is chosen only when more than two plumb elements meet; the pair with the
        // largest Angle wins, and with two or fewer the per-element loop below handles everything.
        var bestTrimExtendDataPair = trimExtendDataPlumb.Count > 2 ? trimExtendDataPlumb.AsPairs().OrderByDescending(x => x.Angle).FirstOrDefault() : null;
        if (bestTrimExtendDataPair != null)
        {
          // The two element planes meet in a line; when no line comes back, the pair step is
          // skipped.
          Line intersection = bestTrimExtendDataPair.Item1.Plane.IntersectPlane(bestTrimExtendDataPair.Item2.Plane);
          if (intersection != null)
          {
            if (!elemIdToIdxMap.TryGetValue(bestTrimExtendDataPair.Item1.Id.Value, out int intIdx)) intIdx = -1;
            if (!elemIdToIdxMap.TryGetValue(bestTrimExtendDataPair.Item2.Id.Value, out int jntIdx)) jntIdx = -1;
            // This plane's normal runs along the intersection line through its start point;
            // CanTrimExtend tests each element against it with tolerance ignored and reports which
            // end it would move.
            var r = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(intersection.Direction.ToXyz(false), intersection.StartPoint.ToXyz());
            var optionsIgnoreTol = new InflateOptions(options) { IgnoreTol = true };
            int endI = -1;
            int endJ = -1;
            var canTrimI = intIdx != -1 && TrimExtendDataUtils.CanTrimExtend(structuralElements[intIdx].InternalElement, r, optionsIgnoreTol, dictGeom, out endI) && !visitedElements.Contains(bestTrimExtendDataPair.Item1.Id.Value, endI);
            var canTrimJ = jntIdx != -1 && TrimExtendDataUtils.CanTrimExtend(structuralElements[jntIdx].InternalElement, r, optionsIgnoreTol, dictGeom, out endJ) && !visitedElements.Contains(bestTrimExtendDataPair.Item2.Id.Value, endJ);
            // Both ends must be trimmable and not yet visited; each element is then cut to the
            // other's plane, using the other element's tolerance.
            if (canTrimI && canTrimJ)
            {
              // perform trim extend
              geom[intIdx] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(bestTrimExtendDataPair.Item2.Plane,
                                                                                    geom[intIdx], ElementGeometricalData.GetTolerance(RevitShared.Document.GetElement(bestTrimExtendDataPair.Item2.Id), dictGeom));
              visitedElements.Add(bestTrimExtendDataPair.Item1.Id.Value, endI);
              geom[jntIdx] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(bestTrimExtendDataPair.Item1.Plane,
                                                                                    geom[jntIdx], ElementGeometricalData.GetTolerance(RevitShared.Document.GetElement(bestTrimExtendDataPair.Item1.Id), dictGeom));
              visitedElements.Add(bestTrimExtendDataPair.Item2.Id.Value, endJ);
            }
          }
        }
        // Any element at the junction whose end is still unvisited gets its own best target from
        // GetBestTrimExtendData, which receives trimExtendData by reference.
        foreach (var tiData in trimExtendData)
        {
          if (visitedElements.Contains(tiData.Id.Value, tiData.End)) continue;
          if (!elemIdToIdxMap.TryGetValue(tiData.Id.Value, out int elemIdx)) continue;
          var bestTrimExtendData = TrimExtendDataUtils.GetBestTrimExtendData(structuralElements, elemIdToIdxMap, geom,
                                                         ref trimExtendData, tiData, options, dictGeom);
          if (bestTrimExtendData == null) continue;
          var iDataWall2 = RevitShared.Document.GetElement(bestTrimExtendData.Id);
          geom[elemIdx] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(bestTrimExtendData.Plane, geom[elemIdx],
                                                                                 ElementGeometricalData.GetTolerance(iDataWall2, dictGeom));
          visitedElements.Add(tiData.Id.Value, tiData.End);
        }
        // The trim data for each junction is disposed before moving to the next junction.
        trimExtendData.DisposeAll();
      }

      // Trim Extend remaining Walls against Columns
      var remainingWalls = walls.Where(x => !visitedElements.ContainsKey(x.InternalElement.Id.Value) || visitedElements[x.Id].Count() == 1).ToList();
      if (remainingWalls.Count > 0)
      {
        var columnBBs = AdjustmentUtilities.GetElementsBoundingBoxMap([BuiltInCategory.OST_StructuralColumns]);
        var columnIntersectionNodes = AdjustmentUtilities.BuildIntersections(remainingWalls, columnBBs, geometry, elemIdToIdxMap,
                                                                           dictGeom, options).OrderByDescending(x => x.Children.Count);
        parentIntersections = columnIntersectionNodes.ToList();
        for (int i = 0; i < parentIntersections.Count; i++)
        {
          if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted()) throw new OperationCanceledException();
          if (visitedElements.Contains(parentIntersections[i].Id.Value, parentIntersections[i].End)) continue;
          // Child nodes without a valid end are dropped; a junction with no children left is
          // skipped.
          parentIntersections[i].Children.RemoveAll(x => x.End == -1);
          if (parentIntersections[i].Children.Count == 0) continue;
          if (!elemIdToIdxMap.TryGetValue(parentIntersections[i].Id.Value, out int intIdx)) continue;
          // Wraps the wall's current adjusted geometry and end so it can be compared with the
          // column candidates.
          var trimExtendDataPlumb = new TrimExtendData(parentIntersections[i].Id, geom[intIdx], parentIntersections[i].End, false, false);
          var trimExtendData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(parentIntersections[i].Children),
                                                                 elemIdToIdxMap, geom);
          // Picks the column data closest to the wall end; a null result leaves the wall
          // unchanged.
          var bestTrimExtendData = TrimExtendDataUtils.GetClosestTrimExtendData(trimExtendData, trimExtendDataPlumb, dictGeom);
          if (bestTrimExtendData != null)
          {
            // perform trim extend
            if (bestTrimExtendData.Geometry is Curve c)
            {
              // Only curve-shaped column geometry is used; the cutting plane passes through the
              // column curve's start point with the direction returned here as its normal.
              var actualDir = trimExtendDataPlumb.GetDirection(bestTrimExtendData.Plane, bestTrimExtendData.Plane.Origin);
              if (actualDir != null)
              {
                var bestPlane = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(c.StartPoint, actualDir);
                // double.MaxValue is passed as the tolerance here, instead of a value taken from
                // the target element's data.
                geom[intIdx] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(bestPlane, geom[intIdx],
                                                                                      double.MaxValue);
              }
            }
          }
          trimExtendDataPlumb.Dispose();
          trimExtendData.DisposeAll();
        }
      }
      // API objects are purged at both start and end of the node.
      RevitShared.Document.Application.PurgeReleasedAPIObjects();
      RevitShared.TracingEnd(start);
      // The element list is returned as given, paired with the adjusted copy of the geometry.
      return new Dictionary<string, object>()
      {
        { "structuralElements", structuralElements },
        { "geometry", geom },
      };
    }
    [NodeName("Filter for Selection")]
    [NodeCategory("Query")]
    public static List<Element> FilterForSelection(List<Element> structuralElements, int option, string logFilePath)
    {
      // The log path and cache reset are applied before the null check, so they take effect even
      // when there is no input.
      RevitShared.LogFilePath = logFilePath;
      RevitShared.ClearCache();
      if (structuralElements == null)
        return null;
      // The integer from the graph is cast straight to the option enum.
      var opt = (FilterForSelectionOption)option;
      var newStructuralElements = new List<Element>();
      var associatedElementsIds = new List<ElementId>();
      for (int i = 0; i < structuralElements.Count; i++)
      {
        var e = structuralElements[i];
        if (e == null) continue;
        // Analytical panels, members, openings and reference points are dropped; every other
        // non-null element is kept.
        if (e.InternalElement is AnalyticalPanel) continue;
        if (e.InternalElement is AnalyticalMember) continue;
        if (e.InternalElement is AnalyticalOpening) continue;
        if (e.InternalElement is ReferencePoint) continue;
        var associatedElemsIds = e.GetAssociatedElementsIfExists();
        newStructuralElements.Add(e);
        // Associated ids are collected only under DeleteHostElement, across all kept elements.
        if (associatedElemsIds != null && opt == FilterForSelectionOption.DeleteHostElement)
          associatedElementsIds = associatedElementsIds.Concat(associatedElemsIds).ToList();
      }
      if (associatedElementsIds.Count != 0 && opt == FilterForSelectionOption.DeleteHostElement)
      {
        // All collected elements are deleted in one call inside a single transaction, opened only
        // when there is something to delete.
        TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
        RevitShared.Document.Delete(associatedElementsIds);
        TransactionManager.Instance.TransactionTaskDone();
      }
      RevitShared.Document.Application.PurgeReleasedAPIObjects();
      return newStructuralElements;
    }
  }
}
