// Stand-in for the visual-programming host's CAD-host node library: FloorType, a graph's wrapper of a host FloorType.
namespace Revit.Elements
{
    public class FloorType : ElementType
    {
        internal FloorType(Autodesk.Revit.DB.FloorType type) : base(type) { }
    }
}
