// Stand-in for the cloud configuration client library: KillSwitch, a feature switch the configuration carries.
namespace Autodesk.Revit.Config.Client.Configuration
{
    public class KillSwitch
    {
        public bool Enabled { get; set; }
    }
}
