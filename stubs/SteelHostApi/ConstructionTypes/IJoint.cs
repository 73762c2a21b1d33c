// Stand-in for the steel host's managed API: a joint (its input objects and the objects its rule created).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IJoint
    {
        IEnumerable<FilerObject> InputObjects { get; }

        void SetInputObjects(IEnumerable<FilerObject> objects, int[] weights);

        void SetCreatedObjects(IEnumerable<CreatedObjectInformation> objects, bool transferAttributes);
    }
}
