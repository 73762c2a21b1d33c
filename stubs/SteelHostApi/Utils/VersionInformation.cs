// Stand-in for the steel host's utilities: the host's version.
namespace Autodesk.AdvanceSteel.Utils
{
    public static class VersionInformation
    {
        public static string GetMajorVersion() => "2025";
    }
}
