using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>
  /// The data the CAD host needs of a steel object, kept on the object: its graphics generation history (serialized)
  /// and, on a main element, the subelements it made (uid to main element).
  /// </summary>
  internal static class AsyncRvtDataSerializer
  {
    private static readonly ConditionalWeakTable<FilerObject, byte[]> s_graphics = new ConditionalWeakTable<FilerObject, byte[]>();
    private static readonly ConditionalWeakTable<FilerObject, IDictionary<Guid, Guid>> s_subelements = new ConditionalWeakTable<FilerObject, IDictionary<Guid, Guid>>();

    internal static void SaveGraphicalData(FilerObject fo, byte[] data) => s_graphics.AddOrUpdate(fo, data);

    internal static void SaveGraphicalData(FilerObject fo, GraphicsGenerationDataHistory history)
    {
      if (history != null)
        SaveGraphicalData(fo, new GraphicalDataSerializer().Save(history));
    }

    internal static GraphicsGenerationDataHistory LoadGraphicalData(FilerObject fo) =>
      s_graphics.TryGetValue(fo, out byte[] data) ? new GraphicalDataSerializer().Load(data) : null;

    internal static void SaveSubelementsData(FilerObject fo, IDictionary<Guid, Guid> entries) => s_subelements.AddOrUpdate(fo, entries);

    internal static IDictionary<Guid, SubelementsInfo.SubelementInfo> LoadSubelementsData(FilerObject fo) =>
      s_subelements.TryGetValue(fo, out var entries)
        ? entries.Where(e => e.Key != e.Value).ToDictionary(e => e.Key, e => new SubelementsInfo.SubelementInfo { subId = e.Key, rvtSubelementId = -1 })
        : null;
  }
}
