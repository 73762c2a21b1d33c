// Stand-in for the CAD host's data-model API: FamilySymbol.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public bool IsActive { get; private set; }

        public void Activate() => IsActive = true;

        /// <summary>The family of the type: in the stand-in's model a type names its family by its type id.</summary>
        public Family Family => Document?.GetElement(GetTypeId()) as Family;
    }
}
