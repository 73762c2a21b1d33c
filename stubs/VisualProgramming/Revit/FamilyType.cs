// Stand-in for the visual-programming host's CAD-host node library: FamilyType, a graph's wrapper of a host FamilySymbol.
namespace Revit.Elements
{
    public class FamilyType : ElementType
    {
        internal FamilyType(Autodesk.Revit.DB.FamilySymbol type) : base(type) { }
    }
}
