// Stand-in for the CAD host's data-model API: NumberingFormatSettings, how a numbering schema writes its numbers.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds the settings and copies the parameter list on both set and get, so no caller shares
    /// it.
    /// </summary>
    public class NumberingFormatSettings
    {
        private List<NumberingFormattedParameter> m_parameters = new List<NumberingFormattedParameter>();

        public int MinimumNumberOfDigits { get; set; } = 1;

        public bool AsCharacters { get; set; }

        public bool UppercaseCharacters { get; set; } = true;

        public FirstNumberFormattingOptions FirstNumberFormattingOption { get; set; }

        public void SetParameters(IList<NumberingFormattedParameter> parameters) => m_parameters = new List<NumberingFormattedParameter>(parameters);

        public IList<NumberingFormattedParameter> GetParameters() => new List<NumberingFormattedParameter>(m_parameters);
    }
}
