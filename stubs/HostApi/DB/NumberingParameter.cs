// Stand-in for the CAD host's data-model API: NumberingParameter, a parameter id and where its value comes from.
namespace Autodesk.Revit.DB
{
    public class NumberingParameter
    {
        public NumberingParameter(ElementId parameterId, NumberingParameterType numberingParameterType)
        {
            ParameterId = parameterId;
            NumberingParameterType = numberingParameterType;
        }

        public ElementId ParameterId { get; }

        public NumberingParameterType NumberingParameterType { get; }
    }
}
