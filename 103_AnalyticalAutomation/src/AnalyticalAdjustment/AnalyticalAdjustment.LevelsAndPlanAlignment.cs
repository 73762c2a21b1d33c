/*
 * Dynamo nodes that read the analytical geometry of Revit structural elements and move it onto
 * level elevations or in-plan reference planes. GetElementsGeometry and ComputeGeometricalData
 * produce the element lists, geometry lists and geometrical data that the two adjusting nodes take
 * as input. The adjusting nodes pair each element with its geometry in one dictionary, replace
 * only the entries of selected categories, and return every key and value. Level adjustment looks
 * up a top and a bottom target elevation for each element, then trims, pulls or re-projects the
 * geometry by category. Plan alignment builds the plane equations and their intersections once and
 * aligns each column, wall or framing element against them.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Dynamo.Graph.Nodes;
using Autodesk.DesignScript.Runtime;
using DynamoServices;
using RevitExtensionsTeltaLia;
using RevitServices.Transactions;
using DynamoRevitExtensionsTeltaLia.DynHelpers;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Line = Autodesk.DesignScript.Geometry.Line;
using Point = Autodesk.DesignScript.Geometry.Point;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Solid = Autodesk.DesignScript.Geometry.Solid;
using Surface = Autodesk.DesignScript.Geometry.Surface;
using Element = Revit.Elements.Element;
using Analysis = AnalyticalAutomation.RevitElements.Element;
using AsRVT = Autodesk.Revit.DB.Structure.StructuralType;
using AnalyticalAutomation.Utilities;
using AnalyticalAutomation.InPlanAlignment;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
  // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
  using Geometry = Autodesk.DesignScript.Geometry.Geometry;
  using ActualLocationHelpers = DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;

  public static partial class AnalyticalAdjustment
  {
    /// <summary>
    /// Adjusts the geometry of the elements to the nearest levels
    /// </summary>
    [NodeName("Adjust elements geometry to the nearest Level")]
    [NodeCategory("Align")]
    [MultiReturn(new[] { "structuralElements", "geometry" })]
    public static Dictionary<string, object> AdjustElementsToNearestLevel(int alignmentForColumnsAndWalls, int alignmentForFloors, int alignmentForBeams, List<Element> structuralElements,
    List<Autodesk.DesignScript.Geometry.Geometry> geometry, double factorForColumnsAndWalls, double factorForFloors, double factorForBeams, List<ElementGeometricalData> geomData)
    {
      var timer = RevitShared.TracingStart();
      // Released API objects are purged at entry and again before returning, so they bracket all
      // of the geometry work.
      Document.Application.PurgeReleasedAPIObjects();

      // Elements and geometry are paired into one dictionary, so both lists must have the same
      // length. On any invalid input, both lists come back unchanged.
      if (structuralElements == null || geometry == null || structuralElements.Count != geometry.Count || geomData == null)
      {
        return new Dictionary<string, object> { { nameof(structuralElements), structuralElements }, { nameof(geometry), geometry } };
      }

      var analytics = structuralElements.AsDictionary(geometry);
      var geomDataDict = geomData.AsDictionary();

      //Lists for info message
      var adjustedColumnsStringId = new List<long> { };
      var adjustedColumnsStringCad = new List<long> { };
      var adjustedFloorsStrings = new List<long> { };
      var adjustedBeamsStrings = new List<long> { };

      //We separate alignments for different element categories
      RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Properties.Resources.R181);   
      // Columns and walls are selected only when their flag is exactly 1. Any other value, such as
      // 0 or 2, leaves their geometry untouched.
      var predicateColumnsWalls = new Func<Element, bool>((elem =>
        {
          if (null == elem || null == elem.InternalElement) return false;
          var selCat = elem.InternalElement.Category.BuiltInCategory;
          return (selCat == BuiltInCategory.OST_Columns || selCat == BuiltInCategory.OST_Walls) &&
                 alignmentForColumnsAndWalls == 1;
        }
      ));

      var predicateFloorsBeams = new Func<Element, bool>((elem =>
        {
          if (null == elem || null == elem.InternalElement) return false;
          var selCat = elem.InternalElement.Category.BuiltInCategory;
          // && binds tighter than ||, so this reads as (floor or fabric area and floor flag 1) or
          // (framing and beam flag 1). For example, a beam with alignmentForBeams 1 is selected
          // even when alignmentForFloors is 0.
          return (selCat == BuiltInCategory.OST_Floors || selCat == BuiltInCategory.OST_FabricAreas) &&
                 alignmentForFloors == 1 || selCat == BuiltInCategory.OST_StructuralFraming && alignmentForBeams == 1;
        }
      ));

      var analyticalColumnsWalls = analytics.Where(x => predicateColumnsWalls(x.Key))
        .ToDictionary(x => x.Key, y => y.Value);

      var analyticalFloorBeams = analytics.Where(x => predicateFloorsBeams(x.Key))
        .ToDictionary(x => x.Key, y => y.Value);

      // The two filters match disjoint categories, so the union never holds the same element twice
      // and ToDictionary meets no repeated key.
      var selectedAnalytical = analyticalColumnsWalls.Union(analyticalFloorBeams)
        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

      var levels = AdjustmentUtilities.GetLevelsByElevation();


      // levelsToAlign is passed by reference to both elevation calls, so anything the first call
      // records is visible to the second.
      var levelsToAlign = new Dictionary<long, int> { };
      //Compute the required alignments for the elevation data
      var vertcalAlginElevs = AdjustmentUtilities.GetElevationsForVerticalAlignment(analyticalColumnsWalls, levels, ref levelsToAlign, geomDataDict, factorForColumnsAndWalls, factorForFloors, factorForBeams);
      // Floors and beams go through the same elevation routine as columns and walls, only with
      // their own element set.
      var elevsHorizontalAlg = AdjustmentUtilities.GetElevationsForVerticalAlignment(analyticalFloorBeams, levels, ref levelsToAlign, geomDataDict, factorForColumnsAndWalls, factorForFloors, factorForBeams);


      // Entries are keyed by (element id, 0) for the top target elevation and (element id, 1) for
      // the bottom one, as read in the loop below.
      var unionDict = vertcalAlginElevs.Union(elevsHorizontalAlg).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);


      // The loop enumerates the filtered copy while writing new geometry into analytics, so the
      // enumerated dictionary is not modified. Elements outside the filters keep their input
      // geometry in the result.
      foreach (var rvtElemAnaPair in selectedAnalytical)
      {
        bool infoMessageNeeded = false;
        var builtinCat = rvtElemAnaPair.Key.InternalElement.Category.BuiltInCategory;

        var topKey = new Tuple<long, int>(rvtElemAnaPair.Key.InternalElement.Id.Value, 0);
        var bottomKey = new Tuple<long, int>(rvtElemAnaPair.Key.InternalElement.Id.Value, 1);
        var topAdded = false;
        var bottomAdded = false;
        // Positive infinity marks a missing elevation, and the Added flags record that the key was
        // absent. An infinite elevation with its flag still false therefore means the key exists
        // but holds infinity, and only that case is reported in the info messages.
        var topElevation = double.PositiveInfinity;
        var bottomElevation = double.PositiveInfinity;
        if (unionDict.ContainsKey(topKey))
        {
          topElevation = unionDict[topKey];
        }
        else
        {
          topAdded = true;
        }

        var bottomElevStructParam = double.PositiveInfinity;
        if (unionDict.ContainsKey(bottomKey))
        {
					bottomElevStructParam = unionDict[bottomKey];
        }
        else
        {
          bottomAdded = true;
        }

        //Structural Columns or Walls
        if (builtinCat == BuiltInCategory.OST_Columns || builtinCat == BuiltInCategory.OST_Walls)
        {
          var attachTop = false;
          var attachBottom = false;
					// For walls, an end attached to a roof is left where it is. Columns never set
					// these flags.
					if (rvtElemAnaPair.Key.InternalElement is Wall wall)
					{
						attachTop = wall.GetAttachmentIds(AttachmentLocation.Top)
																	  .Select(RevitShared.Document.GetElement)
																	  .Any(x => x is RoofBase);
						attachBottom = wall.GetAttachmentIds(AttachmentLocation.Base)
																	.Select(RevitShared.Document.GetElement)
																	.Any(x => x is RoofBase);
					}

					var heightOffset = 0.0;
          // The bounding box comes from the geometry as filtered, before any trimming in this
          // iteration. When there is no box, the element is neither trimmed nor reported.
          var bBox = analyticalColumnsWalls[rvtElemAnaPair.Key].BoundingBox;
          if (bBox != null)
          {
            //BBox use for for computing the offset
            heightOffset = (bBox.MaxPoint.Z - bBox.MinPoint.Z) * factorForColumnsAndWalls;

            //Top Analyitcal
            if (!double.IsInfinity(topElevation) && !attachTop)
            {
              var topBasePlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, topElevation), Vector.ZAxis());
              analytics[rvtElemAnaPair.Key] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(topBasePlane, analytics[rvtElemAnaPair.Key], heightOffset);
            }
            else if (topAdded == false && double.IsInfinity(topElevation))
            {
              infoMessageNeeded = true;
            }

            //Bottom Analytical
            if (!double.IsInfinity(bottomElevStructParam) && !attachBottom)
            {
              var basePlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, bottomElevStructParam), Vector.ZAxis());
              // The bottom step works on the geometry that the top step may already have replaced,
              // so both ends are adjusted in one pass.
              analytics[rvtElemAnaPair.Key] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(basePlane, analytics[rvtElemAnaPair.Key], heightOffset);
            }
            else if (bottomAdded == false && double.IsInfinity(bottomElevStructParam))
            {
              infoMessageNeeded = true;
            }

            if (infoMessageNeeded)
            {
              // Walls go to one message list and columns to another, and each list is written with
              // its own resource text.
              if (builtinCat == BuiltInCategory.OST_Walls)
              {
                adjustedColumnsStringId.Add(rvtElemAnaPair.Key.InternalElement.Id.Value);
              }
              else if (builtinCat == BuiltInCategory.OST_Columns)
              {
                adjustedColumnsStringCad.Add(rvtElemAnaPair.Key.InternalElement.Id.Value);
              }

            }
            
          }
        }
        //Structural Floors or FabricAreas
        else if (builtinCat == BuiltInCategory.OST_Floors || builtinCat == BuiltInCategory.OST_FabricAreas)
        {

          if (!double.IsInfinity(topElevation))
          {
            //We check if Structural Top and Bottom parameters are equal. In this case we will align using these value. 
            if (double.IsInfinity(bottomElevStructParam) || !MathComparisonUtils.IsAlmostEqual(bottomElevStructParam, topElevation))
            {
              adjustedFloorsStrings.Add(rvtElemAnaPair.Key.InternalElement.Id.Value);
              continue;
            }
            else
            {
              var basePlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, topElevation), Vector.ZAxis());
              analytics[rvtElemAnaPair.Key] = analytics[rvtElemAnaPair.Key].PullGeometryOntoPlane(basePlane);
            }
          }
          else if (topAdded == false)
          {
            infoMessageNeeded = true;
          }

          // The continue above means a floor listed there never reaches this point, so it is not
          // added twice.
          if (infoMessageNeeded)
          {
            adjustedFloorsStrings.Add(rvtElemAnaPair.Key.InternalElement.Id.Value);
          }

        }
        //Structural Beams
        else if (builtinCat == BuiltInCategory.OST_StructuralFraming)
        {
          // Only curve geometry is handled here. Any other geometry for framing passes through
          // unchanged and is never reported.
          var curve = analytics[rvtElemAnaPair.Key] as Curve;
          if (curve != null)
          {
            var topAndBottomNeedPull = false;
            if (!double.IsInfinity(topElevation))
            {
              // Equal top and bottom elevations move the whole curve onto one plane and skip the
              // separate end adjustments below.
              if (!double.IsInfinity(bottomElevStructParam) && MathComparisonUtils.IsAlmostEqual(topElevation, bottomElevStructParam))
              {
                topAndBottomNeedPull = true;
                var basePlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, topElevation), Vector.ZAxis());
                analytics[rvtElemAnaPair.Key] = curve.PullGeometryOntoPlane(basePlane);
              }
              else
              {
                var projectToPlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, topElevation), Vector.ZAxis());
                // Otherwise the start point is projected onto the top plane and, further down, the
                // end point onto the bottom plane, and each step builds a straight line, so a
                // curved beam becomes a line. Example: with top 3.2 and bottom 2.8, a beam from Z
                // 3.1 to Z 2.9 becomes a line from Z 3.2 to Z 2.8.
                var startPullPoint = curve.StartPoint.ProjectOnPlane(projectToPlane);
                // No line is built when the moved start would coincide with the end, because that
                // line would have no length.
                if (!startPullPoint.IsAlmostEqualTo(curve.EndPoint))
                {
                  analytics[rvtElemAnaPair.Key] = Line.ByStartPointEndPoint(startPullPoint, curve.EndPoint);
                }
              }
            }
            else if (topAdded == false)
            {
              infoMessageNeeded = true;
            }
            if (!topAndBottomNeedPull)
            {
              if (!double.IsInfinity(bottomElevStructParam))
              {
                // The curve is read again because the top step may have replaced it with a new
                // line.
                curve = analytics[rvtElemAnaPair.Key] as Curve;
                var projectToPlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, bottomElevStructParam), Vector.ZAxis());
                var endPullPoint = curve.EndPoint.ProjectOnPlane(projectToPlane);
                if (!endPullPoint.IsAlmostEqualTo(curve.StartPoint))
                {
                  analytics[rvtElemAnaPair.Key] = Line.ByStartPointEndPoint(curve.StartPoint, endPullPoint);
                }
              }
              else if (bottomAdded == false)
              {
                infoMessageNeeded = true;
              }
            }

            if (infoMessageNeeded)
            {
              adjustedBeamsStrings.Add(rvtElemAnaPair.Key.InternalElement.Id.Value);
            }
          }
        }
      }
      //Info Message
      if (adjustedColumnsStringId.Count > 0)
      {
        RevitShared.WriteInfoAlignmentToLevel(Properties.Resources.R169, adjustedColumnsStringId);
      }
      if (adjustedColumnsStringCad.Count > 0)
      {
        RevitShared.WriteInfoAlignmentToLevel(Properties.Resources.R172, adjustedColumnsStringCad);
      }
      if (adjustedFloorsStrings.Count > 0)
      {
        RevitShared.WriteInfoAlignmentToLevel(Properties.Resources.R171, adjustedFloorsStrings);
      }

      if (adjustedBeamsStrings.Count > 0)
      {
        RevitShared.WriteInfoAlignmentToLevel(Properties.Resources.R170, adjustedBeamsStrings);
      }

      Document.Application.PurgeReleasedAPIObjects();
      RevitShared.TracingEnd(timer);
      // Keys and Values of the same dictionary enumerate in matching order, so the two outputs
      // stay paired by index.
      return new Dictionary<string, object> { { nameof(structuralElements), analytics.Keys }, { nameof(geometry), analytics.Values } };
    }

    /// <summary>
    /// Returns the geometry of the analytical element
    /// </summary>
    /// <param name="structuralElements"></param>
    /// <param name="categories"></param>
    [NodeName("Get Elements Geometry")]
    [NodeCategory("Query")]
    [MultiReturn(new[] { "structuralElements", "geometry" })]
    public static Dictionary<string, object> GetElementsGeometry(List<Element> structuralElements, List<Revit.Elements.Category> categories)
    {
      Document.Application.PurgeReleasedAPIObjects();
      var resultEle = new List<Element>();
      var resultGeo = new List<Autodesk.DesignScript.Geometry.Geometry>();
      // Null or empty inputs return two empty lists rather than an error.
      if (null == structuralElements || null == categories || structuralElements.Count == 0 || categories.Count == 0)
      {
        return new Dictionary<string, object> { { nameof(structuralElements), resultEle }, { "geometry", resultGeo } };
      }

      // Category ids are compared with each element's Category.Id.Value, so only elements in one
      // of the given categories are read.
      var selectedCategories = categories.Select(x => x.Id).ToList();
      RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Properties.Resources.R176);
      for (var i = 0; i < structuralElements.Count; i++)
      {
        // The abort check runs once per element and cancels the node by throwing.
        if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
        {
          throw new OperationCanceledException();
        }
        if (null != structuralElements[i] && null != structuralElements[i].InternalElement && selectedCategories.Contains(structuralElements[i].InternalElement.Category.Id.Value))
        {
          RevitShared.StartCreateNewElement(structuralElements[i].Id);
          Autodesk.DesignScript.Geometry.Geometry geometry = null;
          ActualLocationHelpers.LocationError locationError = ActualLocationHelpers.LocationError.Ok;
          bool catchedError = false;
          try
          {
            // locationError is passed as an out argument, so the catch reports whatever value the
            // call set before throwing; if nothing was set, it stays Ok.
            geometry = Analysis.GetActualLocation(structuralElements[i], out locationError,  out RevitShared.CurrentException);
          }
          catch (Exception ex)
          {
            catchedError = true;
            RevitShared.WriteError(locationError, ex.Message);
          }
          // A null result without an exception is still reported, with an empty message.
          if ((geometry == null) && (!catchedError))
          {
            RevitShared.WriteError(locationError, "");
          }
          // Only elements that produced geometry are kept. Both output lists therefore stay equal
          // in length and aligned by index, and they may be shorter than the input.
          if (null != geometry)
          {
            resultEle.Add(structuralElements[i]);
            resultGeo.Add(geometry);
          }
        }
      }
      Document.Application.PurgeReleasedAPIObjects();
      return new Dictionary<string, object> { { nameof(structuralElements), resultEle }, { "geometry", resultGeo } };
    }

    /// <summary>
    /// Compute geometrical data for Structural Columns, Floors, Beams, Walls, Fabric Areas nodes
    /// </summary>
    /// <param name="structuralElements">List of elements</param>
    /// <param name="useOnlyStructuralLayer">Use only the structural  layer for materials with multilayer otherwise use the entire thickness</param>
    [NodeName("Compute Geometrical Data")]
    [NodeCategory("Query")]
    public static List<ElementGeometricalData> ComputeGeometricalData(List<Element> structuralElements, bool useOnlyStructuralLayer = true)
    {
      Document.Application.PurgeReleasedAPIObjects();
      var resultGeom = new List<ElementGeometricalData>{};
      // Holds the keys already computed, so elements that share a key give a single entry in the
      // result.
      var computedIds = new HashSet<long>{};

      if (null == structuralElements)
      {
        return resultGeom;
      }

      for (var i = 0; i < structuralElements.Count; i++)
      {
        if (null != structuralElements[i] && null != structuralElements[i].InternalElement)
        {
          try
          {
            var geomKey = ElementGeometricalData.GetGeometricalDataKey(structuralElements[i].InternalElement);
            if (computedIds.Contains(geomKey))
            {
              continue;
            }
            var element = ElementGeometricalData.ComputeGeometricalData(geomKey, structuralElements[i].InternalElement, useOnlyStructuralLayer);
            if (element != null)
            {
              resultGeom.Add(element);
              // The key is recorded only after a non-null result, so a key that produced null is
              // tried again for the next element that shares it.
              computedIds.Add(geomKey);
            }
          }
          catch (Exception ex)
          {
            // A failing element is logged and the remaining elements are still computed.
            RevitShared.WriteError(ex.Message);
          }
        }
      }
      
      Document.Application.PurgeReleasedAPIObjects();
      return resultGeom;
		}

		/// <summary>
		/// Aligns the elements to the reference planes
		/// </summary>
		/// <param name="structuralElements">Elements to align</param>
		/// <param name="geometry">Geometry associated to the elements</param>
		/// <param name="referencePlanes">List of Dynamo plane input</param>
		/// <param name="geomData">Geometrical Data</param>
		[NodeName("Align Elements to Grids")]
    [NodeCategory("Align")]
    [MultiReturn(new[] { "structuralElements", "geometry" , "alignedElements" })]
    public static Dictionary<string, object> AlignInPlan(List<Element> structuralElements, List<Autodesk.DesignScript.Geometry.Geometry> geometry, 
		List<Plane> referencePlanes, List<ElementGeometricalData> geomData)
    {
			var timer = RevitShared.TracingStart();
			Document.Application.PurgeReleasedAPIObjects();
			// Gathers the ids handed to the alignment calls and is returned as alignedElements. It
			// comes back empty when the input is invalid.
			var alignedEles = new HashSet<long> { };

      //Check if we have valid input
      if (structuralElements == null || geometry == null || structuralElements.Count != geometry.Count || geomData == null)
      {
        return new Dictionary<string, object> { { nameof(structuralElements), structuralElements }, { nameof(geometry), geometry }, { "alignedElements", alignedEles } };
      }

			RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Properties.Resources.R180);

			var analytics = structuralElements.AsDictionary(geometry);
      var geomDataDict = geomData.AsDictionary();


			//Filter the Revit Elements we need
			var predicateS = new Func<Element, bool>((elem =>
      {
        if (null == elem || null == elem.InternalElement) return false;
        var selCat = elem.InternalElement.Category.BuiltInCategory;
        // Floors and fabric areas are not included, so their geometry is returned unchanged.
        return selCat == BuiltInCategory.OST_Columns || selCat == BuiltInCategory.OST_Walls || selCat == BuiltInCategory.OST_StructuralFraming;
      }));
      var analyticalGeometry = analytics.Where(x => predicateS(x.Key))
                                        .ToDictionary(x => x.Key, y => y.Value);


			//We convert the DS planes to a normalized plane equation
			var planeEquations = PlaneEquationHelper.AsPlanesEquation(referencePlanes);

      //We compute the mutual intersections between the reference planes
      var planesMutualIntersectionsMap = PlaneIntersectionUtils.BuildPlaneIntersectionsMap(planeEquations);

			double distanceThreshold = GridLineCluster.MaximumDistanceFromElementToCluster;

      // The loop enumerates the filtered copy while assigning into analytics, so the enumerated
      // dictionary is not modified.
      foreach (var elem in analyticalGeometry)
      {
        if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
        {
          throw new OperationCanceledException();
        }
        // The same alignedEles set and geometrical data dictionary are passed for every element.
        analytics[elem.Key] = elem.Key.AlignGeometryOnReferencePlanes(planesMutualIntersectionsMap, planeEquations, analytics[elem.Key], distanceThreshold, alignedEles, geomDataDict);
      }
		  Document.Application.PurgeReleasedAPIObjects();
			RevitShared.TracingEnd(timer);
			return new Dictionary<string, object> { { nameof(structuralElements), analytics.Keys }, { nameof(geometry), analytics.Values }, { "alignedElements", alignedEles } };
    }
  }
}
