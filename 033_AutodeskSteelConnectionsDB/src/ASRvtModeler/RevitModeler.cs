using System;

namespace Autodesk.SteelConnections.ASRvtModeler
{
  /// <summary>
  /// The modeler that builds steel bodies for the CAD host: it tells listeners each time it processes a body.
  /// </summary>
  public static class RevitModeler
  {
    public static event Action OnModelerProcessing;
  }
}
