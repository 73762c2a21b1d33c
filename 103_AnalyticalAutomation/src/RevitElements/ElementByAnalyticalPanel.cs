/*
 * Creates or updates the physical wall or floor that corresponds to a Revit analytical panel,
 * openings included. ByAnalyticalPanel resolves the matching wall or floor type, then either
 * creates an element through TryCreatePlanarElement and associates it, or updates the associated
 * one. An update covers contour, levels and offsets, hosted elements and openings. It falls back
 * to RecreateFloor or RecreateWall when an in-place edit cannot express the new shape. Floor
 * contours are rewritten inside a sketch edit scope and explicit transactions whose warnings are
 * dismissed, while ExtractTranslationComponent derives how far hosted elements move. Failures come
 * back as message strings from the shared ERROR helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Dynamo.Graph.Nodes;
using DynamoCoreExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia.DynHelpers;
using DynamoUnits;
using Revit.Elements;
using Revit.GeometryConversion;
using RevitServices.Transactions;
using Curve = Autodesk.Revit.DB.Curve;
using CurveElement = Autodesk.Revit.DB.CurveElement;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;
using Floor = Autodesk.Revit.DB.Floor;
using Level = Autodesk.Revit.DB.Level;
using Opening = Autodesk.Revit.DB.Opening;
using Wall = Autodesk.Revit.DB.Wall;
using ActualLocationHelpers = DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;

namespace AnalyticalAutomation.RevitElements
{
    public static partial class Element
    {
        /// <summary>
        /// Renders new Revit element or updates already associated element.
        /// <br> </br>
        /// If analytical panel has not been mapped to Revit element yet or it is associated to another element of incompatible type, 
        /// new element will be created or an existing element updated 
        /// using analytical panel parameters values or provided optional input.
        /// <br> </br>
        /// If analytical panel is mapped to the Revit element of compatible type, analytical panel settings will be pushed to the Revit element.
        /// <para>Args:</para>
        /// <para>    analyticalPanel: Dynamo analytical panel.</para>
        /// <para>    updateGeometry: True if Revit element geometry should be updated to Analytical Panel geometry, or false to preserve original element geometry.</para>
        /// <para>    updateParameters: True if Revit element changeable parameters values should be updated to values defined with Analytical Panel, or false to preserve original parameters values of element.</para>
        /// <para>    includeOpenings: True if openings should be included in creating Revit element.</para>
        /// <para>    preserveExistingJoin: True if Revit element should preserve its current join ending definitons when being updated (not affected by the value of the generateDefaultJoin input), or false if new join ending definitons should be applied when updating the element.</para>
        /// <para>    generateDefaultJoin: Set to true to allow joining ends of Wall element at nodes on the Wall category layer,
        /// or false to disallow joining / cutting of the material for all wall categories at the database level (also known as Join at End).
        /// </para>
        /// </summary>
        [NodeCategory("Create")]
        public static object ByAnalyticalPanel(
            Revit.Elements.Element analyticalPanel,
            bool updateGeometry = true,
            bool updateParameters = true,
            bool includeOpenings = true,
            bool preserveExistingJoin = true,
            bool generateDefaultJoin = true)
        {
            // Runs only in a project document; otherwise the node returns an error message.
            if (!RevitShared.Document.IsFamilyDocument)
            {
                if (analyticalPanel == null)
                    return ERROR(new ArgumentNullException(nameof(analyticalPanel)).ToString());

                if (!(analyticalPanel.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalPanel))
                    return ERROR($"{Properties.Resources.ElementMustBeAnalyticalPanel}", analyticalPanel.Id);

                var analyticalPanelDyn = AnalyticalAutomation.AnalyticalElements.AnalyticalElement.ConvertFromElement(analyticalPanel)
                    as AnalyticalAutomation.AnalyticalElements.AnalyticalPanel;

                if (!(analyticalPanelDyn.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt))
                    return ERROR($"{Properties.Resources.ElementNotValid}", analyticalPanel.Id);

                HostObjAttributes matchingTypeRvt;
                // The match comes back twice: as an enum that chooses wall or floor, and as the
                // Revit type to apply, which is null when no concrete type matches.
                var matchingTypeDyn = analyticalPanelDyn.DetermineMatchingElementType(out matchingTypeRvt);

                // A wall or floor result without a concrete type, and a None result, each return
                // their own resource message.
                if (matchingTypeDyn == AnalyticalPanelMatchingTypeEnum.Wall &&
                    matchingTypeRvt == null)
                    return ERROR($"{Properties.Resources.AnalyticalPanelOfWallNotMathingType}", analyticalPanel.Id);

                if (matchingTypeDyn == AnalyticalPanelMatchingTypeEnum.Floor &&
                    matchingTypeRvt == null)
                    return ERROR($"{Properties.Resources.AnalyticalPanelOfFloorNotMathingType}", analyticalPanel.Id);

                if (matchingTypeDyn == AnalyticalPanelMatchingTypeEnum.None)
                {
                    return ERROR($"{Properties.Resources.AnalyticalPanelNotMatchingType}", analyticalPanel.Id);
                }

                var associatedElement = analyticalPanelDyn.GetAssociatedElementIfExists();

                Revit.Elements.Element physicalElementDyn = null;

                // With no associated element, the element is created, a wall gets its end joins
                // from generateDefaultJoin, and the result is associated; floors get no join
                // setting.
                if (associatedElement is null)
                {
                    string errorMessage;
                    physicalElementDyn = TryCreatePlanarElement(analyticalPanelDyn, matchingTypeDyn, matchingTypeRvt, includeOpenings, out errorMessage);
                    if (errorMessage != null) return ERROR(errorMessage);

                    if (matchingTypeDyn == AnalyticalPanelMatchingTypeEnum.Wall)
                        SetWallJoin(physicalElementDyn, generateDefaultJoin);

                    analyticalPanelDyn.AssociateElementWithNoElementTypeCheck(physicalElementDyn);

                    return physicalElementDyn;
                }
                else
                {
                    // if there is existing element that is part of group even one-to-one relation should be preserved,
                    // if relation broken - do not allow existing element update
                    if (!analyticalPanel.IsOneToOneRelation())
                        return null;

                    physicalElementDyn = associatedElement;
                    // An element inside a group is returned as it is, with no geometry, parameter
                    // or join update.
                    if (physicalElementDyn.InternalElement.GroupId != ElementId.InvalidElementId)
                    {
                        return physicalElementDyn;
                    }

                    // && binds tighter than ||, so this rejects three cases: an associated element
                    // that is neither a wall nor a floor, a wall whose matching type is not Wall,
                    // and a floor whose matching type is not Floor. After this check the element
                    // is a wall or a floor, which the parameter update below depends on.
                    if (!(associatedElement is Revit.Elements.Wall)
                        && !(associatedElement is Revit.Elements.Floor)
                        || associatedElement is Revit.Elements.Wall
                        && matchingTypeDyn != AnalyticalPanelMatchingTypeEnum.Wall
                        || associatedElement is Revit.Elements.Floor
                        && matchingTypeDyn != AnalyticalPanelMatchingTypeEnum.Floor
                        )
                    {
                        return ERROR(
                            $"{Properties.Resources.AnalyticalPanelAssociatedToAnotherType_NoUpdate}", analyticalPanel.Id);
                    }

                    if (updateGeometry)
                    {
                        // The surface is validated for the target category first, so a failing
                        // surface returns an error before anything changes.
                        if (matchingTypeDyn == AnalyticalPanelMatchingTypeEnum.Wall)
                        {
                            if (!analyticalPanelDyn.Surface.HasGeometryProperForWall())
                            {
                                return ERROR(
                                    $"{Properties.Resources.AnalyticalPanelOfWallWithInvalidGeometry}", analyticalPanel.Id);
                            }
                        }
                        else if (!analyticalPanelDyn.Surface.HasGeometryProperForFloor())
                        {
                            return ERROR(
                                $"{Properties.Resources.AnalyticalPanelOfFloorWithInvalidGeometry}", analyticalPanel.Id);
                        }

                        var analyticalSurfaceDyn = analyticalPanelDyn.Surface;
                        // When the analytical panel has no surface, the geometry is left as it is
                        // and only openings are reconciled.
                        if (analyticalSurfaceDyn != null)
                        {
                            Autodesk.DesignScript.Geometry.Surface physicalSurfaceDyn = null;
                            try
                            {
                                // Argument and not-supported exceptions from the location lookup
                                // are swallowed and leave physicalSurfaceDyn null, which is then
                                // treated as a geometry difference.
                                physicalSurfaceDyn = physicalElementDyn.GetActualLocation(out ActualLocationHelpers.LocationError _, out var _) as Autodesk.DesignScript.Geometry.Surface;
                            }
                            catch (Exception e) when (e is ArgumentNullException
                                                          || e is ArgumentException
                                                          || e is NotSupportedException)
                            {
                            }

                            // The element changes only when its actual location is absent or
                            // differs from the analytical surface; otherwise only openings are
                            // reconciled.
                            if (physicalSurfaceDyn is null
                                || !analyticalSurfaceDyn.SuppsDynCore(true).IsEqual(physicalSurfaceDyn)
                            )
                            {
                                if (!physicalElementDyn.InternalElement.Pinned) // modify only unpinned elements
                                {
                                    // A floor is recreated instead of edited whenever either
                                    // surface is slanted. An absent physical surface counts as not
                                    // slanted, so then only the analytical slant decides.
                                    var analyticalSlantingStatus =
                                        AnalyticalAutomation.Geometry.Floor.DetermineSlanting(analyticalSurfaceDyn);
                                    var physicalSlantingStatus =
                                        physicalSurfaceDyn is null
                                            ? AnalyticalAutomation.Geometry.Floor.SlantingOption.NotSlanted
                                            : AnalyticalAutomation.Geometry.Floor.DetermineSlanting(physicalSurfaceDyn);

                                    if (physicalElementDyn is Revit.Elements.Floor
                                        && (
                                                analyticalSlantingStatus != AnalyticalAutomation.Geometry.Floor.SlantingOption.NotSlanted
                                                ||
                                                physicalSlantingStatus != AnalyticalAutomation.Geometry.Floor.SlantingOption.NotSlanted
                                            )
                                    )
                                    {
                                        return RecreateFloor(
                                            associatedElement, analyticalPanel,
                                            analyticalPanelDyn,
                                            matchingTypeRvt, includeOpenings);
                                    }
                                    
                                    // A wall is recreated when either surface is not bounded by
                                    // exactly four curves, such as a triangle or an L shape. When
                                    // the physical surface is absent this test is skipped and the
                                    // contour update is tried instead.
                                    if (physicalElementDyn is Revit.Elements.Wall 
                                        && physicalSurfaceDyn != null
                                        && (analyticalSurfaceDyn.PerimeterCurves().Count() != 4
                                            || physicalSurfaceDyn.PerimeterCurves().Count() != 4))
                                    {
                                        return RecreateWall(
                                            associatedElement, analyticalPanel,
                                            analyticalPanelDyn,
                                            matchingTypeRvt, includeOpenings,
                                            generateDefaultJoin);
                                    }
                                    else if (!UpdateElementContour(physicalElementDyn, analyticalPanelRvt))
                                    {
                                        // UpdateElementContour returns false only from its floor
                                        // branch, so this fallback always recreates a floor.
                                        return RecreateFloor(
                                            associatedElement, analyticalPanel,
                                            analyticalPanelDyn,
                                            matchingTypeRvt, includeOpenings);
                                    }

                                    // this allows openings to be successfully repositioned
                                    // when the host panel is moved in the model
                                    TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
                                    RevitShared.Document.Regenerate();
                                    TransactionManager.Instance.TransactionTaskDone();
                                }

                                // Openings are reconciled even when the element is pinned and its
                                // contour was left as it was.
                                UpdateOpenings(physicalElementDyn, analyticalPanelDyn, includeOpenings);
                            }
                            else
                            {
                                UpdateOpenings(physicalElementDyn, analyticalPanelDyn, includeOpenings);
                            }
                        }
                        else
                        {
                            UpdateOpenings(physicalElementDyn, analyticalPanelDyn, includeOpenings);
                        }
                    }

                    if (updateParameters)
                    {
                        // Type, levels and offsets are set from the analytical panel. The
                        // compatibility check above guarantees that the else branch holds a floor.
                        if (physicalElementDyn is Revit.Elements.Wall)
                        {
                            var wallRvt = physicalElementDyn.InternalElement as Autodesk.Revit.DB.Wall;
                            wallRvt.WallType = matchingTypeRvt as Autodesk.Revit.DB.WallType;

                            UpdateWallLevelsAndOffsetsParameters(wallRvt, analyticalPanelRvt);
                        }
                        else
                        {
                            var floorRvt = physicalElementDyn.InternalElement as Autodesk.Revit.DB.Floor;
                            floorRvt.FloorType = matchingTypeRvt as Autodesk.Revit.DB.FloorType;

                            UpdateFloorLevelAndOffsetParameters(floorRvt, analyticalPanelRvt);
                        }
                    }

                    // Only walls get join settings, and only when existing joins are not
                    // preserved.
                    if (!preserveExistingJoin && physicalElementDyn is Revit.Elements.Wall)
                        SetWallJoin(physicalElementDyn, generateDefaultJoin);

                    return physicalElementDyn;
                }
            }
            else
            {
                return ERROR($"{Properties.Resources.CannotBeUsedInAFamilyProject}");
            }
        }

        // Create

        private static Revit.Elements.Element TryCreatePlanarElement(
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            AnalyticalPanelMatchingTypeEnum determinedType,
            HostObjAttributes matchingType,
            bool includeOpenings,
            out string errorMessage)
        {
            // Rejects ellipse arcs in the panel perimeter, and in opening perimeters only when
            // openings are included, before any element is made. Creation exceptions become
            // errorMessage with a null element.
            Revit.Elements.Element physicalElementDyn = null;

            errorMessage = null;

            if (analyticalPanelDyn.Surface.PerimeterCurves().Any(curveDyn => curveDyn is Autodesk.DesignScript.Geometry.EllipseArc))
            {
                errorMessage = ERROR(
                    $"{Properties.Resources.AnalyticalPanelGeometryNotSupported_EllipseArcsNotSupported}", analyticalPanelDyn.Id);
                return physicalElementDyn;
            }

            if (includeOpenings)
            {
                foreach (var analyticalOpeningDyn in analyticalPanelDyn.Openings)
                {
                    if (analyticalOpeningDyn.Surface.PerimeterCurves().Any(curveDyn => curveDyn is Autodesk.DesignScript.Geometry.EllipseArc))
                    {
                        errorMessage = ERROR(
                            $"{Properties.Resources.AnalyticalPanelOpeningsGeometryNotSupported_EllipseArcsNotSupported}", analyticalPanelDyn.Id);
                        return physicalElementDyn;
                    }
                }
            }

            try
            {
                // Any type other than Wall is built as a floor; ByAnalyticalPanel has already
                // returned for None.
                if (determinedType == AnalyticalPanelMatchingTypeEnum.Wall)
                    physicalElementDyn = CreateWall(analyticalPanelDyn, matchingType, includeOpenings);

                else
                    physicalElementDyn = CreateFloor(analyticalPanelDyn, matchingType, includeOpenings);
            }
            catch (Exception e)
            {
                errorMessage = ERROR(e.Message);
            }

            return physicalElementDyn;
        }

        private static Revit.Elements.Wall CreateWall(
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            HostObjAttributes matchingType,
            bool includeOpenings)
        {
            // The wall spans from the panel's lowest to its highest associated level. The type is
            // passed only when the matching type is a WallType; otherwise null goes to
            // Wall.BySurface.
            var analyticalPanelRvt = analyticalPanelDyn.InternalElement as Autodesk.Revit.DB.Structure.AnalyticalPanel;

            var baseLevelIdRvt = analyticalPanelRvt.GetLowestAssociatedLevel();
            var baseLevelDyn = RevitShared.Document.GetElement(baseLevelIdRvt).ToDSType(true) as Revit.Elements.Level;

            var topLevelIdRvt = analyticalPanelRvt.GetHighestAssociatedLevel();
            var topLevelDyn = RevitShared.Document.GetElement(topLevelIdRvt).ToDSType(true) as Revit.Elements.Level;

            var surface = analyticalPanelDyn.Surface;
            var wallTypeDyn = matchingType is Autodesk.Revit.DB.WallType
                ? (matchingType as Autodesk.Revit.DB.WallType).ToDSType(true) as Revit.Elements.WallType
                : null;

            var wallDyn = AnalyticalAutomation.Geometry.Wall.BySurface(surface, wallTypeDyn, baseLevelDyn, topLevelDyn);

            // Each analytical opening's outer contour becomes a physical opening;
            // CreatePhysicalOpening skips non-rectangular contours on walls.
            if (wallDyn != null && includeOpenings)
            {
                foreach (var analyticalOpening in analyticalPanelDyn.Openings)
                {
                    CreatePhysicalOpening(analyticalPanelRvt.Document, wallDyn.InternalElement, analyticalOpening.InternalAnalyticalOpening.GetOuterContour());
                }
            }

            return wallDyn;
        }

        private static Revit.Elements.Floor CreateFloor(
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            HostObjAttributes matchingType,
            bool includeOpenings)
        {
            var analyticalPanelRvt = analyticalPanelDyn.InternalElement as Autodesk.Revit.DB.Structure.AnalyticalPanel;

            // Floors use only the lowest associated level as their host level.
            var baseLevelIdRvt = analyticalPanelRvt.GetLowestAssociatedLevel();
            var baseLevelDyn = RevitShared.Document.GetElement(baseLevelIdRvt).ToDSType(true) as Revit.Elements.Level;

            var surface = analyticalPanelDyn.Surface;
            var floorTypeDyn = matchingType is Autodesk.Revit.DB.FloorType
                ? (matchingType as Autodesk.Revit.DB.FloorType).ToDSType(true) as Revit.Elements.FloorType
                : null;

            var floorDyn = AnalyticalAutomation.Geometry.Floor.BySurface(surface, floorTypeDyn, baseLevelDyn);

            if (floorDyn != null && includeOpenings)
            {
                foreach (var analyticalOpening in analyticalPanelDyn.Openings)
                {
                    CreatePhysicalOpening(analyticalPanelRvt.Document, floorDyn.InternalElement, analyticalOpening.InternalAnalyticalOpening.GetOuterContour());
                }
            }

            return floorDyn;
        }

        private static object RecreateFloor(
            Revit.Elements.Element physicalAssociatedElementDyn,
            Revit.Elements.Element analyticalPanel,
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            HostObjAttributes matchingType,
            bool includeOpenings)
        {
            // The replacement is created before the old element is deleted, so a null result
            // returns null and leaves the old element and its association untouched.
            var physicalElementDyn = CreateFloor(analyticalPanelDyn, matchingType, includeOpenings);
            if (physicalElementDyn == null)
                return null;

            string errorMessage;
            TryToDeleteRevitElement(physicalAssociatedElementDyn.InternalElement.Id, out errorMessage);
            if (errorMessage != null) return ERROR(errorMessage);

            // The association moves to the new element only after the old element is gone.
            analyticalPanel.RemoveAssociation();
            analyticalPanelDyn.AssociateElementWithNoElementTypeCheck(physicalElementDyn);

            return physicalElementDyn;
        }

        private static object RecreateWall(
            Revit.Elements.Element physicalAssociatedElementDyn,
            Revit.Elements.Element analyticalPanel,
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            HostObjAttributes matchingType,
            bool includeOpenings,
            bool generateDefaultJoin)
        {
            var physicalElementDyn = CreateWall(analyticalPanelDyn, matchingType, includeOpenings);
            if (physicalElementDyn == null)
                return null;

            // The new wall gets its end joins from generateDefaultJoin, whatever
            // preserveExistingJoin says, before the old wall is deleted.
            SetWallJoin(physicalElementDyn, generateDefaultJoin);

            string errorMessage;
            TryToDeleteRevitElement(physicalAssociatedElementDyn.InternalElement.Id, out errorMessage);
            if (errorMessage != null) return ERROR(errorMessage);

            analyticalPanel.RemoveAssociation();
            analyticalPanelDyn.AssociateElementWithNoElementTypeCheck(physicalElementDyn);

            return physicalElementDyn;
        }

        private static void CreatePhysicalOpening(Autodesk.Revit.DB.Document doc,
            Autodesk.Revit.DB.Element hostElement,
            Autodesk.Revit.DB.CurveLoop contour)
        {
            // A missing document, host or contour makes this a no-op.
            if (doc == null
                || hostElement == null
                || contour == null)
                return;

            if (hostElement is Wall wall)
            {
                var contourPlane = contour.GetPlane();

                // Walls accept only planar rectangular contours, and other shapes are skipped
                // without error. The opening is given by two opposite corners: with sides A to B
                // and then B to C, the start of the first line is A and the end of the second is
                // C.
                if (contourPlane != null && contour.IsRectangular(contourPlane))
                {
                    var contourLines = contour.ToList();

                    doc.Create.NewOpening(wall, contourLines[0].GetEndPoint(0), contourLines[1].GetEndPoint(1));
                }
            }
            else if (hostElement is Floor)
            {
                // Floors take any contour, copied curve by curve into a CurveArray.
                var contourCurveArray = new CurveArray();

                foreach (var contourLine in contour)
                    contourCurveArray.Append(contourLine);

                doc.Create.NewOpening(hostElement, contourCurveArray, true);
            }
        }

        private static bool UpdateElementContour(
            Revit.Elements.Element physicalElementDyn,
            Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt)
        {
            // The wall path always reports success, and an element that is neither a wall nor a
            // floor also returns true. Only the floor path can return false, which tells
            // ByAnalyticalPanel to recreate the floor.
            if (physicalElementDyn?.InternalElement is Autodesk.Revit.DB.Wall wallRvt)
            {
                UpdateWallContour(
                    wallRvt,
                    analyticalPanelRvt);
            }
            else if (physicalElementDyn?.InternalElement is Autodesk.Revit.DB.Floor floorRvt)
            {

                return UpdateFloorContour(
                    floorRvt,
                    analyticalPanelRvt);
            }

            return true;
        }

        private static void UpdateWallContour(
            Autodesk.Revit.DB.Wall wallRvt,
            Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt)
        {
            if (wallRvt == null || analyticalPanelRvt == null)
                return;

            // An empty or absent contour leaves the wall unchanged.
            var analyticalPanelOuterContour = analyticalPanelRvt.GetOuterContour();

            if (analyticalPanelOuterContour == null || !analyticalPanelOuterContour.Any())
                return;

            // Extract the extreme points from the analytical panel
            var analyticalPanelBorderPointsRvt = analyticalPanelOuterContour
                .SelectMany(contour => new[] { contour.GetEndPoint(0), contour.GetEndPoint(1) })
                .ToList();

            // The panel's height range, taken from every contour end point, is used later to
            // derive the vertical shift of hosted elements.
            var analyticalPanelMinZ = analyticalPanelBorderPointsRvt.Min(point => point.Z);
            var analyticalPanelMaxZ = analyticalPanelBorderPointsRvt.Max(point => point.Z);

            // Extract the bottom contour edge of the analytical panel - lying at its lowest elevation
            var analyticalPanelTopContourRvt =
                analyticalPanelOuterContour.FirstOrDefault(contour =>
                 contour.GetEndPoint(0).Z.AlmostEquals(analyticalPanelMinZ, RevitShared.Tolerance) &&
                 contour.GetEndPoint(1).Z.AlmostEquals(analyticalPanelMinZ, RevitShared.Tolerance)
                );


            // The wall's original end points are kept before its location is replaced, so the move
            // can be measured afterwards.
            var locationCurveRvt = wallRvt.Location as LocationCurve;

            XYZ locationStartPointRvt = null;
            XYZ locationEndPointRvt = null;
            if (locationCurveRvt != null)
            {
                locationStartPointRvt = locationCurveRvt.Curve.GetEndPoint(0);
                locationEndPointRvt = locationCurveRvt.Curve.GetEndPoint(1);
            }

            // Base and top elevations stay 0 when a parameter is absent or its level does not
            // resolve; for example, a wall with no top constraint level keeps vertWallTopElev at
            // 0.
            double vertWallBaseElev = 0;
            double vertWallTopElev = 0;

            // Get the base and top value of the wall (in case the top is limited)
            var vertWallBaseLevel = wallRvt.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT);
            var vertWallBaseOffset = wallRvt.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
            var vertWallTopLevel = wallRvt.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE);
            var vertWallTopOffset = wallRvt.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET);
            if (vertWallBaseLevel != null
                && vertWallBaseOffset != null
                && vertWallTopLevel != null
                && vertWallTopOffset != null)
            {
                var vertWallBaseLevelIdRvt = vertWallBaseLevel.AsElementId();
                var vertWallTopLevelIdRvt = vertWallTopLevel.AsElementId();
                var vertWallBaseLevelRvt = RevitShared.Document.GetElement(vertWallBaseLevelIdRvt) as Level;
                var vertWallTopLevelRvt = RevitShared.Document.GetElement(vertWallTopLevelIdRvt) as Level;

                // An elevation is the level's project elevation plus the offset: a base level at
                // 10 with offset 0.5 gives 10.5.
                if (vertWallBaseLevelRvt != null)
                    vertWallBaseElev = vertWallBaseLevelRvt.ProjectElevation + vertWallBaseOffset.AsDouble();

                if (vertWallTopLevelRvt != null)
                    vertWallTopElev = vertWallTopLevelRvt.ProjectElevation + vertWallTopOffset.AsDouble();
            }

            // When a bottom edge was found, the wall line is set to that edge's plan position at
            // the wall's current start height, leaving height to the level parameters.
            if (analyticalPanelTopContourRvt != null && locationCurveRvt != null)
            {

                var vertWallElev = locationCurveRvt.Curve.GetEndPoint(0).Z;

                var vertWallElevatedStartPoint = new XYZ(
                    analyticalPanelTopContourRvt.GetEndPoint(0).X, analyticalPanelTopContourRvt.GetEndPoint(0).Y,
                    vertWallElev);

                var vertWallElevatedEndPoint = new XYZ(
                    analyticalPanelTopContourRvt.GetEndPoint(1).X, analyticalPanelTopContourRvt.GetEndPoint(1).Y,
                    vertWallElev);

                var vertWallCurveDirection
                    = (locationCurveRvt.Curve.GetEndPoint(1) - locationCurveRvt.Curve.GetEndPoint(0)).Normalize();
                var analyticalPanelTopContourDirection
                    = (vertWallElevatedEndPoint - vertWallElevatedStartPoint).Normalize();

                // Keep the original wall direction when the contour edge runs the opposite way
                if (vertWallCurveDirection.DotProduct(analyticalPanelTopContourDirection) < 0.0)
                {
                    // A negative dot product means the edge runs against the wall's current
                    // direction; swapping the ends keeps the new line running the same way as the
                    // old one.
                    XYZ tempPoint = vertWallElevatedStartPoint;
                    vertWallElevatedStartPoint = vertWallElevatedEndPoint;
                    vertWallElevatedEndPoint = tempPoint;
                }


                locationCurveRvt.Curve = Line.CreateBound(vertWallElevatedStartPoint, vertWallElevatedEndPoint);
            }

            // Levels and offsets are written after the line moves and after the old elevations
            // were read above, so the vertical shift below compares old and new heights.
            UpdateWallLevelsAndOffsetsParameters(wallRvt, analyticalPanelRvt);

            if (locationCurveRvt != null && locationStartPointRvt != null && locationEndPointRvt != null)
            {
                var locationNewStartPointRvt = locationCurveRvt.Curve.GetEndPoint(0);
                var locationNewEndPointRvt = locationCurveRvt.Curve.GetEndPoint(1);

                var startDistanceShift = locationNewStartPointRvt - locationStartPointRvt;
                var endDistanceShift = locationNewEndPointRvt - locationEndPointRvt;

                // Hosted elements move by one common vector. On each axis,
                // ExtractTranslationComponent keeps a shift shared by both ends, takes the smaller
                // shift when both ends move the same way, and gives zero when they move opposite
                // ways. Example: the start moves 2 along X and the end moves 3, so the X shift is
                // 2.
                var xTranslation = ExtractTranslationComponent(startDistanceShift.X, endDistanceShift.X);
                var yTranslation = ExtractTranslationComponent(startDistanceShift.Y, endDistanceShift.Y);

                // The vertical shift compares the panel's bottom and top with the wall's old base
                // and top elevations.
                var zTranslation = ExtractTranslationComponent((analyticalPanelMinZ - vertWallBaseElev), (analyticalPanelMaxZ - vertWallTopElev));

                var transformRvt = new XYZ(xTranslation, yTranslation, zTranslation);

                if (!transformRvt.IsZeroLength())
                    TranslateHostedElements(wallRvt, transformRvt);
            }
        }

        /// <summary>
        /// Sets the wall's base constraint to the panel's lowest associated level and its top
        /// constraint to the highest. Offsets run from each level's project elevation to the
        /// panel's lowest and highest contour points. Example: contour Z from 3 to 13, with a base
        /// level at 0 and a top level at 12, gives base offset 3 and top offset 1. An absent
        /// contour or an unresolved level leaves the wall unchanged.
        /// </summary>
        private static void UpdateWallLevelsAndOffsetsParameters(
            Autodesk.Revit.DB.Wall wallRvt,
            Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt)
        {
            if (wallRvt == null || analyticalPanelRvt == null)
                return;

            var analyticalPanelOuterContour = analyticalPanelRvt.GetOuterContour();

            if (analyticalPanelOuterContour == null || !analyticalPanelOuterContour.Any())
                return;

            // Extract the extreme points from the analytical panel
            var analyticalPanelBorderPointsRvt = analyticalPanelOuterContour
                .SelectMany(contour => new[] { contour.GetEndPoint(0), contour.GetEndPoint(1) })
                .ToList();

            var analyticalPanelMinZ = analyticalPanelBorderPointsRvt.Min(point => point.Z);
            var analyticalPanelMaxZ = analyticalPanelBorderPointsRvt.Max(point => point.Z);

            // Determine the lowest and highest associated levels
            var analyticalPanelLowestLevelIdRvt = analyticalPanelRvt.GetLowestAssociatedLevel();
            var analyticalPanelHighestLevelIdRvt = analyticalPanelRvt.GetHighestAssociatedLevel();

            if (analyticalPanelLowestLevelIdRvt == ElementId.InvalidElementId
                || analyticalPanelHighestLevelIdRvt == ElementId.InvalidElementId)
                return;

            var analyticalPanelLowestLevelRvt = RevitShared.Document.GetElement(analyticalPanelLowestLevelIdRvt) as Level;
            var analyticalPanelHighestLevelRvt = RevitShared.Document.GetElement(analyticalPanelHighestLevelIdRvt) as Level;

            if (analyticalPanelLowestLevelRvt == null || analyticalPanelHighestLevelRvt == null)
                return;

            wallRvt.SetParameterById(BuiltInParameter.WALL_BASE_CONSTRAINT, analyticalPanelLowestLevelIdRvt);
            wallRvt.SetParameterById(BuiltInParameter.WALL_HEIGHT_TYPE, analyticalPanelHighestLevelIdRvt);

            wallRvt.SetParameterById(BuiltInParameter.WALL_BASE_OFFSET,
                analyticalPanelMinZ - analyticalPanelLowestLevelRvt.ProjectElevation);
            wallRvt.SetParameterById(BuiltInParameter.WALL_TOP_OFFSET,
                analyticalPanelMaxZ - analyticalPanelHighestLevelRvt.ProjectElevation);
        }

        /// <summary>
        /// Sets the floor's level to the panel's lowest associated level, when that parameter is
        /// writable, and sets the height offset to the panel's lowest contour point above that
        /// level. Example: a lowest Z of 10.5 over a level at 10 gives offset 0.5.
        /// </summary>
        private static void UpdateFloorLevelAndOffsetParameters(
            Autodesk.Revit.DB.Floor floorRvt,
            Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt)
        {
            if (floorRvt == null || analyticalPanelRvt == null)
                return;

            var analyticalPanelOuterContour = analyticalPanelRvt.GetOuterContour();

            if (analyticalPanelOuterContour == null || !analyticalPanelOuterContour.Any())
                return;

            // Extract the lowest elevation of the analytical panel
            var analyticalPanelMinZ =
                analyticalPanelOuterContour
                    .SelectMany(contour => new[] { contour.GetEndPoint(0), contour.GetEndPoint(1) }).ToList()
                    .Min(point => point.Z);

            // Determine the lowest associated level
            var analyticalFloorLevelIdRvt = analyticalPanelRvt.GetLowestAssociatedLevel();

            if (analyticalFloorLevelIdRvt == ElementId.InvalidElementId)
                return;

            var analyticalPanelLevelRvt = RevitShared.Document.GetElement(analyticalFloorLevelIdRvt) as Level;

            if (analyticalPanelLevelRvt == null)
                return;

            var levelParamRvt = floorRvt.get_Parameter(BuiltInParameter.LEVEL_PARAM);
            if (levelParamRvt != null && !levelParamRvt.IsReadOnly)
            {
                levelParamRvt.Set(analyticalFloorLevelIdRvt);
            }

            floorRvt.SetParameterById(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM,
                analyticalPanelMinZ - analyticalPanelLevelRvt.ProjectElevation);
        }

        /// <summary>
        /// Rewrites the floor's sketch to the analytical outer contour, returning false whenever it
        /// cannot do this in place so that the caller recreates the floor. It projects the contour
        /// onto the sketch plane, reuses existing sketch curves by index and adds model curves for
        /// any extras. It then updates level and offset and moves hosted elements, each in its own
        /// transaction.
        /// </summary>
        private static bool UpdateFloorContour(
            Autodesk.Revit.DB.Floor floorRvt,
            Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanelRvt)
        {
            Document doc = RevitShared.Document;
            if (doc == null)
                return false;

            if (analyticalPanelRvt == null ||
                floorRvt == null)
                return false;

            var analyticalPanelOuterContourRvt = analyticalPanelRvt.GetOuterContour();

            if (analyticalPanelOuterContourRvt == null || !analyticalPanelOuterContourRvt.Any())
                return false;

            var floorSketchRvt = doc.GetElement(floorRvt.SketchId) as Sketch;

            if (floorSketchRvt == null)
                return false;

            var floorPlaneRvt = floorSketchRvt.SketchPlane.GetPlane();

            if (floorPlaneRvt == null)
                return false;

            // The contour is reversed when it runs counterclockwise about the sketch normal, so
            // the curves are handled clockwise from here on.
            if (analyticalPanelOuterContourRvt.IsCounterclockwise(floorPlaneRvt.Normal))
                analyticalPanelOuterContourRvt.Flip();

            var floorPlaneDyn = Autodesk.DesignScript.Geometry.Plane.ByOriginNormal(
                floorPlaneRvt.Origin.ToPoint(true),
                floorPlaneRvt.Normal.ToVector(false));

            if (floorPlaneDyn == null)
                return false;

            // The start points of every sketch profile curve, across all loops, form the floor's
            // extent for the shift computation.
            var floorProfileSketchCentroidPointsRvt = new List<XYZ>();

            foreach (CurveArray curveArray in floorSketchRvt.Profile)
            {
                foreach (Curve curve in curveArray)
                {
                    floorProfileSketchCentroidPointsRvt.Add(curve.GetEndPoint(0));
                }
            }

            var planeNormalRvt = floorPlaneRvt.Normal;
            var planeOriginRvt = floorPlaneRvt.Origin;
            var analyticalPanelCentroidPointsRvt = new List<XYZ>();

            foreach (var curve in analyticalPanelOuterContourRvt)
            {
                var point = curve.GetEndPoint(0);
                // Projects each contour start point onto the sketch plane as p minus the normal
                // scaled by (p - origin)·normal. Example: origin (0,0,10), normal (0,0,1) and p
                // (3,4,12) give (3,4,10).
                var adjustedPoint = point - planeNormalRvt.Multiply((point - planeOriginRvt).DotProduct(planeNormalRvt));
                analyticalPanelCentroidPointsRvt.Add(adjustedPoint);
            }

            var translation = XYZ.Zero;
            // The X and Y shifts compare the minima and the maxima of both point sets. Z stays 0,
            // because vertical change is applied through the level and offset update.
            if (floorProfileSketchCentroidPointsRvt.Count > 0 && analyticalPanelCentroidPointsRvt.Count > 0)
            {
                var xMinTranslation = ExtractTranslationComponent(
                    analyticalPanelCentroidPointsRvt.Min(point => point.X) - floorProfileSketchCentroidPointsRvt.Min(point => point.X),
                    analyticalPanelCentroidPointsRvt.Max(point => point.X) - floorProfileSketchCentroidPointsRvt.Max(point => point.X));
                var yMinTranslation = ExtractTranslationComponent(
                    analyticalPanelCentroidPointsRvt.Min(point => point.Y) - floorProfileSketchCentroidPointsRvt.Min(point => point.Y),
                    analyticalPanelCentroidPointsRvt.Max(point => point.Y) - floorProfileSketchCentroidPointsRvt.Max(point => point.Y));

                translation = new XYZ(xMinTranslation, yMinTranslation, 0);
            }


            // Sketch curve elements are collected in profile order through each curve's reference;
            // a curve without a reference, or whose element is not a CurveElement, is left out.
            var curvesRvtFromFloor = new List<CurveElement>();
            foreach (CurveArray curveArray in floorSketchRvt.Profile)
            {
                foreach (Curve curve in curveArray)
                {
                    if (curve.Reference != null)
                    {
                        var curveElementRvt = doc.GetElement(curve.Reference.ElementId) as CurveElement;
                        if (curveElementRvt != null)
                        {
                            curvesRvtFromFloor.Add(curveElementRvt);
                        }
                    }
                }
            }

            var newCurvesRvt = new List<Autodesk.Revit.DB.Curve>();
            // Project curves in the plane
            foreach (var analyticalPanelCurve in analyticalPanelOuterContourRvt)
            {
                // Each contour curve is pulled onto the sketch plane, and a failed conversion
                // aborts with false.
                Curve newCurveRvt =
                    analyticalPanelCurve.ToProtoType().PullOntoPlane(floorPlaneDyn).ToRevitType(true);

                if (newCurveRvt == null)
                {
                    return false;
                }

                newCurvesRvt.Add(newCurveRvt);
            }

            // More existing sketch curves than new ones cannot be matched one to one, so the floor
            // is recreated instead.
            if (curvesRvtFromFloor.Count > newCurvesRvt.Count)
                return false;

            // Each existing curve must have the same geometry type as the new curve at its index,
            // for example Line with Line; an Arc against a Line returns false.
            for (int i = 0; i < curvesRvtFromFloor.Count; i++)
            {
                if (curvesRvtFromFloor[i]?.GeometryCurve == null
                    || newCurvesRvt[i] == null
                    || curvesRvtFromFloor[i].GeometryCurve.GetType() != newCurvesRvt[i].GetType())
                {
                    return false;
                }
            }

            // Closes the transaction held by Dynamo's TransactionManager so the sketch edit scope
            // and the explicit transactions below can run on the document.
            TransactionManager.Instance.ForceCloseTransaction();

            // build a new contour on the floor sketch

            using (var sketchScope = new SketchEditScope(doc, "Update Floor Contour"))
            {
                //Start sketch edit scope   
                sketchScope.Start(floorSketchRvt.Id);

                using (var t = new Transaction(doc, "Modify floor sketch"))
                {
                    ApplyWarningDismissingOptions(t);
                    t.Start();

                    //for each analytical panel projected edge, create a curve in the floor sketch
                    for (var i = 0; i < newCurvesRvt.Count; i++)
                    {
                        //If curve already exists in floor sketch reuse it, otherwise create a new one
                        if (i < curvesRvtFromFloor.Count)
                        {
                            // Existing sketch curves are reshaped in place by index; new curves
                            // beyond their count are added as model curves on the sketch plane.
                            curvesRvtFromFloor[i].SetGeometryCurve(newCurvesRvt[i], true);
                        }
                        else
                        {
                            doc.Create.NewModelCurve(newCurvesRvt[i], floorSketchRvt.SketchPlane);
                        }
                    }

                    t.Commit();
                }

                // Warnings raised when the edited sketch is committed are dismissed by the same
                // preprocessor that the transactions use.
                sketchScope.Commit(new WarningDismissingPreprocessor());
            }

            // Level and offset are updated in a separate transaction after the sketch commit.
            using (var t = new Transaction(doc, "Update floor level and offset"))
            {
                ApplyWarningDismissingOptions(t);
                t.Start();

                UpdateFloorLevelAndOffsetParameters(floorRvt, analyticalPanelRvt);

                t.Commit();
            }

            // Hosted elements are moved only for a non-zero plan shift.
            if (!translation.IsZeroLength())
            {
                using (var t = new Transaction(doc, "Translate hosted elements"))
                {
                    ApplyWarningDismissingOptions(t);
                    t.Start();

                    TranslateHostedElements(floorRvt, translation);

                    t.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// Combines the shifts of two reference points on one axis into a single move. Equal shifts
        /// give that shift, and shifts of the same sign give the smaller in size: 1 and 3 give 1,
        /// -4 and -2 give -2. Opposite signs, or a zero against a non-zero, give 0, as with -1 and
        /// 2.
        /// </summary>
        private static double ExtractTranslationComponent(double shiftA, double shiftB)
        {
            if (MathComparisonUtils.IsAlmostEqual(shiftA, shiftB))
                return shiftA;

            if (shiftA * shiftB > 0d)
            {
                if (Math.Abs(shiftA) < Math.Abs(shiftB))
                    return shiftA;

                return shiftB;
            }

            return 0d;
        }

        /// <summary>
        /// Looks at the host's dependent openings and family instances. Family instances are always
        /// moved, while openings are moved only when pinned; unpinned openings are left for
        /// UpdateOpenings. A zero translation makes this a no-op.
        /// </summary>
        private static void TranslateHostedElements(Autodesk.Revit.DB.Element hostElement, Autodesk.Revit.DB.XYZ translation)
        {
            if (hostElement == null || translation.IsZeroLength())
                return;

            Document doc = hostElement.Document;
            var hostedElementsFilter =
                new ElementMulticlassFilter(new List<Type> { typeof(Opening), typeof(FamilyInstance) });
            var hostedElementIds = hostElement.GetDependentElements(hostedElementsFilter);
            foreach (var hostedElementId in hostedElementIds)
            {
                var hostedElement = doc.GetElement(hostedElementId);
                if (hostedElement == null)
                    continue;

                if (!(hostedElement is Opening) || hostedElement.Pinned)
                {
                    // A pinned element is unpinned for the move, and its pin is restored
                    // afterwards.
                    var wasElementPinned = hostedElement.Pinned;
                    if (wasElementPinned)
                        hostedElement.Pinned = false;

                    ElementTransformUtils.MoveElement(doc, hostedElementId, translation);

                    if (wasElementPinned)
                        hostedElement.Pinned = true;
                }
            }
        }

        private static void UpdateOpenings(
            Revit.Elements.Element physicalElementDyn,
            AnalyticalAutomation.AnalyticalElements.AnalyticalPanel analyticalPanelDyn,
            bool includeOpenings)
        {
            // A null document, element or internal element makes this a no-op.
            var doc = RevitShared.Document;
            if (doc == null)
                return;

            if (physicalElementDyn == null
                || analyticalPanelDyn == null)
                return;

            var physicalElementRvt = physicalElementDyn.InternalElement;
            if (physicalElementRvt == null)
                return;

            // Opening surfaces found on the physical element, compared below with the analytical
            // openings.
            var physicalOpeningSurface = AnalyticalAutomation.AnalyticalElements.AnalyticalPanel.GetOpenings(physicalElementDyn, analyticalPanelDyn.Surface);

            var analyticalPanelOpenings = analyticalPanelDyn.Openings;

            // don't change anything if the openings are the same
            if (includeOpenings
                && physicalOpeningSurface.Count == analyticalPanelOpenings.Length
                && analyticalPanelOpenings.All(opening => opening.Surface != null
                                                          && physicalOpeningSurface.Any(physicalOpening =>
                                                              physicalOpening.SuppsDynCore(true).IsEqual(opening.Surface))))
            {
                return;
            }

            // Delete all unpinned openings - Revit does not allow creation of an existing opening.
            var existingOpenings = physicalElementRvt.GetDependentElements(
                new ElementClassFilter(typeof(Opening)));

            // Pinned openings are kept, and every unpinned dependent opening is deleted, including
            // ones that match an analytical opening.
            foreach (var physicalOpeningId in existingOpenings)
            {
                var physicalOpeningRvt = doc.GetElement(physicalOpeningId);
                if (physicalOpeningRvt == null || physicalOpeningRvt.Pinned)
                    continue;

                doc.Delete(physicalOpeningId);
            }

            // With openings excluded, only pinned openings remain on the element.
            if (!includeOpenings)
                return;

            // Create openings again for those that were not kept
            var openingSurfacesToCreate = AnalyticalAutomation.AnalyticalElements.AnalyticalPanel.GetOpenings(physicalElementDyn, analyticalPanelDyn.Surface);

            // Openings are read again after the deletion, so only analytical openings without an
            // equal surviving opening are created; an analytical opening with no surface is always
            // created.
            var analyticalOpeningsToCreateDyn = analyticalPanelOpenings.Where(analyticalOpeningDyn =>
                !(analyticalOpeningDyn.Surface != null
                  && openingSurfacesToCreate.Any(surface => surface.SuppsDynCore(true).IsEqual(analyticalOpeningDyn.Surface)))).ToArray();
            foreach (var analyticalOpeningDyn in analyticalOpeningsToCreateDyn)
            {
                CreatePhysicalOpening(doc, physicalElementRvt, analyticalOpeningDyn.InternalAnalyticalOpening.GetOuterContour());
            }

        }

        /// <summary>
        /// Applies the same join rule to wall ends 0 and 1.
        /// </summary>
        private static void SetWallJoin(Revit.Elements.Element wallDyn, bool isJoinAllowed)
        {
            if (isJoinAllowed)
            {
                WallUtils.AllowWallJoinAtEnd(wallDyn.InternalElement as Wall, 0);
                WallUtils.AllowWallJoinAtEnd(wallDyn.InternalElement as Wall, 1);
            }
            else
            {
                WallUtils.DisallowWallJoinAtEnd(wallDyn.InternalElement as Wall, 0);
                WallUtils.DisallowWallJoinAtEnd(wallDyn.InternalElement as Wall, 1);
            }
        }

        /// <summary>
        /// Installs WarningDismissingPreprocessor on the transaction, so failures raised when it
        /// commits go through that preprocessor.
        /// </summary>
        private static void ApplyWarningDismissingOptions(Transaction transaction)
        {
            var transactionOptions = transaction.GetFailureHandlingOptions();
            transactionOptions.SetFailuresPreprocessor(new WarningDismissingPreprocessor());
            transaction.SetFailureHandlingOptions(transactionOptions);
        }
    }
}
