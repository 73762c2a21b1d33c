// Stand-in for the vendor HTTP framework: UserAgentInfo, the application name and version sent as User-Agent.
namespace Autodesk.Http
{
    public class UserAgentInfo
    {
        public string App { get; set; }

        public string Version { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Version) ? App : App + "/" + Version;
    }
}
