// Stand-in for the steel host's modelling API: the driven object of a connection (bolts, welds) that joins parts.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class ConnectionConstructionObject : PassiveConstructionObject
    {
        public Autodesk.AdvanceSteel.Connection.Connection ConnectionObject { get; set; }

        public Autodesk.AdvanceSteel.Connection.Connection GetConnection() => ConnectionObject;
    }
}
