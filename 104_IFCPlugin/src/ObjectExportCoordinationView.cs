/*
 * The coordination export adds no assembly instances after conversion and reports the coordination
 * view definition string.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace IFCPlugin
{
  class ObjectExportCoordinationView : ObjectExport
  {
    protected override void ExportMainParts(IEnumerable<FilerObject> selectedObjs)
    {
    }
    public override string GetDescription()
    {
      return "ViewDefinition[CoordinationView_V2.0]";
    }
  }
}
