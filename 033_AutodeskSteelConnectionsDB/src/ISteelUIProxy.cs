namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The steel connections UI, when it is loaded: shows the link's warnings to the user.</summary>
  public interface ISteelUIProxy
  {
    void DisplayWarning(string title, string message, string additionalInfo);
  }
}
