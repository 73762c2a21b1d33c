// Stand-in for the visual-programming host's CAD-host node library: Floor, a graph's wrapper of a host floor.
namespace Revit.Elements
{
    public class Floor : Element
    {
        private readonly Autodesk.Revit.DB.Floor _floor;
        internal Floor(Autodesk.Revit.DB.Floor floor) => _floor = floor;
        public override Autodesk.Revit.DB.Element InternalElement => _floor;
    }
}
