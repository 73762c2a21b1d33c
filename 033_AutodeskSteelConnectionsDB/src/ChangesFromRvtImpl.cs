using System;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;
using Autodesk.SteelConnections.ASRvtGeomConversions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>What the host's changes do to one steel object: a move, or a parameter's new value.</summary>
  internal static class ChangesFromRvtImpl
  {
    /// <summary>Moves the steel object by the transform (feet); a joint moves only when joint transforms are allowed.</summary>
    internal static bool TransformByImpl(Document doc, Guid uid, Transform transform, bool allowJointTransform)
    {
      var obj = SteelModelManager.Instance.GetASObject(doc, uid) as ConstructionElement;
      if (obj == null || (obj is PassiveConstructionObject && !allowJointTransform))
        return false;
      obj.TransformBy(transform.ToMatrix3d());
      obj.markChanged(false);
      return true;
    }

    /// <summary>Sets the parameter on the steel joint (by the parameter's id); other objects have no parameters to set.</summary>
    internal static bool SetParameterValueImpl(Document doc, Guid uid, ElementId parameterId, ParameterValue value, out FailureDefinitionId warningId)
    {
      warningId = null;
      if (!(SteelModelManager.Instance.GetASObject(doc, uid) is UserAutoConstructionObject joint))
        return false;
      object v = value switch
      {
        IntegerParameterValue i => i.Value,
        DoubleParameterValue d => d.Value,
        ElementIdParameterValue e => e.Value.Value,
        StringParameterValue s => s.Value,
        _ => null
      };
      if (v == null)
      {
        warningId = RvtExtWarnings.ConnectionFailedWarning;
        return false;
      }
      var filer = new Filer();
      filer.WriteItem(v, parameterId.Value.ToString());
      joint.Load(filer);
      joint.Update();
      joint.markChanged(false);
      return true;
    }
  }
}
