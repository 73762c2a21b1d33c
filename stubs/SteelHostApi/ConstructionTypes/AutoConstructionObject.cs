// Stand-in for the steel host's modelling API: a driven object that builds parts by itself (a joint).
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class AutoConstructionObject : PassiveConstructionObject
    {
        /// <summary>The object that drives this one (a joint inside another joint); null when none does.</summary>
        public PassiveConstructionObject DrivingPassiveConstructionObject { get; set; }

        public bool HasDrivingPassiveConstructionObject => DrivingPassiveConstructionObject != null;
    }
}
