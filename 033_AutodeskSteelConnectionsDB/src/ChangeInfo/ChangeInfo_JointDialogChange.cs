/*
 * Carries new parameters from a joint's dialog. When executed, it loads them into that one joint
 * and rebuilds it, or returns false if the target is not a user joint.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The joint's dialog changed its parameters: the joint takes them and runs again.</summary>
  internal class ChangeInfo_JointDialogChange : ChangeInfo_BasicChange
  {
    internal ChangeInfo_JointDialogChange(Guid uid, ref MemoryFiler parameters) : base(SteelElementChangeType.kJointDlgChange, new HashSet<Guid> { uid })
    {
      Parameters = parameters;
    }

    internal IFiler Parameters { get; }

    internal override bool Execute(Document doc)
    {
      // The constructor puts only uid in the target set, so First is that joint. A missing object
      // or one of another type gives false.
      if (!(SteelModelManager.Instance.GetASObject(doc, System.Linq.Enumerable.First(TargetSteelElementIds)) is UserAutoConstructionObject joint))
        return false;
      joint.Load(Parameters);
      joint.Update();
      return true;
    }
  }
}
