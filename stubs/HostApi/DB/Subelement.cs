// Stand-in for the CAD host's data-model API: Subelement, a part of an element with its own category.
namespace Autodesk.Revit.DB
{
    public class Subelement
    {
        public Category Category { get; set; }

        private readonly System.Collections.Generic.Dictionary<ElementId, ParameterValue> m_values = new System.Collections.Generic.Dictionary<ElementId, ParameterValue>();

        public System.Collections.Generic.IList<ElementId> GetAllParameters() => new System.Collections.Generic.List<ElementId>(m_values.Keys);

        public ParameterValue GetParameterValue(ElementId parameterId) => m_values.TryGetValue(parameterId, out ParameterValue v) ? v : null;

        public void SetParameterValue(ElementId parameterId, ParameterValue value) => m_values[parameterId] = value;
    }
}
