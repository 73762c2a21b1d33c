using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>
  /// How a steel object's graphics were generated: the tag of each solid made (by the steel object it came from), so
  /// that regenerated faces and edges keep their tags, and the next tag to give.
  /// </summary>
  internal class GraphicsGenerationDataHistory
  {
    internal int NextSolidTag { get; set; }

    internal Dictionary<Guid, int> SolidTags { get; } = new Dictionary<Guid, int>();

    /// <summary>After a copy or paste: the tags follow the objects' new unique ids.</summary>
    internal void Adapt(IDictionary<Guid, Guid> oldToNew)
    {
      var adapted = new Dictionary<Guid, int>();
      foreach (var tag in SolidTags)
        adapted[oldToNew.TryGetValue(tag.Key, out Guid uid) ? uid : tag.Key] = tag.Value;
      SolidTags.Clear();
      foreach (var tag in adapted)
        SolidTags[tag.Key] = tag.Value;
    }
  }
}
