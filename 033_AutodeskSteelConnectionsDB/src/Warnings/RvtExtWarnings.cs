using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel model's warnings on the document's elements: posted while steel objects are made or updated, then
  /// flushed to the document as failures (one a warning and element). A gatekeeper holds the flush until its scope ends.
  /// </summary>
  internal static class RvtExtWarnings
  {
    internal static readonly FailureDefinitionId ConnectionFailedWarning = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0001"));
    internal static readonly FailureDefinitionId InvalidConnectionInputWarning = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0002"));
    internal static readonly FailureDefinitionId ModifiersOutsideWereDeletedWarning = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0003"));
    internal static readonly FailureDefinitionId CouldNotAddFabricationDataToInputElements = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0004"));
    internal static readonly FailureDefinitionId MultiSolidSteelHostFabricationWarning = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0005"));
    internal static readonly FailureDefinitionId InvalidContourCut_Error = new FailureDefinitionId(new Guid("6a1a3b2e-8f55-4d0a-9b57-2c1f4f0a0006"));

    private static bool s_registered;

    /// <summary>
    /// Registers the warnings' failure definitions with the host, which takes them only while it starts up; the texts are
    /// the warnings' names (their own texts are not in the tree). An id may be registered once a session, so a repeated
    /// call does nothing.
    /// </summary>
    internal static void RegisterFailureDefinitions()
    {
      if (s_registered)
        return;
      s_registered = true;
      FailureDefinition.CreateFailureDefinition(ConnectionFailedWarning, FailureSeverity.Warning, nameof(ConnectionFailedWarning));
      FailureDefinition.CreateFailureDefinition(InvalidConnectionInputWarning, FailureSeverity.Warning, nameof(InvalidConnectionInputWarning));
      FailureDefinition.CreateFailureDefinition(ModifiersOutsideWereDeletedWarning, FailureSeverity.Warning, nameof(ModifiersOutsideWereDeletedWarning));
      FailureDefinition.CreateFailureDefinition(CouldNotAddFabricationDataToInputElements, FailureSeverity.Warning, nameof(CouldNotAddFabricationDataToInputElements));
      FailureDefinition.CreateFailureDefinition(MultiSolidSteelHostFabricationWarning, FailureSeverity.Warning, nameof(MultiSolidSteelHostFabricationWarning));
      FailureDefinition.CreateFailureDefinition(InvalidContourCut_Error, FailureSeverity.Error, nameof(InvalidContourCut_Error));
    }

    private class Pending
    {
      internal readonly Dictionary<ElementId, List<(FailureDefinitionId id, Guid uid)>> Warnings = new Dictionary<ElementId, List<(FailureDefinitionId, Guid)>>();
      internal int Gatekeepers;
    }

    private static readonly ConditionalWeakTable<Document, Pending> s_pending = new ConditionalWeakTable<Document, Pending>();

    internal static void PostWarning(Document doc, ElementId id, FailureDefinitionId warning, Guid uid = default)
    {
      Pending p = s_pending.GetOrCreateValue(doc);
      if (!p.Warnings.TryGetValue(id, out var list))
        p.Warnings[id] = list = new List<(FailureDefinitionId, Guid)>();
      list.Add((warning, uid));
    }

    /// <summary>Posts the warning on the element linked to the steel object.</summary>
    internal static void PostWarning(Document doc, Guid uid, FailureDefinitionId warning) =>
      PostWarning(doc, SteelModelManager.Instance.GetAttachments(doc)?.RevitLink.GetRevitId(uid) ?? ElementId.InvalidElementId, warning, uid);

    internal static int CountOfAsyncWarnings(Document doc, ElementId id) =>
      s_pending.TryGetValue(doc, out Pending p) && p.Warnings.TryGetValue(id, out var list) ? list.Count : 0;

    internal static int CountOfAsyncWarnings(Document doc, ElementId id, Guid uid) =>
      s_pending.TryGetValue(doc, out Pending p) && p.Warnings.TryGetValue(id, out var list) ? list.Count(w => w.uid == uid) : 0;

    internal static void ClearWarnings(Document doc, ElementId id)
    {
      if (s_pending.TryGetValue(doc, out Pending p))
        p.Warnings.Remove(id);
    }

    /// <summary>Posts the element's pending warnings to the document (unless a gatekeeper holds them); true when there were some.</summary>
    internal static bool FlushWarnings(Document doc, ElementId id) => FlushWarnings(doc, new[] { id }).Count > 0;

    /// <summary>Posts all pending warnings to the document (unless a gatekeeper holds them); the elements that got warnings.</summary>
    internal static HashSet<ElementId> FlushWarnings(Document doc) =>
      s_pending.TryGetValue(doc, out Pending p) ? FlushWarnings(doc, p.Warnings.Keys.ToList()) : new HashSet<ElementId>();

    private static HashSet<ElementId> FlushWarnings(Document doc, IEnumerable<ElementId> ids)
    {
      var flushed = new HashSet<ElementId>();
      if (!s_pending.TryGetValue(doc, out Pending p) || p.Gatekeepers > 0)
        return flushed;
      foreach (ElementId id in ids.Where(p.Warnings.ContainsKey).ToList())
      {
        foreach (FailureDefinitionId warning in p.Warnings[id].Select(w => w.id).Distinct())
          doc.PostFailure(new FailureMessage(warning).SetFailingElements(new List<ElementId> { id }));
        p.Warnings.Remove(id);
        flushed.Add(id);
      }
      return flushed;
    }

    /// <summary>Holds the document's warnings while it lives; they are flushed when the last one ends.</summary>
    internal class LazyFailureGatekeeper : IDisposable
    {
      private readonly Document _doc;

      internal LazyFailureGatekeeper(Document doc)
      {
        _doc = doc;
        s_pending.GetOrCreateValue(doc).Gatekeepers++;
      }

      public void Dispose()
      {
        if (--s_pending.GetOrCreateValue(_doc).Gatekeepers == 0)
          FlushWarnings(_doc);
      }
    }

    /// <summary>Clears the warnings of the element linked to the steel object.</summary>
    internal static void ClearWarnings(Document doc, Guid uid) =>
      ClearWarnings(doc, SteelModelManager.Instance.GetAttachments(doc)?.RevitLink.GetRevitId(uid) ?? ElementId.InvalidElementId);
  }
}
