// Stand-in for the visual-programming host's CAD-host node library: ElementType, a graph's wrapper of a host element type.
namespace Revit.Elements
{
    public class ElementType : Element
    {
        private readonly Autodesk.Revit.DB.ElementType _type;
        internal ElementType(Autodesk.Revit.DB.ElementType type) => _type = type;
        public override Autodesk.Revit.DB.Element InternalElement => _type;
    }
}
