/*
 * The page swaps its Content between the services palette control and a single sub-pane control,
 * and OpenSubPane records which one is showing. Open reinitialises the page when the document
 * differs, closes the current sub-pane, records the args and prepares the chosen control or view
 * model. Close cleans up and goes back to the palettes. Part updates are kept in m_partUpdates and
 * are passed to the route-and-fill control only while that control is open. InitPage resets all of
 * this state for a new document.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using FabricationPartBrowser.ViewModels;
using FabricationPartBrowser.Views.Controls;

namespace FabricationPartBrowser
{
    /// <summary>
    /// The browser pane's page. It follows the active document and shows one sub-pane at a time (route and fill,
    /// service swap-out or size swap-out); the parts the host reports are kept for its list view.
    /// </summary>
    public class FabPartBrowserPage : Page
    {
        /// <summary>
        /// None means that the palettes are showing.
        /// </summary>
        public enum SubPane { None, RouteAndFill, ServiceSwapOut, SizeSwapOut }

        /// <summary>
        /// Holds the args received since the last open or update. InitPage, Open and
        /// UpdatePartsInListView clear it.
        /// </summary>
        private readonly List<FabricationPartBrowserChangedEventArgs> m_partUpdates = new List<FabricationPartBrowserChangedEventArgs>();

        public Document Document { get; private set; }
        public bool IsPageEnabled { get; private set; } = true;
        public bool IsMultiPointRouting { get; private set; }
        public SubPane OpenSubPane { get; private set; }
        /// <summary>
        /// -1 means no service is shown. InitPage resets it to -1 and passes the same value to
        /// InitServices.
        /// </summary>
        public int ShownServiceId { get; private set; } = -1;
        public ElementId ShownPartTypeId { get; private set; }

        /// <summary>The palettes of the document's services, which the page shows.</summary>
        public FabServicesUserControl ServicesControl { get; } = new FabServicesUserControl();

        private FabPartRouteFillControl m_routeFillControl;
        private FabPartSwapOutServicesUserControl m_serviceSwapOutControl;
        private FabPartSwapOutSizesUserControl m_sizeSwapOutControl;

        public FabPartBrowserPage()
        {
            Content = ServicesControl;
        }

        public void InitPage(Document doc)
        {
            Document = doc;
            ShownServiceId = -1;
            ShownPartTypeId = null;
            // This closes whatever sub-pane is open; when none is open, Close returns at once.
            Close(OpenSubPane);
            m_partUpdates.Clear();
            ServicesControl.InitServices(doc, -1);
            // A null document leaves the page disabled.
            EnablePage(doc != null);
        }

        /// <summary>The page is read again when the document changed or an update is forced.</summary>
        public void UpdatePage(Document doc, bool forceUpdate)
        {
            // The check is by reference, so any other Document instance reinitialises the page.
            if (forceUpdate || !ReferenceEquals(doc, Document))
                InitPage(doc);
        }

        public void EnablePage(bool enable)
        {
            IsPageEnabled = enable;
        }

        public void ShowService(int serviceId, ElementId partTypeId)
        {
            ShownServiceId = serviceId;
            ShownPartTypeId = partTypeId;
            ServicesControl.ShowService(serviceId);
        }

        public void ShowRouteAndFillPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.RouteAndFill);

        public void ShowServiceSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.ServiceSwapOut);

        public void ShowSizeSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.SizeSwapOut);

        public void AddPartsToListView(FabricationPartBrowserChangedEventArgs args)
        {
            m_partUpdates.Add(args);
            // m_routeFillControl cannot be null here, because Open creates it before it sets
            // OpenSubPane to RouteAndFill.
            if (OpenSubPane == SubPane.RouteAndFill)
                m_routeFillControl.AddPartsToListView(args);
        }

        /// <summary>An update replaces the parts listed so far.</summary>
        public void UpdatePartsInListView(FabricationPartBrowserChangedEventArgs args)
        {
            // Earlier updates are dropped, so the list now holds only this one.
            m_partUpdates.Clear();
            m_partUpdates.Add(args);
            if (OpenSubPane == SubPane.RouteAndFill)
                m_routeFillControl.UpdatePartsInListView(args);
        }

        public void CloseRouteAndFillPane() => Close(SubPane.RouteAndFill);

        public void CloseServiceSwapOutPane() => Close(SubPane.ServiceSwapOut);

        public void CloseSizeSwapOutPane() => Close(SubPane.SizeSwapOut);

        public void SetMultiPointRouting(bool isRouting)
        {
            IsMultiPointRouting = isRouting;
        }

        /// <summary>
        /// For example, if service swap-out is open and route and fill is requested,
        /// Close(ServiceSwapOut) cleans up its view model and the route-and-fill control is then
        /// created or reused and shown.
        /// </summary>
        private void Open(Document doc, FabricationPartBrowserChangedEventArgs args, SubPane pane)
        {
            // When this runs, InitPage has already closed the sub-pane, so the Close call that
            // follows does nothing.
            if (!ReferenceEquals(doc, Document))
                InitPage(doc);
            Close(OpenSubPane);
            OpenSubPane = pane;
            m_partUpdates.Clear();
            m_partUpdates.Add(args);
            switch (pane)
            {
                case SubPane.RouteAndFill:
                    // The control is created on first use and reused for every later opening.
                    m_routeFillControl ??= new FabPartRouteFillControl();
                    m_routeFillControl.InitControls(doc, args);
                    m_routeFillControl.AddPartsToListView(args);
                    Content = m_routeFillControl;
                    break;
                case SubPane.ServiceSwapOut:
                    // The swap-out panes take their view models from the shared ViewModelStore,
                    // and their controls are cached in the same way as the route-and-fill control.
                    FabPartSwapOutServicesViewModel services = ViewModelStore.Instance.FabPartSwapOutServicesViewModel;
                    services.InitControls(doc, args);
                    services.UpdateServiceSwapOutPartTypeMappings(args);
                    services.UpdateServiceSwapOutSizeMappings(args);
                    Content = m_serviceSwapOutControl ??= new FabPartSwapOutServicesUserControl();
                    break;
                case SubPane.SizeSwapOut:
                    FabPartSwapOutSizesForChangeSizeViewModel sizes = ViewModelStore.Instance.FabPartSwapOutSizesForChangeSizeViewModel;
                    sizes.InitControls(doc, args);
                    sizes.UpdateMappings(args);
                    Content = m_sizeSwapOutControl ??= new FabPartSwapOutSizesUserControl();
                    break;
            }
        }

        /// <summary>Closing a sub-pane releases what it holds and shows the palettes again.</summary>
        private void Close(SubPane pane)
        {
            // A request to close a pane that is not the open one is ignored, so it cannot clean up
            // a different pane.
            if (pane == SubPane.None || OpenSubPane != pane)
                return;
            if (pane == SubPane.RouteAndFill)
                m_routeFillControl.CleanUp();
            else if (pane == SubPane.ServiceSwapOut)
                ViewModelStore.Instance.FabPartSwapOutServicesViewModel.CleanUp();
            else
                ViewModelStore.Instance.FabPartSwapOutSizesForChangeSizeViewModel.CleanUp();
            OpenSubPane = SubPane.None;
            Content = ServicesControl;
        }
    }
}
