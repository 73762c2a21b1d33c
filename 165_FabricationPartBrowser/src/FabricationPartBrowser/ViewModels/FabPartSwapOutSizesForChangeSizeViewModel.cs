/*
 * Rebuilds the size rows each time the browser reports a change. Old mappings are cleared first,
 * rows are built in size order and given a running index, and the new collection is then bound
 * through its default view before the native mappings are updated.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI.Events;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.ViewModels
{
    /// <summary>
    /// The size swap-out pane: one row per size of the selected parts, within their own service. A product-list size
    /// picks from its list; a template size takes typed dimensions.
    /// </summary>
    public class FabPartSwapOutSizesForChangeSizeViewModel : FabPartSwapOutSizesViewModel
    {
        public void UpdateMappings(FabricationPartBrowserChangedEventArgs args)
        {
            CleanUpMappings();
            var rows = new ObservableCollection<SwapOutBase>();
            int index = 0;
            // Sorted by width or diameter, then by depth; for example, 10×6 comes before 10×8,
            // which comes before 12×4.
            foreach (FabricationPartSizeMap size in args.GetServiceSwapOutInitialSizes().OrderBy(x => x.WidthDiameter).ThenBy(x => x.Depth))
            {
                // A service not found in m_services, or a null m_services, gives an empty service
                // name rather than failing.
                string serviceName = GetService(size.ServiceId)?.Name ?? string.Empty;
                if (size.IsProductList)
                    rows.Add(new ProductListSwapOutSize(size, args.GetProductListSizes(size.ServiceId, -1), index, serviceName));
                else if (size.ProfileType == ConnectorProfileType.Round)
                    rows.Add(new RoundTemplateSwapOutSize(size, index, serviceName));
                else if (size.ProfileType == ConnectorProfileType.Oval)
                    rows.Add(new OvalTemplateSwapOutSize(size, index, serviceName));
                else
                    rows.Add(new RectTemplateSwapOutSize(size, index, serviceName));
                // The index runs over all rows, so it is unique within one rebuild.
                ++index;
            }
            SizeMappings = rows;
            SizeMappingsCollection = (CollectionView)CollectionViewSource.GetDefaultView(SizeMappings);
            UpdateNativeMappings();
        }

        private FabricationService GetService(int serviceId)
        {
            return m_services?.FirstOrDefault(x => x.ServiceId == serviceId);
        }
    }
}
