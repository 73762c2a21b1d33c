using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>Which of a connection's stored parameter sets: the joint's own, its design check's, or the check's settings.</summary>
  internal enum SteelConnectionParametersType
  {
    Connection,
    CodeCheck,
    Settings
  }

  /// <summary>The parameter sets a connection element keeps for its steel joint (by kind).</summary>
  internal static class SteelConnectionExtensibleStorage
  {
    internal class StoredParameters
    {
      internal Filer Filer { get; set; }
    }

    private static readonly ConditionalWeakTable<Element, Dictionary<SteelConnectionParametersType, StoredParameters>> s_storage =
      new ConditionalWeakTable<Element, Dictionary<SteelConnectionParametersType, StoredParameters>>();

    internal static StoredParameters ReadParameters(Document doc, Element connection, SteelConnectionParametersType type) =>
      s_storage.TryGetValue(connection, out var sets) && sets.TryGetValue(type, out StoredParameters p) ? p : null;

    internal static void WriteParameters(Document doc, Element connection, SteelConnectionParametersType type, Filer filer) =>
      s_storage.GetOrCreateValue(connection)[type] = new StoredParameters { Filer = filer };
  }
}
