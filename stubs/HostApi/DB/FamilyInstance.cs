// Stand-in for the CAD host's data-model API: FamilyInstance, an element placed from a family's type.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        /// <summary>The stand-in keeps no family geometry, so none is modified.</summary>
        public bool HasModifiedGeometry() => false;

        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }
    }
}
