// Stand-in for the steel host's managed API: an object a rule created, with its transfer id and the attributes the joint keeps.
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class CreatedObjectInformation
    {
        public FilerObject CreatedObject { get; set; }
        public string JointTransferId { get; set; }
        public eObjectsAttribute[] Attributes { get; set; }
    }
}
