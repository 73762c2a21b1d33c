/*
 * Connects the details page to the changes-review controller: it listens for selection changes in
 * the review, updates the dockable pane's visibility and title, and sends the selected element to
 * the page. It also serves the page's requests for detailed change data and for showing an element
 * in a previous version. Usage analytics are recorded through the review controller. The
 * constructor attaches itself to the page's interop, so the page must already exist when this
 * controller is built.
 */
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.Data;
using Autodesk.LightboxUI.Event;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.LightboxUI.ChangesDetails
{
    public class ChangesDetailsController
    {
        private ChangesDetailsPanePage _pageView;
        private ChangesReviewController _changesReviewController;

        /// <summary>
        /// The page's interop is created in the page's constructor. If that construction failed,
        /// `SetInteropController` does nothing and the page never reaches this controller.
        /// </summary>
        public ChangesDetailsController(ChangesDetailsPanePage view, ChangesReviewController changesReviewController)
        {
            _pageView = view;
            _pageView.SetInteropController(this);

            _changesReviewController = changesReviewController;
            _changesReviewController.SelectedObjectsContextChanged += OnSelectedObjectsContextChanged;
        }

        internal void LoadOnlinePage()
        {
            _pageView.RefreshPage();
        }

        /// <summary>
        /// An empty selection resets the previous-version display and hides the pane without
        /// updating the page. A single leaf item fills the page object, shows the pane titled
        /// "&lt;default title&gt; - &lt;name&gt;" and records analytics. A non-leaf item resets the
        /// display and restores the default title. Other cases send an empty `JSChangedObject`,
        /// which clears the page.
        /// </summary>
        void OnSelectedObjectsContextChanged(object sender, SelectedObjectsContextChangedEventArgs e)
        {
            string elementId = string.Empty;

            var selectedChangedObject = e.SelectedObjects.FirstOrDefault();
            JSChangedObject jsChangedObject = new JSChangedObject();

            if (selectedChangedObject == null)
            {
                _changesReviewController.ResetShowInPreviousVersion();

                ChangesDockablePanesHelper.GetInstance().ShowChangesDetailsPane(false);
                return;
            }
            else
            {
                string newChangesDetailsTitle = ChangesDockablePanesHelper.GetInstance().DefaultChangesDetailsTitle;

                if (e != null && e.IsLeafItem)
                {
                    if (e.SelectedObjects?.Count == 1 && selectedChangedObject != null)
                    {
                        jsChangedObject = new JSChangedObject(selectedChangedObject);

                        if (!string.IsNullOrEmpty(newChangesDetailsTitle) && !string.IsNullOrEmpty(selectedChangedObject.Name))
                        {
                            newChangesDetailsTitle += " - " + selectedChangedObject.Name;
                        }

                        ChangesDockablePanesHelper.GetInstance().ShowChangesDetailsPane(true);
                        ChangesDockablePanesHelper.GetInstance().UpdateChangesDetailsDockablePaneTitle(newChangesDetailsTitle);

                        // A missing external id falls back to an empty string, so the page and the
                        // analytics never receive null here.
                        elementId = selectedChangedObject.ExternalId ?? elementId;
                        jsChangedObject.ExternalId = elementId;

                        Dictionary<string, string> attributes = new Dictionary<string, string>();
                        attributes["ElementName"] = selectedChangedObject.Name;
                        attributes["ElementExternalId"] = selectedChangedObject.ExternalId;
                        attributes["ElementChangeType"] = selectedChangedObject.ChangeType;

                        // The modification flags are only looked up for modified elements. Each
                        // flag is stored as "true" or "false", for example `True.ToString()` gives
                        // "True", which is lower-cased to "true".
                        if (selectedChangedObject.ChangeType.ToLower() == "modified")
                        {
                            bool showPropertiesModification = false;
                            bool showShapeModification = false;
                            bool showTransformationModification = false;

                            _changesReviewController?.HasModificationTypes(elementId, out showTransformationModification, out showShapeModification, out showPropertiesModification);

                            attributes["TransformationModification"] = showTransformationModification.ToString().ToLower();
                            attributes["ShapeModification"] = showShapeModification.ToString().ToLower();
                            attributes["PropertiesModification"] = showPropertiesModification.ToString().ToLower();
                        }

                        Instrument("CoordModelChangesPage_ElementSelected", attributes);
                    }
                }
                else
                {
                    _changesReviewController.ResetShowInPreviousVersion();

                    ChangesDockablePanesHelper.GetInstance().UpdateChangesDetailsDockablePaneTitle(newChangesDetailsTitle);
                }
            }

            _pageView.UpdateSelectedObject(jsChangedObject);
        }

        /// <summary>
        /// Without a review controller or cache manager, an empty object (empty strings and lists)
        /// is returned instead of null. The interop relies on this to serialize a result.
        /// </summary>
        public JSElementChanges GetDetailedChangesInfo(string externalId)
        {
            JSElementChanges jsElementChanges = new JSElementChanges();

            if (_changesReviewController != null &&
                _changesReviewController.CacheDataManager != null)
            {
                ElementChanges elemChanges = _changesReviewController.GetDetailedChangesInfo(externalId);

                jsElementChanges = new JSElementChanges(elemChanges);
            }

            return jsElementChanges;
        }

        /// <summary>
        /// All three outputs are reset to false before delegating to the review controller.
        /// </summary>
        public void HasModificationTypes(string externalId, out bool transformation, out bool shape, out bool properties)
        {
            shape = false;
            properties = false;
            transformation = false;
            _changesReviewController.HasModificationTypes(externalId, out transformation, out shape, out properties);
        }

        /// <summary>
        /// The version switch is always applied. Analytics are sent only when the page asked for
        /// them and the page context has exactly one selected object whose external id matches.
        /// Version labels are added only when detailed change data is found.
        /// </summary>
        internal void ShowElementInVersion(string elementId, bool showInPreviousVersion, bool instrumentData = false)
        {
            _changesReviewController.SetShowInVersion(elementId, showInPreviousVersion);

            if (instrumentData)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>();

                ChangesContext ctx = _changesReviewController.GetPageContext();
                if (ctx != null && ctx.SelectedObjects.Count == 1)
                {
                    JSChangedObject selectedChangedObject = ctx.SelectedObjects?.FirstOrDefault();
                    if (selectedChangedObject != null && (selectedChangedObject.ExternalId == elementId))
                    {
                        attributes["ElementName"] = selectedChangedObject.Name;
                        attributes["ElementExternalId"] = selectedChangedObject.ExternalId;
                        attributes["ElementChangeType"] = selectedChangedObject.ChangeType;

                        ElementChanges elemChanges = _changesReviewController.GetDetailedChangesInfo(elementId);
                        if (elemChanges != null)
                        {
                            attributes["CurrentVersion"] = elemChanges.CurVer.VersionLabel;
                            attributes["PreviousVersion"] = elemChanges.PrevVer.VersionLabel;

                            attributes["ShowElementChangedInPreviousVersion"] = showInPreviousVersion.ToString().ToLower();
                        }

                        Instrument("CoordModelChangesDetailsPage_ElementShowInVersion", attributes);
                    }
                }
            }
        }

        internal void Instrument(string waypoint, Dictionary<string, string> attributes)
        {
            _changesReviewController.Instrument(waypoint, attributes);
        }

        /// <summary>
        /// Blocks the calling thread for one second before reading the page HTML, then writes a
        /// journal entry and dumps the markup using a name pattern with a three-digit numeric
        /// placeholder.
        /// </summary>
        internal async Task DumpPageContent()
        {
            Thread.Sleep(1000);
            string htmlSource = await _pageView.GetHtmlSourceAsync();
            _pageView.JournalAsyncEvent("Dumped changes details content.");
            DumpPaletteUtils.DumpContent(htmlSource, "palette.ChangesDetails.{0:D3}.html");
        }

        /// <summary>
        /// Hiding the pane resets the previous-version display so the model view does not stay in
        /// that mode while details are hidden.
        /// </summary>
        public void OnAppDockableFrameVisibilityChanged(UIApplication uiApp, bool shown)
        {
            if (!shown)
            {
                _changesReviewController.ResetShowInPreviousVersion();
            }
        }
    }
}
