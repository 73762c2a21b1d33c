// Stand-in for the steel host's utilities: what tells the steel engine whether a debug mode is on.
namespace Autodesk.AdvanceSteel.Utils
{
    public interface IDebugModeChecker
    {
        bool IsDebugModeEnabled(string name);
    }
}
