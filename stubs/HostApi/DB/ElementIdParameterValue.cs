// Stand-in for the CAD host's data-model API: ElementIdParameterValue, an element id parameter value.
namespace Autodesk.Revit.DB
{
    public class ElementIdParameterValue : ParameterValue
    {
        public ElementId Value { get; set; }
    }
}
