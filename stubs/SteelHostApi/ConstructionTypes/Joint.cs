// Stand-in for the steel host's managed API: a joint in the model (its rule, input objects and the objects the rule created).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class Joint : FilerObject, IJoint
    {
        private List<FilerObject> m_inputs = new List<FilerObject>();
        private List<CreatedObjectInformation> m_created = new List<CreatedObjectInformation>();

        public Joint(IRule rule)
        {
            Rule = rule;
            rule.JointId = GetObjectId();
        }

        public IRule Rule { get; }

        public IEnumerable<FilerObject> InputObjects => m_inputs;

        public IReadOnlyList<CreatedObjectInformation> CreatedObjects => m_created;

        public override eObjectType Type() => eObjectType.kJoint;

        public void SetInputObjects(IEnumerable<FilerObject> objects, int[] weights) => m_inputs = objects.ToList();

        /// <summary>Replaces the objects of the last run; the earlier ones leave the model.</summary>
        public void SetCreatedObjects(IEnumerable<CreatedObjectInformation> objects, bool transferAttributes)
        {
            var kept = new HashSet<FilerObject>(objects.Select(o => o.CreatedObject));
            foreach (CreatedObjectInformation old in m_created)
                if (!kept.Contains(old.CreatedObject)) old.CreatedObject.DelFromDb();
            m_created = objects.ToList();
        }
    }
}
