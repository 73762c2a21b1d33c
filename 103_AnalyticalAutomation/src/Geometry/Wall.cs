/*
 * Builds a Revit structural wall from a vertical design-script surface for the node library. The
 * perimeter curves give the height range and the bottom edge, which becomes the wall's location
 * line. The wall is created, and rebound to a top level when one is given, inside one transaction,
 * then returned wrapped as a Dynamo wall.
 */
using System;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Revit.Elements;
using Revit.GeometryConversion;
using RevitServices.Transactions;
using DynamoCoreExtensionsTeltaLia;
using AnalyticalAutomation.Properties;
using revDB = Autodesk.Revit.DB;

namespace AnalyticalAutomation.Geometry
{
    [IsVisibleInDynamoLibrary(false)]
    public static class Wall
    {
        /// <summary>
        /// Creates a structural wall from a vertical surface: its location line is the surface's
        /// lowest edge, it stands on the base level at the edge's height and rises to the
        /// surface's top; with a top level it is bound to that level at the surface's top.
        /// </summary>
        public static Revit.Elements.Wall BySurface(Autodesk.DesignScript.Geometry.Surface surface, Revit.Elements.WallType wallType, Level baseLevel, Level topLevel)
        {
            if (surface == null) throw new ArgumentNullException(nameof(surface));
            if (wallType == null) throw new ArgumentNullException(nameof(wallType));
            if (baseLevel == null) throw new ArgumentNullException(nameof(baseLevel));

            var curves = surface.PerimeterCurves();
            if (curves.Any(curveDyn => curveDyn is EllipseArc))
                throw new NotSupportedException(Resources.SurfacesContainingEllipseArcsNotSupported);

            // The range covers both ends of every curve; for example, edges spanning z=2 to z=8
            // give a wall 6 tall.
            double minZ = curves.Min(c => Math.Min(c.StartPoint.Z, c.EndPoint.Z));
            double maxZ = curves.Max(c => Math.Max(c.StartPoint.Z, c.EndPoint.Z));
            // The bottom is the first curve with both ends at the lowest height within tolerance;
            // a surface whose lowest part is a single point or a sloped edge has none and throws.
            var bottom = curves.FirstOrDefault(c => c.StartPoint.Z.AlmostEquals(minZ, RevitShared.Tolerance) && c.EndPoint.Z.AlmostEquals(minZ, RevitShared.Tolerance));
            if (bottom == null)
                throw new ArgumentException(nameof(surface));

            var document = RevitShared.Document;
            var baseLevelRvt = (revDB.Level)baseLevel.InternalElement;
            TransactionManager.Instance.EnsureInTransaction(document);
            // The height is the converted span, and the base offset is the converted lowest height
            // minus the base level's elevation; for example, a converted minZ of 12 over a level
            // at 10 gives an offset of 2. The two flags create the wall unflipped and structural.
            var wall = revDB.Wall.Create(document, bottom.ToRevitType(), wallType.InternalElement.Id, baseLevelRvt.Id,
                                         Converter.ToRevit(maxZ - minZ), Converter.ToRevit(minZ) - baseLevelRvt.ProjectElevation, false, true);
            if (topLevel?.InternalElement is revDB.Level topLevelRvt)
            {
                // A missing parameter is skipped through the null check; the top offset is
                // measured from the top level up to the surface's top.
                wall.get_Parameter(revDB.BuiltInParameter.WALL_HEIGHT_TYPE)?.Set(topLevelRvt.Id);
                wall.get_Parameter(revDB.BuiltInParameter.WALL_TOP_OFFSET)?.Set(Converter.ToRevit(maxZ) - topLevelRvt.ProjectElevation);
            }
            TransactionManager.Instance.TransactionTaskDone();
            return wall.ToDSType(true) as Revit.Elements.Wall;
        }
    }
}
