/*
 * Defines two Revit command bindings that act on selected elements that carry associations. Each
 * CanExecuteImpl filters the current selection down to references with associations and stores
 * them in a field, so ExecuteImpl relies on CanExecuteImpl having run first for the same
 * selection. The highlight command gathers each element's valid counterpart references and
 * highlights them in the selection color. Under the "Lightbox_Changes" debug mode it also collects
 * matching external objects from coordination-model instances and highlights them temporarily. The
 * remove command deletes the associations inside a transaction, then resets highlights, reselects
 * the elements, and refreshes the view and the ribbon.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB;
using Autodesk.LightboxUI.Properties;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.ApplicationServices;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.LightboxUI
{
  internal class HighlightRelationCounterpartsCmd : LBCmdBinding
  {
    /// <summary>
    /// Written only when CanExecuteImpl sees a non-empty selection in a non-family document;
    /// otherwise it keeps whatever an earlier call stored.
    /// </summary>
    IList<Reference>? _selectedReferencesWithAssoc = null; // Revit elements on which the commands will be applied

    internal HighlightRelationCounterpartsCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_HIGHLIGHT_ASSOCIATIONS") {  }

    protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
    {
      var canExecute = false;
      if (sender is UIApplication a && a.ActiveUIDocument is UIDocument uiDoc && uiDoc.Document is not null && !uiDoc.Document.IsFamilyDocument)
      {
        var selection = uiDoc.Selection;
        if (selection is not null)
        {
          var selectedRefs = selection.GetReferences();
          if (selectedRefs is not null && selectedRefs.Count > 0) {
            // The helper's boolean result enables the command, and its out list becomes the
            // references ExecuteImpl works on.
            canExecute = Utils.KeepRvtReferencesWithAssociations(uiDoc?.Document, selectedRefs, out _selectedReferencesWithAssoc);
          }
        }
      }
      args.CanExecute = canExecute;
    }

    protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
    {
      if (sender is UIApplication a && a.ActiveUIDocument is UIDocument uiDoc
        && _selectedReferencesWithAssoc is not null && _selectedReferencesWithAssoc.Any())
      {
        // apply the command
        var localElementReferences = new List<Reference>();
        // Accumulates one highlight entry per coordination-model instance per selected element, so
        // several imported models can contribute.
        var hdList = new HashSet<HighlightHelper.ExternalDataInstanceObjectsHighlightData>();

        foreach (var refWithAssoc in _selectedReferencesWithAssoc)
        {
          var selectedElement = uiDoc.Document?.GetElement(refWithAssoc.ElementId);
          if (selectedElement is not null)
          {
            IList<Reference> localValidCounterpartsRefs = new List<Reference>();
            Dictionary<ElementId, HashSet<string>> edidToUniqueidSet = new Dictionary<ElementId, HashSet<string>>(); // a bit overkill. 
            // Both out parameters replace the empty instances created just above: counterpart
            // references to highlight locally, and unique ids grouped by external data instance
            // id.
            RevitAssociationsHelper.GetValidCounterpartsForElement(uiDoc.Document, refWithAssoc, out localValidCounterpartsRefs, out edidToUniqueidSet);

            if (localValidCounterpartsRefs is not null && localValidCounterpartsRefs.Any())
            {
              localElementReferences.AddRange(localValidCounterpartsRefs);
            }
            //highlighting external objects
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_Changes"))
            {
              // External objects are gathered only while this debug mode is set; otherwise only
              // local counterparts get highlighted.
              if (edidToUniqueidSet is not null && edidToUniqueidSet.Any())
              {
                var connector = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                if (connector is not null)
                {
                  // Instances are keyed by element id, so each key from edidToUniqueidSet is
                  // looked up directly below; keys with no instance are skipped.
                  var edis = ExternalDataTypeManager.GetExternalDataTypeInstances(uiDoc.Document, BIM360ExternalDataTypeServer.Id);
                  if (edis is not null && edis.Any())
                  {

                    var selectionColor = ColorOptions.GetColorOptions().SelectionColor;

                    foreach (var uniqueidByInstanceId in edidToUniqueidSet)
                    {
                      var instanceId = uniqueidByInstanceId.Key;
                      ExternalDataType? edi = null;
                      if (edis.TryGetValue(instanceId, out edi))
                      {
                        // Converts the unique ids into viewer object ids for this instance and
                        // keeps only the distinct values.
                        var lmvIds = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().FindLmvIds(edi, uniqueidByInstanceId.Value).Values.ToHashSet();
                        if (lmvIds is not null && lmvIds.Any())
                        {
                          //here the highlights are accumulated in this case only 1, but we can have multiple coordination models 
                          //if coordination model set is imported in the revit model

                          HighlightHelper.ExternalDataInstanceObjectsHighlightData hd = new HighlightHelper.ExternalDataInstanceObjectsHighlightData()
                          {
                            InstanceId = instanceId,
                            EDI = edi,
                            ExternalObjectsLmvIds = lmvIds,
                            ObjectsColor = selectionColor,
                          };
                          hdList.Add(hd);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }

        // highlights the Revit element if association exists
        if (localElementReferences is not null && localElementReferences.Any())
        {
          // Revit counterparts are highlighted regardless of debug mode, using the combined
          // references from all selected elements.
          HighlightHelper.HighlightLocalElementWithSelectionColor(uiDoc.Document, localElementReferences);
        }

        //here the highlighted items for the external objects are kept in the HD structure. after this a full temporary highlight is done
        if (hdList.Any())
        {
          if (Application.IsDebugModeSet("Lightbox_Changes"))
          {
            // The debug mode is checked again here, so the temporary highlight of external objects
            // happens only under that mode.
            HighlightHelper.TemporaryHighlightObjects(uiDoc.Document, hdList, new HashSet<ElementId>());
          }
        }
      }
    }
  }


  public class RemoveAssociationCmd : LBCmdBinding
  {
    /// <summary>
    /// Filled by CanExecuteImpl in the same way as the highlight command's field, and read by
    /// ExecuteImpl.
    /// </summary>
    IList<Reference>? _selectedReferencesToRemoveAssoc = null; // Revit elements on which the commands will be applied

    internal RemoveAssociationCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_REMOVE_ASSOCIATION") { }

    protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
    {
      bool enabled = false;
      UIDocument? uiDoc = (sender as UIApplication)?.ActiveUIDocument;
      if (uiDoc is not null && !uiDoc.Document.IsFamilyDocument)
      {
        var selection = (sender as UIApplication)?.ActiveUIDocument.Selection;
        if (selection is not null)
        {
          var selectedElementRefs = selection.GetReferences();
          if (selectedElementRefs is not null && selectedElementRefs.Count > 0)
          {
            enabled = Utils.KeepRvtReferencesWithAssociations(uiDoc.Document, selectedElementRefs, out _selectedReferencesToRemoveAssoc);
          }
        }
      }

      args.CanExecute = enabled;
    }

    protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
    {
      UIDocument? uiDoc = (sender as UIApplication)?.ActiveUIDocument;
      if (_selectedReferencesToRemoveAssoc is not null && _selectedReferencesToRemoveAssoc.Count > 0 && uiDoc is not null)
      {
        // to clean-up highlighted elements that may highlighted due to active Change Review View
        uiDoc.RefreshActiveView();

        // With an empty project id, nothing is removed or refreshed.
        string lightboxProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uiDoc.Document);
        if (!string.IsNullOrEmpty(lightboxProjectId))
        {
          if (Application.IsDebugModeSet("Lightbox_Changes"))
          {
            using Transaction trans = new Transaction(uiDoc.Document, Resources.String_RemoveAssociations);
            trans.Start();
            // The transaction is committed only when the repository removal reports success;
            // otherwise it is disposed uncommitted, and Revit rolls back any changes.
            if  (RevitAssociationsHelper.RemoveAssociationsFromLightboxRepos(uiDoc.Document, _selectedReferencesToRemoveAssoc))
            {
              trans.Commit();
            }
          }
          else
          {
            using Transaction trans = new Transaction(uiDoc.Document, Resources.String_RemoveAssociations);
            trans.Start();
            // When no manager exists for the document, nothing is committed, and the started
            // transaction is rolled back when it is disposed.
            var manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(uiDoc.Document);
            if (manager is not null)
            {
              foreach (var r in _selectedReferencesToRemoveAssoc)
              {
                // Associations are removed one element id at a time inside the single transaction,
                // so they all commit together.
                manager.RemoveAssociation(r.ElementId); // call the api for deleting associations
              }
              trans.Commit();
            }

          }

          //clean up here is handled the highlight that may happen when the count was done.
          HighlightHelper.ResetAllHighlightForElementsInDocument(uiDoc.Document);
          // force a UI update
          //  Need two step to refresh the UI
          uiDoc.Selection.SetReferences(new List<Reference>(_selectedReferencesToRemoveAssoc!));

          // call refresh to update the UI
          uiDoc.RefreshActiveView();

          // refresh ribbon panel to reflect association data changes
          var rrc = UIFramework.RevitRibbonControl.RibbonControl;
          // Asks the ribbon to rebuild the panels for the last active context, so buttons that
          // depend on association data pick up the change.
          rrc.updateProviderPanels(rrc.LastActiveContext.strProviderIdList);
        }
      }
    }
  }
}
