// Stand-in for the desktop sync service's client proxies: the DataSourceInstance data contract.
namespace ValvaVel.API.Proxies
{
    public class DataSourceInstance
    {
    }
}
