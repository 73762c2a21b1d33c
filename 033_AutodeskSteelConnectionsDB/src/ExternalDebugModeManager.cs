using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>Answers the steel engine's debug mode questions with the CAD host's debug modes.</summary>
  internal class ExternalDebugModeManager : Autodesk.AdvanceSteel.Utils.IDebugModeChecker
  {
    public bool IsDebugModeEnabled(string name) => ApplicationUtilities.IsDebugModeEnabled(name);
  }
}
