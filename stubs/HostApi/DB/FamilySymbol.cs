// Stand-in for the CAD host's data-model API: FamilySymbol.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public bool IsActive { get; private set; }

        public void Activate() => IsActive = true;
    }
}
