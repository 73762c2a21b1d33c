using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;

namespace ReinforcementUtilities
{
    /// <summary>
    /// The rebar interface the host calls back into once ReinforcementUtilitiesApp has registered it.
    /// </summary>
    public class RebarInterfaceImpl : IRebarInterface
    {
        /// <summary>
        /// Set by the free-form rebar add-in; gives the interior direction of a target bar's segment.
        /// </summary>
        public static FreeFormRebarDBInterface s_ffrDBInterface = null;

        public IList<ElementId> SplitRebar(Document document, ElementId rebarToSplit, int barIndex, bool constrainSets)
        {
            return SplitRebarUtils.SplitRebar(document, rebarToSplit, barIndex, constrainSets, false);
        }
    }
}
