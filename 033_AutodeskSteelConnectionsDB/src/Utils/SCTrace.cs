namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>Debug traces of the steel model link (written when error messages are on).</summary>
  internal static class SCTrace
  {
    internal static void WriteInProcessDebug(string message)
    {
      if (SteelDwgSettingsManager.Instance.EnableErrorMessages)
        System.Diagnostics.Trace.WriteLine("SteelConnections: " + message);
    }
  }
}
