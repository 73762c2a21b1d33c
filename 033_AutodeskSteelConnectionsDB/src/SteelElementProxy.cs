using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A steel object of a document's steel model as the host asks for it (by its unique id).</summary>
  internal class SteelElementProxy : ISteelElement
  {
    internal SteelElementProxy(Document doc, Guid uid)
    {
      Document = doc;
      UniqueId = uid;
    }

    internal Document Document { get; }

    internal Guid UniqueId { get; }
  }
}
