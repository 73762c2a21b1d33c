// Stand-in for the visual-programming host's CAD-host node library: Wall, a graph's wrapper of a host wall.
namespace Revit.Elements
{
    public class Wall : Element
    {
        private readonly Autodesk.Revit.DB.Wall _wall;
        internal Wall(Autodesk.Revit.DB.Wall wall) => _wall = wall;
        public override Autodesk.Revit.DB.Element InternalElement => _wall;
    }
}
