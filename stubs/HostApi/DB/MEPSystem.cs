// Stand-in for the CAD host's data-model API: MEPSystem, a connected MEP system; its members are the elements whose system name parameter names it.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        internal ElementSet Members()
        {
            var members = new ElementSet();
            foreach (Element element in Document.Elements.Where(e => e != this && e.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM)?.AsString() == Name))
                members.Insert(element);
            return members;
        }
    }
}
