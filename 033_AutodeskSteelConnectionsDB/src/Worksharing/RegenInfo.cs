using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
  /// <summary>
  /// Why an object is regenerated during a worksharing regeneration, and the objects it pulls in with their reasons.
  /// </summary>
  internal class RegenInfo
  {
    [Flags]
    internal enum eRegenReason
    {
      kUnset = 0,
      kSupport = 1,
      kNotify = 2,
      kWeakFeatureChanged = 4,
      kHardFeatureChanged = 8,
      kHardChange = 16,
      kErased = 32,
      kAll = kSupport | kNotify | kWeakFeatureChanged | kHardFeatureChanged | kHardChange | kErased
    }

    internal eRegenReason _reason = eRegenReason.kUnset;

    internal Dictionary<Guid, eRegenReason> Children { get; } = new Dictionary<Guid, eRegenReason>();

    internal void AddChild(Guid uid, eRegenReason reason)
    {
      Children.TryGetValue(uid, out eRegenReason current);
      Children[uid] = current | reason;
    }
  }
}
