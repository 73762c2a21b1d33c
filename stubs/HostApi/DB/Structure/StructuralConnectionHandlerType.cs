// Stand-in for the CAD host's data-model API: StructuralConnectionHandlerType, the type of a structural connection and the connection kind (a guid) it stands for.
namespace Autodesk.Revit.DB.Structure
{
    public class StructuralConnectionHandlerType : ElementType
    {
        public System.Guid ConnectionGuid { get; set; }
    }
}
