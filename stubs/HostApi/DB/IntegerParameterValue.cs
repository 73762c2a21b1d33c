// Stand-in for the CAD host's data-model API: IntegerParameterValue, an integer parameter value.
namespace Autodesk.Revit.DB
{
    public class IntegerParameterValue : ParameterValue
    {
        public int Value { get; set; }
    }
}
