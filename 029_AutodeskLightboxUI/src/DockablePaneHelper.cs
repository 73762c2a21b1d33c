/*
 * Tracks what the palette dockable pane shows and answers the page's queries for it, through one
 * lazily created instance. The state it keeps is the shown document, the link instance of the
 * current cloud model and the selected local element. Document, view and change events mostly
 * route through UpdatePalette, which resets that state only when a different document appears. The
 * Get methods build their data objects from the external data type manager and the Lightbox
 * repositories. They return null when no document is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LightboxCore;
using LightboxCore.Model;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// The Lightbox palette (a debug dockable pane): registers it, keeps the document and cloud
    /// model it shows, and gives its state (links, associations, changes, selected element).
    /// </summary>
    public class DockablePaneHelper
    {
        private static DockablePaneHelper _instance;

        /// <summary>
        /// The provider only makes the pane hidden until it is shown.
        /// </summary>
        private class PaneProvider : IDockablePaneProvider
        {
            public void SetupDockablePane(DockablePaneProviderData data)
            {
                data.VisibleByDefault = false;
            }
        }

        /// <summary>
        /// The document the palette describes. It becomes null when that document closes and stays
        /// so until another is opened or reaches UpdatePalette.
        /// </summary>
        private Document _document;
        /// <summary>
        /// InvalidElementId means no cloud model is current. GetDocState then sets only the title
        /// and link count, and GetModelChangesData returns null.
        /// </summary>
        private ElementId _currentLinkInstanceId = ElementId.InvalidElementId;
        private ElementId _selectedLocalElementId = ElementId.InvalidElementId;
        /// <summary>
        /// Set by Show and by the frame visibility event; IsShown reports it.
        /// </summary>
        private bool _shown;
        /// <summary>
        /// Set through ShowDuringCheckForChanges and cleared when a changes calculation finishes.
        /// </summary>
        private bool _showDuringCheckForChanges;

        /// <summary>
        /// A constant id, so the pane registered here is the one later references to this id reach.
        /// </summary>
        public DockablePaneId LBDockablePaneId { get; } = new DockablePaneId(new Guid("5F1D2B6C-3E4A-4C8B-9D7E-1A2B3C4D5E6F"));

        public static DockablePaneHelper GetInstance() => _instance ??= new DockablePaneHelper();

        public void RegisterLBDockablePanel(UIControlledApplication application)
        {
            // With no application, nothing is registered.
            application?.RegisterDockablePane(LBDockablePaneId, "Lightbox", new PaneProvider());
        }

        public bool IsShown() => _shown;

        public void Show(UIApplication app)
        {
            _shown = true;
            // With no active document, the kept one is used, and UpdatePalette then leaves the
            // state as it is.
            UpdatePalette(app?.ActiveUIDocument?.Document ?? _document);
        }

        public void ShowDuringCheckForChanges(bool show) => _showDuringCheckForChanges = show;

        public void OnAppDockableFrameVisibilityChanged(UIApplication app, bool shown) => _shown = shown;

        /// <summary>The palette shows the document's first cloud model until another is chosen.</summary>
        public void SetDefaultPaletteData(Document doc)
        {
            _document = doc;
            // ElementId is a reference type, so FirstOrDefault on a document without cloud model
            // links yields null, which becomes InvalidElementId. "First" follows the dictionary's
            // key order.
            _currentLinkInstanceId = doc == null ? ElementId.InvalidElementId
                : ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id).Keys.FirstOrDefault() ?? ElementId.InvalidElementId;
        }

        public void UpdatePalette(Document doc)
        {
            // Only a different non-null document resets the state. The same document keeps its
            // chosen cloud model, and null keeps everything.
            if (doc != null && doc != _document)
                SetDefaultPaletteData(doc);
        }

        public void RegisterModelessUI(UIApplication uiApp) => UpdatePalette(uiApp?.ActiveUIDocument?.Document);

        /// <summary>
        /// Opening always resets, even when the opened document is the one already kept.
        /// </summary>
        public void OnDocumentOpened(Document doc) => SetDefaultPaletteData(doc);

        public void OnDocumentClosing(Document doc)
        {
            // Closing any other document leaves the palette state untouched.
            if (doc == _document)
            {
                _document = null;
                _currentLinkInstanceId = ElementId.InvalidElementId;
            }
        }

        public void OnDocumentSaving(Document doc)
        {
        }

        public void OnDocumentChanged(Document doc) => UpdatePalette(doc);

        public void OnViewActivated(UIApplication uiApp, Document doc, View view) => UpdatePalette(doc);

        public void ChangesCalculationFinished(Document doc)
        {
            _showDuringCheckForChanges = false;
            UpdatePalette(doc);
        }

        /// <summary>The visual-programming scripts of an element's rules are run by its rules (assembly rules only here).</summary>
        public void ExecuteDynamoScripts(Document doc, ElementId localElemId)
        {
            // Null or invalid ids run nothing. Otherwise the rules engine runs the element's
            // association rules.
            if (doc != null && localElemId != null && localElemId != ElementId.InvalidElementId)
                RulesEngine.ExecuteAssociationRules(doc, localElemId);
        }

        public void ExecuteAllChangesRequests(Document doc) => UpdatePalette(doc);

        /// <summary>
        /// Null is stored as InvalidElementId, so later code only needs to compare against
        /// InvalidElementId.
        /// </summary>
        public void SetSelectedLocalElement(ElementId id) => _selectedLocalElementId = id ?? ElementId.InvalidElementId;

        public JSRevitDocState GetDocState()
        {
            if (_document == null)
                return null;
            var links = ExternalDataTypeManager.GetExternalDataTypeInstances(_document, BIM360ExternalDataTypeServer.Id);
            var state = new JSRevitDocState { DocumentTitle = _document.Title, CloudModelReferencesNumber = links.Count };
            // A current id missing from the document's links, e.g. InvalidElementId, leaves the
            // cloud model fields at their defaults.
            if (links.TryGetValue(_currentLinkInstanceId, out ExternalDataType data))
            {
                state.CurrentCloudModel = data.DisplayName;
                int refId = CurrentReferenceId(data);
                string lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(_document);
                // A negative reference id gives false without querying associations. A missing
                // repository also gives false, through the ?? fallback.
                state.CurrentCloudModelHasAssociations = refId >= 0 && (Engine.GetAssociationsRepository(lbProjectId)?.FindByExternalReferenceId(refId).Any() ?? false);
            }
            return state;
        }

        public JSExternalModelChangesData GetModelChangesData()
        {
            if (_document == null || _currentLinkInstanceId == ElementId.InvalidElementId)
                return null;
            ChangesStatus status = Autodesk.LightboxDB.LightboxClientManager.GetInstance().GetChangesStatusFromRepo(_document, _currentLinkInstanceId);
            // A null status from the repository gives null. Otherwise each count is the size of
            // the matching list.
            return status == null ? null : new JSExternalModelChangesData
            {
                AddedElementsNo = status.AddedElements.Count,
                ModifiedElementsNo = status.ModifiedElements.Count,
                DeletedElementsNo = status.DeletedElements.Count
            };
        }

        public JSExternalModelElementData GetSelectedLocalElementData()
        {
            if (_document == null || _selectedLocalElementId == ElementId.InvalidElementId)
                return null;
            string lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(_document);
            var data = new JSExternalModelElementData { LocalElementId = _selectedLocalElementId.ToString() };
            // Associations are looked up by the local element id's string form. The same string is
            // reported as LocalElementId.
            data.ExternalElementIds.AddRange(AssociationsRepoHelper.GetAssociationsByLocal(lbProjectId, _selectedLocalElementId.ToString()).Select(a => a.ExternalId));
            return data;
        }

        /// <summary>
        /// Reads the project and item id properties of the link; a missing property leaves that
        /// value null. The pair is looked up in the references repository, and a missing repository
        /// gives -1, which GetDocState treats as no reference.
        /// </summary>
        private int CurrentReferenceId(ExternalDataType data)
        {
            string lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(_document);
            var props = data.GetPropertiesInformation();
            props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out string projectId);
            props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out string itemId);
            return Engine.GetReferencesRepository(lbProjectId)?.FindReferenceId(projectId, itemId) ?? -1;
        }
    }
}
