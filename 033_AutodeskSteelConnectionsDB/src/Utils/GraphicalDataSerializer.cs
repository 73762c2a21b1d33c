/*
 * Turns a graphics generation history into bytes and back: Save writes the next solid tag, the
 * entry count, then each uid's 16 bytes and its int tag, and Load reads them in that same order.
 */
using System;
using System.IO;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>Writes and reads a graphics generation history (next tag, then each object's uid and solid tag).</summary>
  internal class GraphicalDataSerializer
  {
    internal byte[] Save(GraphicsGenerationDataHistory history)
    {
      var ms = new MemoryStream();
      var w = new BinaryWriter(ms);
      w.Write(history.NextSolidTag);
      w.Write(history.SolidTags.Count);
      foreach (var tag in history.SolidTags)
      {
        w.Write(tag.Key.ToByteArray());
        w.Write(tag.Value);
      }
      return ms.ToArray();
    }

    internal GraphicsGenerationDataHistory Load(byte[] data)
    {
      // Null or empty data yields null, not an empty history.
      if (data == null || data.Length == 0)
        return null;
      var r = new BinaryReader(new MemoryStream(data));
      var history = new GraphicsGenerationDataHistory { NextSolidTag = r.ReadInt32() };
      // A count of zero or less leaves SolidTags empty.
      for (int n = r.ReadInt32(); n > 0; n--)
        history.SolidTags[new Guid(r.ReadBytes(16))] = r.ReadInt32();
      return history;
    }
  }
}
