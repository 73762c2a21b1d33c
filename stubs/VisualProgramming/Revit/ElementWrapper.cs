// Stand-in for the visual-programming host's CAD-host node library: ElementWrapper, which wraps host elements for graphs.
using DB = Autodesk.Revit.DB;

namespace Revit.Elements
{
    public static class ElementWrapper
    {
        /// <summary>
        /// This stub ignores isRevitOwned; in Dynamo for Revit it marks whether the wrapped element
        /// belongs to Revit or may be deleted with its Dynamo wrapper.
        /// </summary>
        public static Element ToDSType(this DB.Element element, bool isRevitOwned)
        {
            switch (element)
            {
                case null:
                    return null;
                case DB.Level level:
                    return new Level(level);
                case DB.Floor floor:
                    return new Floor(floor);
                case DB.Wall wall:
                    return new Wall(wall);
                case DB.WallType wallType:
                    return new WallType(wallType);
                case DB.FloorType floorType:
                    return new FloorType(floorType);
                case DB.FamilySymbol symbol:
                    return new FamilyType(symbol);
                case DB.FamilyInstance instance when element.Category?.BuiltInCategory == DB.BuiltInCategory.OST_StructuralFraming ||
                                                     element.Category?.BuiltInCategory == DB.BuiltInCategory.OST_StructuralColumns:
                    return new StructuralFraming(instance);
                // In this stub every other element, including a family instance that is not
                // framing or a column, becomes UnknownElement; Dynamo for Revit has wrappers for
                // many more types.
                default:
                    return new UnknownElement(element);
            }
        }
    }
}
