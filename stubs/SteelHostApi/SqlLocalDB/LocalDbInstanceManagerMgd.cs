// Stand-in for the steel host's local database service: an instance of the local database server (none here: the stand-in's databases are files).
namespace Autodesk.AdvanceSteel.SqlLocalDB
{
    public class LocalDbInstanceManagerMgd
    {
        public LocalDbInstanceManagerMgd(string instanceName) => InstanceName = instanceName;

        public string InstanceName { get; }

        /// <summary>The stand-in's databases need no server instance, so it is always healthy.</summary>
        public bool verifyInstanceHealth() => true;

        public bool repairInstance() => true;
    }
}
