// Stand-in for the steel host's modelling API: an object driven by other objects (a joint, a connection object), with its drivers and the objects it drives.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class PassiveConstructionObject : ConstructionElement
    {
        public List<FilerObject> DriverObjects { get; } = new List<FilerObject>();

        public List<FilerObject> DrivenObjects { get; } = new List<FilerObject>();

        /// <summary>The ids of the objects that drive this one.</summary>
        public IEnumerable<ObjectId> Drivers => DriverObjects.Select(o => o.GetObjectId()).ToList();

        /// <summary>The ids of the objects this one drives.</summary>
        public IEnumerable<ObjectId> Drivens => DrivenObjects.Select(o => o.GetObjectId()).ToList();

        /// <summary>The rule that builds the object's parts, and the rule's parameters.</summary>
        public ConstructionRule Rule { get; set; }

        public RuleParameterSet ParameterSet { get; set; }

        /// <summary>False keeps the objects it drives when the joint is deleted.</summary>
        public bool ShouldDeleteDrivenWhenDeleteJoint { get; set; } = true;

        /// <summary>Runs the object again over its drivers (its parts are not rebuilt here).</summary>
        public virtual void Update() => markChanged(false);
    }
}
