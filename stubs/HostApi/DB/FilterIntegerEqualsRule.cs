// Stand-in for the CAD host's data-model API: a rule passing elements whose integer parameter equals a value.
namespace Autodesk.Revit.DB
{
    public class FilterIntegerEqualsRule : FilterRule
    {
        public FilterIntegerEqualsRule(ElementId parameterId, int value) { ParameterId = parameterId; Value = value; }

        public ElementId ParameterId { get; }

        public int Value { get; }

        public override bool ElementPasses(Element element)
        {
            foreach (Parameter parameter in element.Parameters)
            {
                if (parameter.Id == ParameterId)
                    return parameter.StorageType == StorageType.Integer && parameter.AsInteger() == Value;
            }
            return false;
        }
    }
}
