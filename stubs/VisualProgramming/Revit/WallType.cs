// Stand-in for the visual-programming host's CAD-host node library: WallType, a graph's wrapper of a host wall type.
namespace Revit.Elements
{
    public class WallType : ElementType
    {
        internal WallType(Autodesk.Revit.DB.WallType type) : base(type) { }
    }
}
