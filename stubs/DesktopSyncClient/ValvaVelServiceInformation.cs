// Stand-in for the desktop sync service's client proxies: what the information service reports.
namespace ValvaVel.API.InformationServiceProxies
{
    public class ValvaVelServiceInformation
    {
        public RunningState RunningState { get; set; }
        public int MinimumVersion { get; set; }
        public int CurrentVersion { get; set; }
    }
}
