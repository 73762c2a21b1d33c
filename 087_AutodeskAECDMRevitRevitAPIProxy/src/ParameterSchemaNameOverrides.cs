namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
  using System.Collections.Generic;

  /// <summary>
  /// Handles name overrides that the server will accept.
  /// </summary>
  internal class ParameterSchemaNameOverrides
  {
    /// <summary>
    /// The map from the incorrect name to the new name.
    /// </summary>
    public readonly static Dictionary<string, string> Map = new()
    {
        { "autodesk.revit.parameter:bendingDetailSegmenetRepesentation", "autodesk.revit.parameter:bendingDetailSegmentRepresentation" },
        { "autodesk.revit.parameter:bendingDetailRepesentationFor3dBars", "autodesk.revit.parameter:bendingDetailRepresentationFor3dBars" },
        { "autodesk.revit.parameter:toposolidSubdivideHeignt", "autodesk.revit.parameter:toposolidSubdivideHeight" }
    };
  }
}
