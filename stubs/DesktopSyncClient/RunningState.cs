// Stand-in for the desktop sync service's client proxies: the service's running state.
namespace ValvaVel.API.InformationServiceProxies
{
    public enum RunningState
    {
        ForcedUpdate,
    }
}
