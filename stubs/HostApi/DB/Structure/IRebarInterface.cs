// Stand-in for the CAD host's data-model API: IRebarInterface, the rebar work the host hands to a managed add-in.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public interface IRebarInterface
    {
        IList<ElementId> SplitRebar(Document document, ElementId rebarToSplit, int barIndex, bool constrainSets);
    }
}
