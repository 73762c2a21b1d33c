using Autodesk.AdvanceSteel.Modeler;

namespace Autodesk.SteelConnections.ASRvtModeler
{
  /// <summary>Makes the modelers of the CAD host's bodies for the steel engine.</summary>
  public class RevitModelerFactory : IExternalModelerFactory
  {
    public IModeler CreateModeler() => new RevitModeler();
  }
}
