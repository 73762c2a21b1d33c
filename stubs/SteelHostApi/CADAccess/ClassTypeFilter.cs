// Stand-in for the steel host's managed API: a selection filter by object type.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class ClassTypeFilter
    {
        public List<FilerObject.eObjectType> AcceptedClasses { get; } = new List<FilerObject.eObjectType>();

        public void AppendAcceptedClass(FilerObject.eObjectType type) => AcceptedClasses.Add(type);
    }
}
