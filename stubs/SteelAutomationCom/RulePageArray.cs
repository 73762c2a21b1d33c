// Stand-in for the steel automation COM library: the pages a rule hands to the host's sheet.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class RulePageArray : List<RulePage>
    {
    }
}
