// Stand-in for the steel host's modelling API: a custom connection placed in the model (an instance of its definition over input objects).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class UserDefinedConnectionInstance : UserAutoConstructionObject
    {
        /// <summary>False keeps the connection when one of the objects it drives is deleted.</summary>
        public bool DeleteRuleOnDeleteDriven { get; set; } = true;

        public void ExcludeObjectsFromConnection(IEnumerable<ObjectId> ids)
        {
            foreach (ObjectId id in ids) DrivenObjects.Remove(FilerObject.GetFilerObject(id));
        }

        public void IncludeObjectsInConnection(IEnumerable<ObjectId> ids)
        {
            foreach (FilerObject obj in ids.Select(FilerObject.GetFilerObject).Where(o => o != null && !DrivenObjects.Contains(o))) DrivenObjects.Add(obj);
        }
    }
}
