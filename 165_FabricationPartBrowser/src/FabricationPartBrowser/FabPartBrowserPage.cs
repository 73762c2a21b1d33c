using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace FabricationPartBrowser
{
    /// <summary>
    /// The browser pane's page. It follows the active document and shows one sub-pane at a time (route and fill,
    /// service swap-out or size swap-out); the parts the host reports are kept for its list view.
    /// </summary>
    public class FabPartBrowserPage : Page
    {
        public enum SubPane { None, RouteAndFill, ServiceSwapOut, SizeSwapOut }

        private readonly List<FabricationPartBrowserChangedEventArgs> m_partUpdates = new List<FabricationPartBrowserChangedEventArgs>();

        public Document Document { get; private set; }
        public bool IsPageEnabled { get; private set; } = true;
        public bool IsMultiPointRouting { get; private set; }
        public SubPane OpenSubPane { get; private set; }
        public int ShownServiceId { get; private set; } = -1;
        public ElementId ShownPartTypeId { get; private set; }

        public void InitPage(Document doc)
        {
            Document = doc;
            ShownServiceId = -1;
            ShownPartTypeId = null;
            OpenSubPane = SubPane.None;
            m_partUpdates.Clear();
            EnablePage(doc != null);
        }

        /// <summary>The page is read again when the document changed or an update is forced.</summary>
        public void UpdatePage(Document doc, bool forceUpdate)
        {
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
        }

        public void ShowRouteAndFillPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.RouteAndFill);

        public void ShowServiceSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.ServiceSwapOut);

        public void ShowSizeSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args) => Open(doc, args, SubPane.SizeSwapOut);

        public void AddPartsToListView(FabricationPartBrowserChangedEventArgs args)
        {
            m_partUpdates.Add(args);
        }

        /// <summary>An update replaces the parts listed so far.</summary>
        public void UpdatePartsInListView(FabricationPartBrowserChangedEventArgs args)
        {
            m_partUpdates.Clear();
            m_partUpdates.Add(args);
        }

        public void CloseRouteAndFillPane() => Close(SubPane.RouteAndFill);

        public void CloseServiceSwapOutPane() => Close(SubPane.ServiceSwapOut);

        public void CloseSizeSwapOutPane() => Close(SubPane.SizeSwapOut);

        public void SetMultiPointRouting(bool isRouting)
        {
            IsMultiPointRouting = isRouting;
        }

        private void Open(Document doc, FabricationPartBrowserChangedEventArgs args, SubPane pane)
        {
            if (!ReferenceEquals(doc, Document))
                InitPage(doc);
            OpenSubPane = pane;
            UpdatePartsInListView(args);
        }

        private void Close(SubPane pane)
        {
            if (OpenSubPane == pane)
                OpenSubPane = SubPane.None;
        }
    }
}
