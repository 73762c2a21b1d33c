// Stand-in for the steel host's profile API: a section, its sizes read from its name ("RHS 100x50x4": height 100, width 50, wall 4; one size: round or square).
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileType
    {
        private readonly ProfileDSTVValues m_values = new ProfileDSTVValues();

        public ProfileType(string sectionClass, string sectionName)
        {
            SectionClass = sectionClass ?? "";
            SectionName = sectionName ?? "";
            MatchCollection sizes = Regex.Matches(SectionName, @"\d+(\.\d+)?");
            double h = sizes.Count > 0 ? double.Parse(sizes[0].Value, CultureInfo.InvariantCulture) : 100;
            double b = sizes.Count > 1 ? double.Parse(sizes[1].Value, CultureInfo.InvariantCulture) : h;
            string kind = (SectionClass + " " + SectionName).ToUpperInvariant();
            m_values.DSTVType = kind.Contains("CHS") || kind.Contains("ROUND") || kind.StartsWith("RO") ? ProfileDSTVValues.eDSTVType.eProfileRO
                : kind.Contains("RHS") || kind.Contains("SHS") ? ProfileDSTVValues.eDSTVType.eProfileRR
                : kind.StartsWith("L") ? ProfileDSTVValues.eDSTVType.eProfileL
                : kind.StartsWith("U") || kind.StartsWith("C") ? ProfileDSTVValues.eDSTVType.eProfileU
                : kind.StartsWith("FL") || kind.StartsWith("PL") ? ProfileDSTVValues.eDSTVType.eProfileB
                : ProfileDSTVValues.eDSTVType.eProfileI;
            m_values.H = h;
            m_values.B = b;
            m_values.Thickness = sizes.Count > 2 ? double.Parse(sizes[2].Value, CultureInfo.InvariantCulture) : 0;
            m_values.W1 = m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileL ? b / 2 : b / 4;
            m_values.W2 = b / 2;
        }

        public string SectionClass { get; }
        public string SectionName { get; }

        public ProfileDSTVValues GetDSTVValues() => m_values;
    }
}
