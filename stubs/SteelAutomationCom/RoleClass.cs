// Stand-in for the steel automation COM library: a role with its attribute flags.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class RoleClass : Role
    {
        private readonly Dictionary<eAttributeCodes, int> m_Attributes = new Dictionary<eAttributeCodes, int>();
        public string Name { get; set; } = "";
        public eClassType ClassType { get; set; }
        public bool AttributesEditable { get; set; }
        public int get_Attribute(eAttributeCodes code) => m_Attributes.TryGetValue(code, out int v) ? v : 0;
        public void set_Attribute(eAttributeCodes code, int value) => m_Attributes[code] = value;
    }
}
