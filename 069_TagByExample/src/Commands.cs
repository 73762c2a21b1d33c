using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

using TagByExample.Properties;

namespace TagByExample
{
  /// <summary>
  /// Filter for the prompt that picks example tags; element-level tests decide, so every reference
  /// on an allowed tag passes.
  /// </summary>
  public class IndependentTagSelectionFilter : ISelectionFilter
  {
    /// <summary>
    /// Allows an element to be selected.
    /// </summary>
    /// <param name="elem">The element to check.</param>
    /// <returns>True if the element can be selected, otherwise false.</returns>
    public static bool IsAllowedTag(Element elem)
    {
      return elem is IndependentTag tag
        && global::Autodesk.Revit.DB.TagByExample.IsAllowedTag(tag);
    }

    /// <inheritdoc cref="ISelectionFilter.AllowElement(Element)"/>
    public bool AllowElement(Element elem) => IsAllowedTag(elem);

    /// <inheritdoc cref="ISelectionFilter.AllowReference(Reference, XYZ)"/>
    public bool AllowReference(Reference reference, XYZ position) => true;
  }

  /// <summary>
  /// Filter for the target prompt. AllowElement and AllowReference are called as a pair, and the
  /// first leaves the link instance in a field for the second to read.
  /// </summary>
  class HostSelectionFilter : ISelectionFilter
  {
    /// <summary>
    /// Set by AllowElement and read by the AllowReference call that follows; null means the
    /// reference lies in the host document.
    /// </summary>
    RevitLinkInstance m_currentInstance;

    public HostSelectionFilter(Document doc, IEnumerable<LinkElementId> referenceTagHosts, HostComparisonMode comparisonMode)
    {
      Doc = doc;
      // Distinct is deferred, so this re-reads the caller's sequence on each AllowReference call.
      ReferenceTagHosts = referenceTagHosts.Distinct();
      ComparisonMode = comparisonMode;
      // A host that can't be resolved adds InvalidElementId to the allowed set, and any target
      // whose comparison id is also invalid then passes.
      AllowedHostComparisonIds = referenceTagHosts
        .Select(hostId =>
        {
          var refHostElement = ReplicateTagsOnMatchingHosts.GetReferenceElementFromId(doc, hostId);
          if (refHostElement is null)
          {
            return ElementId.InvalidElementId;
          }
          return GetIdForComparison(ComparisonMode, refHostElement);
        })
        .Distinct()
        .ToList();
    }

    /// <summary>
    /// The Document in which the selected tag is being placed.
    /// </summary>
    Document Doc { get; }

    /// <summary>
    /// The hosts of the tags being copied.
    /// None of them may be selected as a target.
    /// </summary>
    IEnumerable<LinkElementId> ReferenceTagHosts { get; }

    /// <summary>
    /// The method used to determine if hosts are similar.
    /// </summary>
    HostComparisonMode ComparisonMode { get; }

    /// <summary>
    /// Computed: the comparison ids that a selectable host must match.
    /// </summary>
    List<ElementId> AllowedHostComparisonIds { get; }

    /// <summary>
    /// Gets the Element or ElementId property to compare on.
    /// </summary>
    /// <param name="compMode">The Type of the value that will be returned.</param>
    /// <param name="elem">The element for which to get the property.</param>
    /// <returns>Returns the appropriate property for the given entity based on compMode.</returns>
    public static ElementId GetIdForComparison(HostComparisonMode compMode, Element elem)
    {
      // Modes not handled below, or a host that lacks the needed data, give InvalidElementId.
      switch (compMode)
      {
        case HostComparisonMode.HostFamilyTypeMatching:
          return elem.GetTypeId();

        case HostComparisonMode.HostFamilyMatching:
          // Only family instances have a family; system elements such as walls fall through to the
          // invalid id.
          if (elem is FamilyInstance fam)
          {
            return fam.Symbol.Family.Id;
          }
          break;

        case HostComparisonMode.HostCategoryMatching:
          if (elem.Category is not null)
          {
            return elem.Category.Id;
          }
          break;
      }

      return ElementId.InvalidElementId;
    }

    /// <inheritdoc cref="ISelectionFilter.AllowElement(Element)"/>
    public bool AllowElement(Element elem)
    {
      // Link instances pass here so the user can reach elements inside linked models;
      // AllowReference then checks the linked element.
      m_currentInstance = elem as RevitLinkInstance;
      if (m_currentInstance is not null)
      {
        return true;
      }

      // Any element in the host document can be a target; AllowReference checks it against the hosts.
      if (elem is null)
      {
        return false;
      }

      return true;
    }

    /// <inheritdoc cref="ISelectionFilter.AllowReference(Reference, XYZ)"/>
    public bool AllowReference(Reference refer, XYZ point)
    {
      Element elem = null;
      LinkElementId elemId = null;
      if (m_currentInstance is not null)
      {
        var linkDoc = m_currentInstance.GetLinkDocument();
        if (linkDoc is null)
        {
          return false;
        }

        // In a link, the reference's LinkedElementId names the element inside the link document,
        // not in the host.
        elem = linkDoc.GetElement(refer.LinkedElementId);

        if (elem is null)
        {
          return false;
        }

        // This has the same link-instance-plus-linked-id shape as the ids GetTaggedElementIds
        // returns, so the host exclusion below can match it.
        elemId = new LinkElementId(m_currentInstance.Id, elem.Id);
      }
      else if (Doc is not null)
      {
        elem = Doc.GetElement(refer.ElementId);
        elemId = new LinkElementId(elem.Id);
      }

      if (elem is null || elemId is null)
      {
        return false;
      }

      if (ReferenceTagHosts is null
      || AllowedHostComparisonIds is null)
      {
        return false;
      }

      // prevent us from selecting any of the host(s) of the tag we are placing!
      if (ReferenceTagHosts.Any(referenceTagHost => referenceTagHost == elemId))
      {
        return false;
      }

      // A target must match one of the example hosts under the current mode, for example sharing a
      // category with one of them.
      return AllowedHostComparisonIds.Any(allowedId => allowedId == GetIdForComparison(ComparisonMode, elem));
    }
  }

  /// <summary>
  /// Treats two picks as the same when both their host element id and linked element id match, so
  /// one element picked twice counts once.
  /// </summary>
  class ReferenceComparer : IEqualityComparer<Reference>
  {
    public bool Equals(Reference x, Reference y)
    {
      if (x is null && y is null)
      {
        return true;
      }

      if (x is null || y is null)
      {
        return false;
      }

      return x.ElementId == y.ElementId
        && x.LinkedElementId == y.LinkedElementId;
    }

    public int GetHashCode(Reference obj)
    {
      int ha = obj.ElementId?.GetHashCode() ?? 0;
      int hb = obj.LinkedElementId?.GetHashCode() ?? 0;
      // XOR of the two hashes; equal references always get equal hashes, which is all Distinct
      // needs.
      return ha ^ hb;
    }
  }

  /// <summary>
  /// Take a tag and apply it to all similar but not identical hosts selected by user.
  /// </summary>
  public class ReplicateTagsOnMatchingHosts
  {
    /// <summary>
    /// Retrieves RevitLinkInstance from RefHostId or returns null if not
    /// linked RevitLinkInstance
    /// </summary>
    /// <param name="doc">Current Document</param>
    /// <param name="refHostId">The Host ID from reference owner</param>
    public static RevitLinkInstance GetReferenceLinkInstanceFromId(Document doc, LinkElementId refHostId)
    {
      // A valid link instance id means the host sits in a linked model.
      if (refHostId.LinkInstanceId != ElementId.InvalidElementId)
      {
        return doc.GetElement(refHostId.LinkInstanceId) as RevitLinkInstance;
      }
      return null;
    }

    /// <summary>
    /// Retrieves an Element based on the id for the tag reference host
    /// </summary>
    /// <param name="doc">Current Document</param>
    /// <param name="refHostId">The original reference host ID</param>
    public static Element GetReferenceElementFromId(Document doc, LinkElementId refHostId)
    {
      // A valid host id means the element is in this document, so no link lookup is needed.
      if (refHostId.HostElementId != ElementId.InvalidElementId)
      {
        return doc.GetElement(refHostId.HostElementId);
      }
      RevitLinkInstance refInstance = GetReferenceLinkInstanceFromId(doc, refHostId);
      // Returns null if the instance is missing, the link isn't loaded, or the element is absent.
      return refInstance?.GetLinkDocument()?.GetElement(refHostId.LinkedElementId);
    }

    /// <summary>
    /// Sets CanExecute member of e. Event Handler states:
    /// Determines whether application can execute a command or not under the current status
    /// (selection of elements and current active view). Setting the result boolean to false
    /// will disable the associated command.
    /// </summary>
    public static void CanExecute(UIDocument uiDoc, CanExecuteEventArgs e)
    {
      // Lets the command run while in edit mode.
      e.IsAllowedInEditMode = true;
      e.CanExecute = true;
      var currentSelectionIds = uiDoc.Selection?.GetElementIds();
      // An empty selection keeps the command enabled; only a selection holding something other
      // than an allowed tag disables it.
      if (currentSelectionIds is not null
      && currentSelectionIds.Count > 0)
      {
        foreach (var id in currentSelectionIds)
        {
          var elem = uiDoc.Document.GetElement(id);

          // If the selection is not allowed to be executed, reset the value of CanExecute
          if (!IndependentTagSelectionFilter.IsAllowedTag(elem))
          {
            e.CanExecute = false;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Runs the command when appropriate.
    /// </summary>
    public static void Execute(UIDocument uiDoc)
    {
      Document doc = uiDoc.Document;
      if (doc is null) return;

      View view = uiDoc.ActiveGraphicalView;
      if (view is null) return;

      var independentTags = new List<IndependentTag>();
      var currentSelectionIds = uiDoc.Selection?.GetElementIds();
      // Non-tag elements are dropped here by OfType, so the check below only sees IndependentTag
      // elements.
      if (currentSelectionIds?.Count > 0)
      {
        independentTags = currentSelectionIds
          .Select(r => doc.GetElement(r))
          .OfType<IndependentTag>()
          .ToList();
      }
      else
      {
        // With nothing selected, the user picks the example tags first.
        try
        {
          independentTags = uiDoc.Selection.PickObjects(ObjectType.Element, new IndependentTagSelectionFilter(), Resources.String_SelectTagsPrompt)
            .Select(r => doc.GetElement(r))
            .OfType<IndependentTag>()
            .ToList();
        }
        catch (OperationCanceledException)
        {
          return;
        }

        if (independentTags.Count == 0)
        {
          TaskDialog.Show(Resources.String_TagByExample, Resources.String_NoTagsSelected);
          return;
        }
      }

      var allValidTags = independentTags.All(IndependentTagSelectionFilter.IsAllowedTag);

      if (!allValidTags)
      {
        TaskDialog.Show(Resources.String_TagByExample, Resources.String_SelectionContainsBadElements);
        return;
      }

      var referenceTagHosts = new List<LinkElementId>();
      foreach (var tag in independentTags)
      {
        // Only the first tagged element of each tag is used as its host.
        var referenceTagHost = tag.GetTaggedElementIds().FirstOrDefault();
        if (referenceTagHost != null)
        {
          referenceTagHosts.Add(referenceTagHost);
        }
      }

      // Hosts match by category, which is how targets are kept to the same category as the tagged
      // elements.
      var comparisonMode = HostComparisonMode.HostCategoryMatching;
      var options = new TagByExampleOptions();
      IList<Reference> allRefs;
      try
      {
        var filter = new HostSelectionFilter(doc, referenceTagHosts, comparisonMode);
        allRefs = uiDoc.Selection.PickObjectsWithTagByExampleEditor(
          filter,
          Resources.String_SelectSimilarHosts,
          options);
      }
      catch (OperationCanceledException)
      {
        // Cancelling the pick ends the command silently.
        return;
      }

      // Drops duplicate picks so one element doesn't get the same tag twice.
      allRefs = allRefs?.Distinct(new ReferenceComparer()).ToList();

      if (allRefs is null || allRefs.Count == 0)
      {
        TaskDialog.Show(Resources.String_TagByExample, Resources.String_NoTargetsSelected);
        return;
      }

      // Convert them to Tag Hosts
      var tagTargets = allRefs
        .Select(r =>
        {
          LinkElementId refId = null;

          // A linked pick becomes a link instance id plus linked element id; a local pick uses the
          // element id alone.
          if (ElementId.InvalidElementId != r.LinkedElementId)
          {
            refId = new LinkElementId(r.ElementId, r.LinkedElementId);
          }
          else
          {
            refId = new LinkElementId(r.ElementId);
          }

          return refId;
        }
        ).ToList();

      // The transaction starts only once a tag is actually going to be placed, so a run that
      // places nothing leaves no undo entry.
      using var t = new Transaction(doc);
      foreach (var tag in independentTags)
      {
        var refTagHost = tag.GetTaggedElementIds().FirstOrDefault();
        if (refTagHost is not null)
        {
          var refHost = GetReferenceElementFromId(doc, refTagHost);
          if (refHost is not null)
          {
            var refId = HostSelectionFilter.GetIdForComparison(comparisonMode, refHost);

            foreach (var tagTarget in tagTargets)
            {
              if (tagTarget is null) continue;

              var tagTargetHost = GetReferenceElementFromId(doc, tagTarget);
              if (tagTargetHost is null) continue;

              var tagTargetId = HostSelectionFilter.GetIdForComparison(comparisonMode, tagTargetHost);

              // Each example tag goes only onto targets that match its own host, so mixed
              // selections send each tag to its own category.
              if (refId == tagTargetId)
              {
                if (!t.HasStarted()) t.Start(Resources.String_TagByExample);
                try
                {
                  var tagId = Autodesk.Revit.DB.TagByExample.CreateTagByExample(
                    doc,
                    view,
                    tag,
                    tagTarget,
                    options);
                }
                catch (ArgumentException) { continue; }
              }
            }
          }
        }
      }

      if (t.HasStarted()) { t.Commit(); }
    }
  }
}
