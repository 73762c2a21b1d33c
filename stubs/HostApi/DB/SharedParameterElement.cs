// Stand-in for the CAD host's data-model API: SharedParameterElement, a shared parameter's definition in a document.
namespace Autodesk.Revit.DB
{
    public class SharedParameterElement : ParameterElement
    {
        public System.Guid GuidValue { get; set; }
    }
}
