// Stand-in for the CAD host's data-model API: DoubleParameterValue, a number parameter value.
namespace Autodesk.Revit.DB
{
    public class DoubleParameterValue : ParameterValue
    {
        public double Value { get; set; }
    }
}
