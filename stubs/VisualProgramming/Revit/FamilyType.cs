// Stand-in for the visual-programming host's CAD-host node library: FamilyType, a graph's wrapper of a family symbol.
namespace Revit.Elements
{
    public class FamilyType : Element
    {
        private readonly Autodesk.Revit.DB.FamilySymbol _symbol;
        internal FamilyType(Autodesk.Revit.DB.FamilySymbol symbol) => _symbol = symbol;
        public override Autodesk.Revit.DB.Element InternalElement => _symbol;
    }
}
