// Stand-in for the CAD host's data-model API: ElementWorksetFilter, elements of one workset.
namespace Autodesk.Revit.DB
{
    public class ElementWorksetFilter : ElementFilter
    {
        private readonly WorksetId m_worksetId;

        public ElementWorksetFilter(WorksetId worksetId) => m_worksetId = worksetId;

        public override bool PassesFilter(Element element) => element.WorksetId?.IntegerValue == m_worksetId.IntegerValue;
    }
}
