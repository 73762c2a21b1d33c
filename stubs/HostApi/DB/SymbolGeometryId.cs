// Stand-in for the CAD host's data-model API: SymbolGeometryId, the id of a symbol's geometry.
namespace Autodesk.Revit.DB
{
    public class SymbolGeometryId : APIObject
    {
        public SymbolGeometryId(ElementId symbolId) => SymbolId = symbolId;

        public ElementId SymbolId { get; }

        public string AsIdentifier() => SymbolId.ToString() + " 0";
    }
}
