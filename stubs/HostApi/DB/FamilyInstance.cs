// Stand-in for the CAD host's data-model API: FamilyInstance, an element placed from a family's type.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol => Document?.GetElement(GetTypeId()) as FamilySymbol;
    }
}
