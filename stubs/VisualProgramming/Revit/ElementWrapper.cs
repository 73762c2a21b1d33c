// Stand-in for the visual-programming host's CAD-host node library: ElementWrapper, which wraps host elements for graphs.
namespace Revit.Elements
{
    public static class ElementWrapper
    {
        public static Element ToDSType(this Autodesk.Revit.DB.Element element, bool isRevitOwned)
        {
            return element == null ? null : new UnknownElement(element);
        }
    }
}
