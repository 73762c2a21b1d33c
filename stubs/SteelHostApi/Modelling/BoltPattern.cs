// Stand-in for the steel host's modelling API: a bolt group joining parts.
using Autodesk.AdvanceSteel.ConstructionTypes;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BoltPattern : AtomicElement
    {
        public List<FilerObject> Connected { get; } = new List<FilerObject>();

        /// <summary>The connection the pattern is the means of; null when none.</summary>
        public Autodesk.AdvanceSteel.Connection.Connection ConnectionObject { get; set; }

        public Autodesk.AdvanceSteel.Connection.Connection GetConnection() => ConnectionObject;
        public eAssemblyLocation AssemblyLocation { get; private set; }

        public override eObjectType Type() => eObjectType.kBoltPattern;

        public void Connect(FilerObject[] objects, eAssemblyLocation location)
        {
            Connected.AddRange(objects);
            AssemblyLocation = location;
        }
    }
}
