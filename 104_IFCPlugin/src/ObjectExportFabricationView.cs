/*
 * After the normal conversion, the fabrication export builds an assembly instance for each handled
 * main part or compound beam and adds it to the instance model.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;

namespace IFCPlugin
{
  class ObjectExportFabricationView : ObjectExport
  {
    protected override void ExportMainParts(IEnumerable<FilerObject> selectedObjs)
    {
      //Hack for adding Dependent Components in ifc, which is not directly selected by user
      foreach (var obj in selectedObjs)
      {
        var mainObj = obj as MainAlias;
        if (mainObj != null)
        {
          // Only main parts and compound beams get an assembly, so non-main parts do not create
          // assembly instances of their own.
          if (mainObj.IsMainPart || mainObj is CompoundBeam)
          {
            var assemb = new AssemblyConverter(mainObj);
            EarlyBindingInstanceModel.Add(assemb.Convert());
          }
        }
      }
    }

    public override string GetDescription()
    {
      return "ViewDefinition[SteelFabricationView]";
    }
  }
}
