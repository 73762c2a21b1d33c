using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>
  /// The CAD host's graphics of a steel object at three levels of detail, and the generation history that keeps their
  /// tags: an object keeps its solid tag from the history it was generated with, a new object takes the next one.
  /// The steel engine's bodies are not tessellated here, so the graphics lists are empty.
  /// </summary>
  internal static class SteelGraphicsUtilities
  {
    internal static GraphicsGenerationDataHistory GetGraphics(Document doc, FilerObject fo, out IList<GeometryObject> fine, out IList<GeometryObject> medium,
      out IList<GeometryObject> coarse, out Transform trf, GraphicsGenerationDataHistory history, bool bKeepTags = false, bool bWithProjection = true)
    {
      fine = new List<GeometryObject>();
      medium = new List<GeometryObject>();
      coarse = new List<GeometryObject>();
      trf = Transform.Identity;
      var result = new GraphicsGenerationDataHistory { NextSolidTag = history?.NextSolidTag ?? 0 };
      System.Guid uid = fo.GetUniqueId();
      if (history != null && history.SolidTags.TryGetValue(uid, out int tag))
        result.SolidTags[uid] = tag;
      else
        result.SolidTags[uid] = result.NextSolidTag++;
      return result;
    }
  }
}
