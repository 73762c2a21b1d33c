/*
 * Builds a Dynamo line for a column's actual location, choosing a strategy from how the Revit
 * element is located. GetActualLocation and HasActualLocation both classify the element through
 * getActualLocationState. A driving curve is checked first, then a location point, then a straight
 * location curve. For a point-located column, four vertical-line methods are tried in a fixed
 * order, and the first non-degenerate line is returned. The two extension-parameter lists feed the
 * inherited start/end extension used for straight location curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using DynamoCoreExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Revit.GeometryConversion;
using Line = Autodesk.DesignScript.Geometry.Line;
using Point = Autodesk.DesignScript.Geometry.Point;
using Solid = Autodesk.Revit.DB.Solid;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    internal sealed class ColumnActualLocationHelper :
        LinearElementActualLocationHelper
    {
        /// <summary>
        /// The three HasActualLocation values select a branch in GetActualLocation. The fourth
        /// value makes it fall through to the final throw.
        /// </summary>
        private enum ActualLocationCurveState
        {
            HasActualLocation_ByDrivingCurve,
            HasActualLocation_ByLineLocationCurveWithOptionalExtension,
            HasActualLocation_ByLocationPoint,
            NoActualLocation_General_ElementTypeNotSupported
        }

        internal ColumnActualLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }

        public override Geometry GetActualLocation(out LocationError error, out string exceptionMessage)
        {
            ActualLocationCurveState actualLocationState = getActualLocationState();
            // Out parameters must be assigned on every path, so they are preset here. The
            // driving-curve and line-curve branches get them by ref and may overwrite them.
            error = LocationError.ColumnGeometryNotSupported;
            exceptionMessage = "";

            if (actualLocationState == ActualLocationCurveState.HasActualLocation_ByDrivingCurve)
            {
                return byDrivingCurve(ref error, ref exceptionMessage);
            }

            if (actualLocationState == ActualLocationCurveState.HasActualLocation_ByLineLocationCurveWithOptionalExtension)
            {
                // GetLocation is cast to a Dynamo curve and handed to the inherited extension
                // step, which applies the start/end parameters listed at the bottom of this class.
                return extendStartEndIfApplied(Element.GetLocation() as Autodesk.DesignScript.Geometry.Curve, ref error, ref exceptionMessage);
            }

            if (actualLocationState == ActualLocationCurveState.HasActualLocation_ByLocationPoint)
            {
                // These zero points are placeholders only; each strategy below overwrites them
                // before use.
                Point startProtoPoint = Point.ByCoordinates(0d, 0d, 0d), endProtoPoint = Point.ByCoordinates(0d, 0d, 0d);
                Point dynPoint = Element.GetLocation() as Point;
                Level levelBase = null, levelTop = null, levelDeviation = null;

                //get levels
                Parameter parameter = RVTElement.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                if (parameter != null && parameter.HasValue) //base level
                {
                    levelBase = Document.GetElement(parameter.AsElementId()) as Level;
                }

                parameter = RVTElement.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                if (parameter != null && parameter.HasValue) //top level
                {
                    levelTop = Document.GetElement(parameter.AsElementId()) as Level;
                }

                // First strategy: both base and top levels are needed. A missing offset parameter
                // counts as zero.
                if (levelBase != null && levelTop != null)
                {
                    double deviationBase = 0d, deviationTop = 0d;

                    parameter = RVTElement.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM); //instance
                    if (parameter != null && parameter.HasValue)
                    {
                        deviationBase = parameter.AsDouble();
                    }

                    parameter = RVTElement.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM); //instance
                    if (parameter != null && parameter.HasValue)
                    {
                        deviationTop = parameter.AsDouble();
                    }

                    // Level elevation and offset are added in Revit units before conversion. For
                    // example, elevation 10 plus offset 0.5 gives 10.5, which is then converted to
                    // Dynamo units.
                    double baseProtoZ = Converter.FromRevit(levelBase.ProjectElevation + deviationBase);
                    double topProtoZ = Converter.FromRevit(levelTop.ProjectElevation + deviationTop);

                    // The level heights are absolute, so they replace the point's own Z.
                    startProtoPoint = Autodesk.DesignScript.Geometry.Point.ByCoordinates(dynPoint.X, dynPoint.Y, baseProtoZ);
                    endProtoPoint = Autodesk.DesignScript.Geometry.Point.ByCoordinates(dynPoint.X, dynPoint.Y, topProtoZ);

                    // Equal base and top heights would give a zero-length line, so the code falls
                    // through to the next strategy instead.
                    if (!startProtoPoint.IsAlmostEqualTo(endProtoPoint))
                    {
                        return Line.ByStartPointEndPoint(startProtoPoint, endProtoPoint);
                    }
                }

                //get parameter start end for structural setup
                parameter = RVTElement.get_Parameter(BuiltInParameter.STRUCTURAL_BOTTOM_LEVEL_PARAM);
                if (parameter != null && parameter.HasValue)
                {
                    levelDeviation = Document.GetElement(parameter.AsElementId()) as Level;
                }

                // Second strategy: the structural bottom level plus its offset gives the start
                // height. The column's own solid supplies the height.
                if (levelDeviation != null)
                {
                    double deviation = 0d;
                    parameter = RVTElement.get_Parameter(BuiltInParameter.STRUCTURAL_BOTTOM_LEVEL_OFFSET_PARAM); //instance
                    if (parameter != null && parameter.HasValue)
                    {
                        // Fine detail is requested, and only the first solid is used. Without a
                        // solid or bounding box this strategy is skipped.
                        Options options = new Options();
                        options.DetailLevel = ViewDetailLevel.Fine;
                        Solid solid = RVTElement.GetRvtElementSolids(options).FirstOrDefault();

                        if (solid != null)
                        {
                            BoundingBoxXYZ boundingBox = solid.GetBoundingBox();

                            if (boundingBox != null)
                            {
                                deviation = parameter.AsDouble();
                                double startProtoZ = Converter.FromRevit(levelDeviation.ProjectElevation + deviation);
                                // The end height is the start plus the solid's vertical extent.
                                // For example, a start of 3 and an extent of 4 give an end of 7,
                                // both in converted units.
                                double endProtoZ = startProtoZ + Converter.FromRevit(boundingBox.Max.Z - boundingBox.Min.Z);

                                startProtoPoint = Point.ByCoordinates(dynPoint.X, dynPoint.Y, startProtoZ);
                                endProtoPoint = Point.ByCoordinates(dynPoint.X, dynPoint.Y, endProtoZ);

                                if (!startProtoPoint.IsAlmostEqualTo(endProtoPoint))
                                {
                                    return Line.ByStartPointEndPoint(startProtoPoint, endProtoPoint);
                                }
                            }
                        }
                    }
                }

                //get parameter for in plane setup...
                parameter = RVTElement.get_Parameter(BuiltInParameter.STRUCTURAL_ELEVATION_AT_BOTTOM);
                // Third strategy: the line starts at the location point itself.
                if (parameter != null && parameter.HasValue)
                {
                    startProtoPoint = dynPoint;
                    // The end is the location point raised by the converted parameter value. A
                    // value of zero makes the points equal, so the code falls through.
                    endProtoPoint = dynPoint.Translate(0d, 0d, Converter.FromRevit(parameter.AsDouble())) as Autodesk.DesignScript.Geometry.Point;

                    if (!startProtoPoint.IsAlmostEqualTo(endProtoPoint))
                    {
                        return Line.ByStartPointEndPoint(startProtoPoint, endProtoPoint);
                    }
                }

                // Last strategy: the structural section data's center curve is used, but only when
                // the call reports Success.
                StructuralElementDefinitionData structuralElementDefinitionData = null;
                if (StructuralSectionUtils.GetStructuralElementDefinitionData(Document, RVTElement.Id, ref structuralElementDefinitionData) == StructuralSectionErrorCode.Success)
                {
                    if (structuralElementDefinitionData != null && structuralElementDefinitionData.CenterCurve != null)
                    {
                        startProtoPoint = GeometryPrimitiveConverter.ToPoint(structuralElementDefinitionData.CenterCurve.GetEndPoint(0));
                        endProtoPoint = GeometryPrimitiveConverter.ToPoint(structuralElementDefinitionData.CenterCurve.GetEndPoint(1));

                        if (!startProtoPoint.IsAlmostEqualTo(endProtoPoint))
                        {
                            // The endpoints are ordered so that the line always runs upward. With
                            // endpoints at Z 5 and Z 2, the line goes from 2 to 5.
                            if (MathComparisonUtils.IsLessThan(endProtoPoint.Z, startProtoPoint.Z))
                            {
                                return Line.ByStartPointEndPoint(endProtoPoint, startProtoPoint);
                            }

                            return Line.ByStartPointEndPoint(startProtoPoint, endProtoPoint);
                        }
                    }
                }
            }

            // This is reached for the unsupported state, and also when every point-based strategy
            // fails to produce a line.
            throw new NotSupportedException("Element not supported.");
        }

        public override bool HasActualLocation()
        {
            ActualLocationCurveState actualLocationState = getActualLocationState();
            return actualLocationState == ActualLocationCurveState.HasActualLocation_ByDrivingCurve
                || actualLocationState == ActualLocationCurveState.HasActualLocation_ByLineLocationCurveWithOptionalExtension
                || actualLocationState == ActualLocationCurveState.HasActualLocation_ByLocationPoint;
        }

        /// <summary>
        /// The order of the checks matters. A driving curve takes precedence even when the element
        /// also has a location point or a location curve.
        /// </summary>
        private ActualLocationCurveState getActualLocationState()
        {
            if (DrivingCurve != null)
            {
                return ActualLocationCurveState.HasActualLocation_ByDrivingCurve;
            }

            if (RVTElement.Location is Autodesk.Revit.DB.LocationPoint)
            {
                return ActualLocationCurveState.HasActualLocation_ByLocationPoint;
            }

            // Only straight location curves qualify; an arc-shaped location curve gives the
            // unsupported state.
            if ((RVTElement.Location as Autodesk.Revit.DB.LocationCurve).Curve is Autodesk.Revit.DB.Line)
            {
                return ActualLocationCurveState.HasActualLocation_ByLineLocationCurveWithOptionalExtension;
            }

            return ActualLocationCurveState.NoActualLocation_General_ElementTypeNotSupported;
        }

        /// <summary>
        /// The base-extension parameter is the only one used to extend the line's start.
        /// </summary>
        protected override List<BuiltInParameter> getParametersToExtendStartIds()
        {
            return new List<BuiltInParameter> { BuiltInParameter.SLANTED_COLUMN_BASE_EXTENSION };
        }

        /// <summary>
        /// The top-extension parameter is the only one used to extend the line's end.
        /// </summary>
        protected override List<BuiltInParameter> getParametersToExtendEndIds()
        {
            return new List<BuiltInParameter> { BuiltInParameter.SLANTED_COLUMN_TOP_EXTENSION };
        }
    }
}
