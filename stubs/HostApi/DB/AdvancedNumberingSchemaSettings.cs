// Stand-in for the CAD host's data-model API: AdvancedNumberingSchemaSettings, the settings of one numbering template.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AdvancedNumberingSchemaSettings
    {
        private HashSet<ElementId> m_categories = new HashSet<ElementId>();
        private HashSet<NumberingParameter> m_matching = new HashSet<NumberingParameter>();
        private HashSet<NumberingParameter> m_partitioning = new HashSet<NumberingParameter>();
        private HashSet<ElementId> m_builtInMatching = new HashSet<ElementId>();
        private NumberingParameter m_output;
        private NumberingFormatSettings m_format = new NumberingFormatSettings();

        public string Name { get; set; } = "";

        /// <summary>The name the template had before it was renamed; empty for a new one.</summary>
        public string OldName { get; set; } = "";

        public bool Enabled { get; set; } = true;

        public int Priority { get; set; }

        public bool MatchGeometry { get; set; }

        public ElementId FilterId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>Scopes the template to a filter's categories.</summary>
        public void SetScopeFilter(ElementId filterId, Document document)
        {
            FilterId = filterId;
            if (document.GetElement(filterId) is ParameterFilterElement filter)
                m_categories = new HashSet<ElementId>(filter.GetCategories());
        }

        public void SetCategories(ISet<ElementId> categories)
        {
            m_categories = new HashSet<ElementId>(categories);
            FilterId = ElementId.InvalidElementId;
        }

        public ISet<ElementId> GetCategories() => new HashSet<ElementId>(m_categories);

        public void SetMatchingParameters(ISet<NumberingParameter> parameters) => m_matching = new HashSet<NumberingParameter>(parameters);

        public ISet<NumberingParameter> GetMatchingParameters() => new HashSet<NumberingParameter>(m_matching);

        public void SetPartitioningParameters(ISet<NumberingParameter> parameters) => m_partitioning = new HashSet<NumberingParameter>(parameters);

        public ISet<NumberingParameter> GetPartitioningParameters() => new HashSet<NumberingParameter>(m_partitioning);

        public void SetNumberingOutputParameter(NumberingParameter parameter) => m_output = parameter;

        public NumberingParameter GetNumberingOutputParameter() => m_output;

        public void SetUseBuiltInMatchingForCategories(ISet<ElementId> categories) => m_builtInMatching = new HashSet<ElementId>(categories);

        public ISet<ElementId> GetUseBuiltInMatchingForCategories() => new HashSet<ElementId>(m_builtInMatching);

        public void SetFormatting(NumberingFormatSettings format) => m_format = format ?? new NumberingFormatSettings();

        public NumberingFormatSettings GetFormatting() => m_format;

        /// <summary>The ids of the parameters whose values the numbers are computed from.</summary>
        internal IEnumerable<ElementId> InputParameterIds() => m_matching.Concat(m_partitioning).Select(p => p.ParameterId);
    }
}
