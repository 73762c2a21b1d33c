/*
 * Builds a Revit floor from a Dynamo surface, using the surface's centre normal to choose among
 * three kinds of floor: a flat one, one with a slope arrow, or one whose slab-shape vertices are
 * raised to match the surface. BySurface gets the outer and inner boundary polycurves through
 * SuppsDynCore and sorts the outer boundary points by height. It converts every loop to a Revit
 * CurveLoop, first pulling the loop onto the level plane when the surface is slanted. Then, inside
 * one Dynamo-managed transaction, it creates the floor, offsets it so its top meets the lowest
 * boundary point, and, for the two-axis case, edits the shape vertices.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using RevitServices.Persistence;
using RevitServices.Transactions;

using Dynamo;

using Revit.Elements;
using Revit.GeometryConversion;
using Revit.GeometryReferences;
using Revit.Elements.InternalUtilities;

using revitDB = Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Reference = Autodesk.Revit.DB.Reference;
using Autodesk.Revit.DB;
using Level = Revit.Elements.Level;
using DynamoCoreExtensionsTeltaLia;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry;
using DynamoUnits;
using revDB = Autodesk.Revit.DB;
using AnalyticalAutomation.Properties;

namespace AnalyticalAutomation.Geometry
{
    [IsVisibleInDynamoLibrary(false)]
    public static class Floor
    {
        /// <summary>
        /// Creates a slanted or non slanted Floor from a surface, using its outer and inner boundaries.
        /// <para>slanting option - NotSlanted: creates a flat floor from the surface boundaries.</para>
        /// <para>slanting option - SlantedOnOneMainAxis: creates a floor with a slope arrow along the steeper isoline of the surface.</para>
        /// <para>slanting option - SlantedOnBothMainAxes: creates a floor and moves its shape vertices to the heights of the surface boundary points.</para>
        /// </summary>
        /// <param name="surface">Surface defining the Floor boundaries and slope.</param>
        /// <param name="floorType">Floor type</param>
        /// <param name="level">Level the Floor is attached to.</param>
        /// <returns></returns>
        public static Revit.Elements.Floor BySurface(Autodesk.DesignScript.Geometry.Surface surface, Revit.Elements.FloorType floorType, Level level)
        {
            // All three inputs are required; they are checked before any geometry or document work
            // begins.
            if (surface == null) throw new ArgumentNullException(nameof(surface));
            if (floorType == null) throw new ArgumentNullException(nameof(floorType));
            if (level == null) throw new ArgumentNullException(nameof(level));
           
            // Surfaces whose perimeter includes an elliptical arc are refused before any boundary
            // extraction.
            if (surface.PerimeterCurves().Any(curveDyn => curveDyn is EllipseArc))
                throw new NotSupportedException(Resources.SurfacesContainingEllipseArcsNotSupported);

            SurfaceSuppsDynCore surfaceSuppsDynCore = surface.SuppsDynCore();
            IReadOnlyList<Autodesk.DesignScript.Geometry.PolyCurve> outerPolyCurves = surfaceSuppsDynCore.GetOuterPolyCurves();
            IReadOnlyList<List<Autodesk.DesignScript.Geometry.PolyCurve>> innerPolyCurves = surfaceSuppsDynCore.GetInnerPolyCurves();

            // Points from the outer loops are sorted by Z. The first one fixes the floor's height
            // offset, and the sorted list is later reused as the target heights for shape editing.
            List<revDB.XYZ> xyzCollection = new List<revDB.XYZ>();
            foreach (Autodesk.DesignScript.Geometry.PolyCurve polyCurve in outerPolyCurves)
            {
                xyzCollection.AddRange(polyCurve.GetAllPointAsRvt());
            }
            xyzCollection = xyzCollection.OrderBy(xyz => xyz.Z).ToList();
            revDB.XYZ lowPoint = xyzCollection.First();
            revDB.XYZ highPoint = xyzCollection.Last();

            // Outer loops come first, then every inner loop flattened into the same list;
            // Floor.Create receives them all together as boundary loops.
            List<Autodesk.DesignScript.Geometry.PolyCurve> polyCurveList = new List<Autodesk.DesignScript.Geometry.PolyCurve>();
            polyCurveList.AddRange(outerPolyCurves);
            foreach (List<Autodesk.DesignScript.Geometry.PolyCurve> innerPolyCurvesList in innerPolyCurves)
                polyCurveList.AddRange(innerPolyCurvesList);

            SlantingOption entrySlantingOption = DetermineSlanting(surface);

            List<revDB.CurveLoop> rvtCurveLoops = new List<revDB.CurveLoop>();
            foreach (Autodesk.DesignScript.Geometry.PolyCurve polyCurve in polyCurveList)
            {
                Autodesk.DesignScript.Geometry.PolyCurve localPolyCurve = polyCurve;

                // slanted boundaries are pulled onto the level plane
                if (entrySlantingOption != SlantingOption.NotSlanted)
                {
                    // The plane passes through the level's elevation with an upward normal.
                    // Pulling the loop onto it gives a flat outline at level height, and the slope
                    // or vertex edits then supply the height.
                    Autodesk.DesignScript.Geometry.Point originPoint = Autodesk.DesignScript.Geometry.Point.ByCoordinates(0, 0, level.ProjectElevation);
                    localPolyCurve = polyCurve.PullOntoPlane(Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(originPoint, Autodesk.DesignScript.Geometry.Vector.ZAxis())) as Autodesk.DesignScript.Geometry.PolyCurve;
                }

                // Each segment is converted and appended in the polycurve's own order, so the
                // Revit loop follows the same path.
                revDB.CurveLoop curveLoop = new revDB.CurveLoop();              
                localPolyCurve.Curves().ForEach(curveDyn =>
                {
                    curveLoop.Append(curveDyn.ToRevitType());
                });
                rvtCurveLoops.Add(curveLoop);
            }
            // Opens or joins Dynamo's transaction on the shared document; TransactionTaskDone at
            // the end closes this task.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            // A null arrow and a zero slope are what Floor.Create receives for the flat and the
            // two-axis cases, so those floors start out unsloped.
            revDB.Line slopeArrowRvtLine = null;
            double slopeRadians = 0;

            if (entrySlantingOption == SlantingOption.SlantedOnOneMainAxis)
            {
                // The slope arrow follows the steeper of the two isolines through the surface centre.

                Autodesk.DesignScript.Geometry.Curve horAxis = surface.GetIsoline(0, 0.5);
                // Isolines in direction 0 and direction 1, both taken at parameter 0.5, cross at
                // the surface centre; their tangents there are compared by steepness.
                Autodesk.DesignScript.Geometry.Curve verAxis = surface.GetIsoline(1, 0.5);
                Autodesk.DesignScript.Geometry.Vector tangentAtCenterHor = horAxis.TangentAtParameter(0.5);
                Autodesk.DesignScript.Geometry.Vector tangentAtCenterVer = verAxis.TangentAtParameter(0.5);

                // The isoline whose centre tangent has the larger absolute Z wins. For example,
                // tangent Z values of 0.3 and 0.0 pick the horizontal isoline.
                Autodesk.DesignScript.Geometry.Curve slopeBase = Math.Abs(tangentAtCenterHor.Z) > Math.Abs(tangentAtCenterVer.Z) ? horAxis : verAxis;

                Autodesk.DesignScript.Geometry.Point originPoint = Autodesk.DesignScript.Geometry.Point.ByCoordinates(0, 0, level.ProjectElevation);
                Autodesk.DesignScript.Geometry.Curve slopeBaseProj = slopeBase.PullOntoPlane(Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(originPoint, Autodesk.DesignScript.Geometry.Vector.ZAxis()));

                // Rise divided by curve length is the sine of the incline for a straight isoline.
                // For example, a rise of 1 over a length of 2 gives 0.5, and Asin turns that into
                // about 0.5236 radians, or 30 degrees.
                double slopeRatio = (slopeBase.EndPoint.Z - slopeBase.StartPoint.Z) / slopeBase.Length;

                slopeArrowRvtLine = slopeBaseProj.ToRevitType() as revDB.Line;
                slopeRadians = Math.Asin(slopeRatio);

            }

            // The arguments are the document, all loops, the type id, the level id, true for a
            // structural floor, the arrow and the slope. Regenerate makes the floor's faces
            // available for the projection that follows.
            revDB.Floor floor = revDB.Floor.Create(RevitShared.Document, rvtCurveLoops, floorType.InternalElement.Id, level.InternalElement.Id, true, slopeArrowRvtLine, slopeRadians);
            RevitShared.Document.Regenerate();

            // The lowest boundary point is projected straight down onto the floor's top face. For
            // example, if the point is at Z 3.0 and the top face below it is at 0.5, the height
            // offset is set to 2.5 so the top passes through that point.
            revDB.XYZ projLowPointRvt = floor.GetVerticalProjectionPoint(lowPoint, revDB.FloorFace.Top);
            double defaultOffset = lowPoint.Z - projLowPointRvt.Z;

            floor.SetParameterById(revDB.BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, defaultOffset);

            if (entrySlantingOption == SlantingOption.SlantedOnBothMainAxes)
            {

                // The document is regenerated before and after enabling the editor, so the
                // vertices read next reflect the new offset and the enabled shape.
                RevitShared.Document.Regenerate();
                SlabShapeEditor slabShapeEditor = floor.GetSlabShapeEditor();
                slabShapeEditor.Enable();
                RevitShared.Document.Regenerate();

                // Target points are all outer boundary points plus all inner loop points, each
                // carrying the Z the floor should reach there.
                List<revDB.XYZ> slabShapeVerticesListExpected = new List<revDB.XYZ>();

                slabShapeVerticesListExpected.AddRange(xyzCollection);
                foreach (Autodesk.DesignScript.Geometry.PolyCurve polyCurve in innerPolyCurves.SelectMany(innerPolyCurvesList => innerPolyCurvesList))
                {
                    slabShapeVerticesListExpected.AddRange(polyCurve.GetAllPointAsRvt());
                }

                List<SlabShapeVertex> slabShapeVerticesList = slabShapeEditor.SlabShapeVertices.Cast<SlabShapeVertex>().ToList();
                // Both lists are sorted by X, then Y. The match itself is made by Find within
                // RevitShared.Tolerance, so the sort only fixes the order in which vertices are
                // edited.
                slabShapeVerticesListExpected = slabShapeVerticesListExpected.OrderBy(xyz => xyz.X).ThenBy(xyz => xyz.Y).ToList();
                slabShapeVerticesList = slabShapeVerticesList.OrderBy(vertex => vertex.Position.X).ThenBy(vertex => vertex.Position.Y).ToList();
                foreach (SlabShapeVertex slabShapeVertex in slabShapeVerticesList)
                {
                    // Each vertex is moved by the target Z minus its current Z; for example, a
                    // target of 4.2 and a vertex at 3.0 give a rise of 1.2. If no target lies
                    // within tolerance in X and Y, Find returns null and reading Z throws.
                    double deltaZ = slabShapeVerticesListExpected.Find(rvtPoint => slabShapeVertex.Position.X.AlmostEquals(rvtPoint.X, RevitShared.Tolerance)
                    && slabShapeVertex.Position.Y.AlmostEquals(rvtPoint.Y, RevitShared.Tolerance))
                        .Z - slabShapeVertex.Position.Z;

                    slabShapeEditor.ModifySubElement(slabShapeVertex, deltaZ);

                }
            }
            // The transaction task is closed before the Revit floor is wrapped as a Dynamo
            // element.
            TransactionManager.Instance.TransactionTaskDone();
            return floor.ToDSType(true) as Revit.Elements.Floor;

        }

        internal enum SlantingOption { NotSlanted, SlantedOnOneMainAxis, SlantedOnBothMainAxes }
        /// <summary>
        /// Only the normal at surface parameter (0.5, 0.5) is sampled. If its absolute dot product
        /// with Z is about 1, the surface is flat. If its X or Y component is about 0, it tilts
        /// about one axis only; for example, a normal of (0, 0.6, 0.8) gives SlantedOnOneMainAxis,
        /// while (0.3, 0.4, 0.866) gives SlantedOnBothMainAxes.
        /// </summary>
        internal static SlantingOption DetermineSlanting(Autodesk.DesignScript.Geometry.Surface surfaceDyn)
        {

            Autodesk.DesignScript.Geometry.Vector surfaceNormalDyn = surfaceDyn.NormalAtParameter(0.5, 0.5);
            Autodesk.DesignScript.Geometry.Vector vectorUP = Autodesk.DesignScript.Geometry.Vector.ZAxis();
            if (Math.Abs(surfaceNormalDyn.Dot(vectorUP)).AlmostEquals(1, RevitShared.Tolerance))
                return SlantingOption.NotSlanted;
            
            if (surfaceNormalDyn.X.AlmostEquals(0, RevitShared.Tolerance) || surfaceNormalDyn.Y.AlmostEquals(0, RevitShared.Tolerance))
            {
                return SlantingOption.SlantedOnOneMainAxis;
            }            
            return SlantingOption.SlantedOnBothMainAxes;
        }

    }
}
