/*
 * Keeps a list of failure definition ids for each element id. AddWarning creates an element's list
 * the first time that element is seen and stores each id in it only once. RemoveWarnings drops the
 * element's whole entry.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.Warnings
{
  /// <summary>The warnings a steel model's changes raised, by the element that caused each.</summary>
  internal class WarningsChanges
  {
    internal Dictionary<ElementId, List<FailureDefinitionId>> Warnings { get; } = new Dictionary<ElementId, List<FailureDefinitionId>>();

    internal void AddWarning(ElementId id, FailureDefinitionId failure)
    {
      if (!Warnings.TryGetValue(id, out List<FailureDefinitionId> list))
        Warnings[id] = list = new List<FailureDefinitionId>();
      // The same failure id reported twice for one element is kept only once.
      if (!list.Contains(failure))
        list.Add(failure);
    }

    /// <summary>
    /// Removing an element that has no entry does nothing.
    /// </summary>
    internal void RemoveWarnings(Document doc, ElementId id) => Warnings.Remove(id);
  }
}
