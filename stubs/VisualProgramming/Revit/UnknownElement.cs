// Stand-in for the visual-programming host's CAD-host node library: UnknownElement, the wrapper of an element of no more specific node type.
namespace Revit.Elements
{
    public class UnknownElement : Element
    {
        private readonly Autodesk.Revit.DB.Element _element;

        internal UnknownElement(Autodesk.Revit.DB.Element element) => _element = element;

        public override Autodesk.Revit.DB.Element InternalElement => _element;
    }
}
