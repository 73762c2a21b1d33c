// Stand-in for the CAD host's data-model API: ElementDesignOptionFilter, elements in one design option.
namespace Autodesk.Revit.DB
{
    public class ElementDesignOptionFilter : ElementFilter
    {
        private readonly ElementId m_optionId;
        private readonly bool m_inverted;

        public ElementDesignOptionFilter(ElementId designOptionId) : this(designOptionId, false)
        {
        }

        public ElementDesignOptionFilter(ElementId designOptionId, bool inverted)
        {
            m_optionId = designOptionId;
            m_inverted = inverted;
        }

        /// <summary>
        /// An invalid id matches no main-model element here, unlike the host's filter.
        /// </summary>
        public override bool PassesFilter(Element element) =>
            (element.DesignOption?.Id == m_optionId) != m_inverted;
    }
}
