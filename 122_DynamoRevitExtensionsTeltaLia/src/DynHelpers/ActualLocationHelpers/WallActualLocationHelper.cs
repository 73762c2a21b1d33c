/*
 * Builds a wall's location as a vertical four-corner surface: the ends of its location line in
 * plan, converted from feet to metres, raised to the wall's bottom and top. Heights come from the
 * wall's bounding box when it has one, otherwise from base level, base offset and user height. A
 * wall without a straight location line, without heights, or with a zero or negative height throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    /// <summary>
    /// The analytical location of a straight wall: the vertical surface its location line sweeps
    /// from the wall's bottom to its top.
    /// </summary>
    internal sealed class WallActualLocationHelper : PlanarElementLocationHelper<Wall>
    {
        internal WallActualLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }

        public override Geometry GetActualLocation(out LocationError error, out string exceptionMessage)
        {
            // The error becomes NoError only once a surface is certain.
            error = LocationError.WallGeometryNotSupported;
            exceptionMessage = "";
            var line = (RVTElement?.Location as LocationCurve)?.Curve as Autodesk.Revit.DB.Line;
            // Feet in, metres out: bottom 0 ft and top 10 ft become 0 m and 3.048 m.
            if (line == null || !getHeights(out double bottomRvt, out double topRvt) || topRvt - bottomRvt <= 0)
                throw new NotSupportedException("Element not supported.");

            double bottom = DynamoCoreExtensionsTeltaLia.Converter.FromRevit(bottomRvt);
            double top = DynamoCoreExtensionsTeltaLia.Converter.FromRevit(topRvt);
            // Z is set to 0 because the corners take their heights from bottom and top.
            Point start = Point.ByCoordinates(DynamoCoreExtensionsTeltaLia.Converter.FromRevit(line.GetEndPoint(0).X), DynamoCoreExtensionsTeltaLia.Converter.FromRevit(line.GetEndPoint(0).Y), 0);
            Point end = Point.ByCoordinates(DynamoCoreExtensionsTeltaLia.Converter.FromRevit(line.GetEndPoint(1).X), DynamoCoreExtensionsTeltaLia.Converter.FromRevit(line.GetEndPoint(1).Y), 0);
            error = LocationError.NoError;
            // Corners in order start-bottom, end-bottom, end-top, start-top go round the rectangle
            // without crossing.
            return Surface.ByPerimeterPoints(new List<Point>
            {
                Point.ByCoordinates(start.X, start.Y, bottom), Point.ByCoordinates(end.X, end.Y, bottom),
                Point.ByCoordinates(end.X, end.Y, top), Point.ByCoordinates(start.X, start.Y, top)
            });
        }

        /// <summary>The wall's bottom and top: from its box, else from its base level, base offset and height.</summary>
        private bool getHeights(out double bottom, out double top)
        {
            // A null view gives the model bounding box, whose Z range spans the wall's whole
            // geometry.
            var box = RVTElement.get_BoundingBox(null);
            if (box != null)
            {
                (bottom, top) = (box.Min.Z, box.Max.Z);
                return true;
            }
            // A missing level or offset counts as 0.
            var level = Document?.GetElement(RVTElement.LevelId) as Level;
            var height = RVTElement.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            var offset = RVTElement.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
            bottom = (level?.Elevation ?? 0) + (offset != null && offset.HasValue ? offset.AsDouble() : 0);
            top = bottom + (height != null && height.HasValue ? height.AsDouble() : 0);
            // Without a user height the result is false, so the caller throws, even though bottom
            // and top are set.
            return height != null && height.HasValue;
        }

        public override bool HasActualLocation()
        {
            // Checks only for a straight line; a true result can still throw in GetActualLocation
            // when the heights fail.
            return (RVTElement?.Location as LocationCurve)?.Curve is Autodesk.Revit.DB.Line;
        }
    }
}
