/*
 * Shared single instance that registers the changes-review and change-details dockable panes with
 * Revit, then shows, hides, retitles and dumps them. Registration must come first, because it
 * stores the UIControlledApplication and the controllers that later calls rely on. Until
 * registration, and whenever no document is active in the UI, GetDockablePane returns null, so
 * pane operations become no-ops or debug warnings. Showing the review pane first has its
 * controller render the page view, and hiding it also hides the details pane.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using static Autodesk.LightboxUI.ChangesReview.ChangesContext;

namespace Autodesk.LightboxUI.ChangesReview
{
    public class ChangesDockablePanesHelper
    {
        #region Public Members
        /// <summary>
        /// Each pane id wraps a constant GUID, so registration and later lookups refer to the same
        /// pane on every run.
        /// </summary>
        public DockablePaneId ChangesReviewDockablePaneId
        {
            get
            {
                return m_ChangesReviewDockablePaneId;
            }
        }

        public DockablePaneId ChangesDetailsDockablePaneId
        {
            get
            {
                return m_ChangesDetailsDockablePaneId;
            }
        }

        /// <summary>
        /// Title read from the resource strings and used when registering the details pane;
        /// UpdateChangesDetailsDockablePaneTitle can later change what is shown.
        /// </summary>
        public string DefaultChangesDetailsTitle
        {
            get
            {
                return _defaultChangesDetailsTitle;
            }

        }

        /// <summary>
        /// Creates the instance on first call and returns that same object afterwards.
        /// </summary>
        public static ChangesDockablePanesHelper GetInstance()
        {
            if (Instance == null) 
            {
                Instance = new ChangesDockablePanesHelper();
            }
            return Instance;
        }

        /// <summary>
        /// Stores the application and review controller before registering; a null application
        /// skips everything, including storing the controller.
        /// </summary>
        public void RegisterChangesReviewDockablePane(UIControlledApplication uiControlledApp, ChangesReviewController controller, IDockablePaneProvider paneProvider)
        {
            if (uiControlledApp != null)
            {
                _uiControlledApp = uiControlledApp;
                _changesReviewController = controller;
                uiControlledApp.RegisterDockablePane(ChangesReviewDockablePaneId, Autodesk.LightboxUI.Properties.Resources.String_ChangesReview, paneProvider);
            }            
        }

        /// <summary>
        /// Same as the review registration but keeps the details controller; both registrations
        /// overwrite the one stored application.
        /// </summary>
        public void RegisterChangesDetailsDockablePane(UIControlledApplication uiControlledApp, ChangesDetails.ChangesDetailsController controller, IDockablePaneProvider paneProvider)
        {
            if (uiControlledApp != null)
            {
                _uiControlledApp = uiControlledApp;
                _changesDetailsController = controller;
                uiControlledApp.RegisterDockablePane(ChangesDetailsDockablePaneId, _defaultChangesDetailsTitle, paneProvider);
            }
        }

        /// <summary>
        /// False when nothing is registered, no UI document is active, or the pane is hidden.
        /// </summary>
        public bool ChangesReviewPaneIsShown()
        {
            return PaneIsShown(ChangesReviewDockablePaneId);
        }

        public bool ChangesDetailsPaneIsShown()
        {
            return PaneIsShown(ChangesDetailsDockablePaneId);
        }

        /// <summary>
        /// Nothing happens without a review controller, and showing also requires a non-null app.
        /// </summary>
        public void ShowChangesReviewPane(UIApplication app, bool show)
        {
            DockablePane changesReviewPane = GetDockablePane(ChangesReviewDockablePaneId);
            if (null != changesReviewPane)
            {
                if (_changesReviewController != null)
                {
                    if (show) 
                    {
                        if (app != null)
                        {
                            // The controller prepares the page view before the pane becomes
                            // visible.
                            _changesReviewController.ShowPageView(app);
                            changesReviewPane.Show();
                        }
                    }
                    else
                    {
                        // The details pane is closed before the review pane is hidden.
                        ShowChangesDetailsPane(false);
                        changesReviewPane.Hide();
                    }
                }
            }
            else
            {
                // A null pane is also what calls before registration or with no active UI document
                // produce.
                Application.PostInHouseDbgWarn(@"Invalid dockable pane!", "Taylor Example", "13-Feb-2024");
            }
        }

        /// <summary>
        /// Needs no controller; a missing pane is silently ignored.
        /// </summary>
        public void ShowChangesDetailsPane(bool show)
        {
            DockablePane changesDetailsPane = GetDockablePane(ChangesDetailsDockablePaneId);
            if (null != changesDetailsPane)
            {
                if (show)
                    changesDetailsPane.Show();
                else
                    changesDetailsPane.Hide();
            }
        }

        /// <summary>
        /// Dumps only a visible pane: an enum value without a pane id does nothing, and a hidden
        /// pane posts a debug warning naming it.
        /// </summary>
        public void DumpPaletteContent(ChangesDockablePaneEnum paneEnum)
        {
            DockablePaneId paneId = GetPaneId(paneEnum);
            if (paneId != null)
            {
                if (PaneIsShown(paneId))
                    DumpPageContent(paneEnum);
                else
                    Application.PostInHouseDbgWarn(@"Dump failed because " + GetPaneName(paneEnum) + @" palette is not shown!", "Taylor Example", "09-Mar-2023");
            }
        }
        #endregion

        #region Internal Members
        internal ChangesContext GetHighlightContext(Autodesk.Revit.DB.Document doc)
        {
            // Null when no review controller has been registered.
            return _changesReviewController != null ? _changesReviewController.GetHighlightContext(doc) : null;
        }

        /// <summary>
        /// Null or empty titles are ignored, and SetTitle runs only when the title differs; a null
        /// current title counts as different, since null?.Equals gives null, not true.
        /// </summary>
        internal void UpdateChangesDetailsDockablePaneTitle(string title)
        {
            DockablePane detailsPane = GetDockablePane(ChangesDetailsDockablePaneId);
            if (null != detailsPane && !String.IsNullOrEmpty(title))
            {
                string titleOfPane = detailsPane.GetTitle();
                if (true != titleOfPane?.Equals(title))
                    detailsPane.SetTitle(title);
            }
        }
        #endregion

        #region Private Members
        DockablePaneId m_ChangesReviewDockablePaneId = new DockablePaneId(new Guid("C3136E66-B884-402C-88E4-3B3E51123C66"));
        DockablePaneId m_ChangesDetailsDockablePaneId = new DockablePaneId(new Guid("7A1BB870-F991-426E-A7DA-0089F3E0A075"));

        UIControlledApplication _uiControlledApp;

        ChangesReviewController _changesReviewController;

        ChangesDetails.ChangesDetailsController _changesDetailsController;

        private string _defaultChangesDetailsTitle = Autodesk.LightboxUI.Properties.Resources.String_ChangesDetails;
        
        /// <summary>
        /// Backing field for GetInstance.
        /// </summary>
        private static ChangesDockablePanesHelper Instance;

        /// <summary>
        /// Without a registered application this returns false and does not query Revit.
        /// </summary>
        internal bool PaneIsShown(DockablePaneId paneId)
        {
            bool isShown = false;
            if (_uiControlledApp != null)
            {
                DockablePane detailsPane = GetDockablePane(paneId);
                if(null != detailsPane && detailsPane.IsShown())
                {
                    isShown = true;
                }
            }
            return isShown;
        }

        internal DockablePane GetDockablePane(DockablePaneId paneId)
        {
            if (_uiControlledApp == null)
                return null;

            // No pane is returned while no UI document is active, even if the pane was registered.
            if (_uiControlledApp.getUIApplication().ActiveUIDocument == null)
                return null;

            DockablePane pnlTab = null;
            // A Revit ArgumentException is swallowed; any other exception posts its message as a
            // debug warning, and both cases return null.
            try
            {
                pnlTab = _uiControlledApp.GetDockablePane(paneId);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
            }
            catch(Exception exc)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(exc.Message, "Jordan Sample", "05-Jan-2024");
            }
            return pnlTab;
        }

        /// <summary>
        /// Unknown enum values give a null id, which DumpPaletteContent treats as nothing to do.
        /// </summary>
        private DockablePaneId GetPaneId(ChangesDockablePaneEnum paneEnum)
        {
            DockablePaneId paneId = null;
            switch (paneEnum)
            {
                case ChangesDockablePaneEnum.Review:
                    paneId = ChangesReviewDockablePaneId;
                    break;
                case ChangesDockablePaneEnum.Details:
                    paneId = ChangesDetailsDockablePaneId;
                    break;
                default:
                    break;
            }

            return paneId;
        }

        /// <summary>
        /// Forwards to the matching controller; one not yet registered is skipped by the
        /// null-conditional call.
        /// </summary>
        private void DumpPageContent(ChangesDockablePaneEnum paneEnum)
        {
            switch (paneEnum)
            {
                case ChangesDockablePaneEnum.Review:
                    _changesReviewController?.DumpPageContent();
                    break;
                case ChangesDockablePaneEnum.Details:
                    _changesDetailsController?.DumpPageContent();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Used only in the dump warning text; unknown enum values give null.
        /// </summary>
        private String GetPaneName(ChangesDockablePaneEnum paneEnum)
        {
            String name = null;
            switch (paneEnum)
            {
                case ChangesDockablePaneEnum.Review:
                    name = @"ChangesReview";
                    break;
                case ChangesDockablePaneEnum.Details:
                    name = @"ChangesDetails";
                    break;
                default:
                    break;
            }

            return name;
        }
        #endregion
    }

}
