// Stand-in for the visual-programming host's CAD-host node library: StructuralFraming, a graph's beam, brace or column.
using DB = Autodesk.Revit.DB;

namespace Revit.Elements
{
    public class StructuralFraming : Element
    {
        private readonly DB.FamilyInstance _instance;
        internal StructuralFraming(DB.FamilyInstance instance) => _instance = instance;
        public override DB.Element InternalElement => _instance;
    }
}
