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
    /// The sizes tab of the service swap-out pane: each size of the selected parts is mapped onto the straight of the
    /// chosen service palette. Sizes are grouped by their shape change (a shape row heads each group); within a group
    /// the row follows the palette's straight: a product list, or a round, rectangular or oval template.
    /// </summary>
    public class FabPartSwapOutSizesForChangeServiceViewModel : FabPartSwapOutSizesViewModel
    {
        public void UpdateMappings(FabricationPartBrowserChangedEventArgs args, ServicePalleteStraightInfo info)
        {
            CleanUpMappings();
            var rows = new ObservableCollection<SwapOutBase>();
            ISet<FabricationPartSizeMap> productListSizes = info.IsProductList ? args.GetProductListSizes(info.ServiceId, info.PaletteIndex) : null;
            int index = 0;
            foreach (var group in args.GetServiceSwapOutInitialSizes().GroupBy(x => x.ProfileType).OrderBy(x => x.Key))
            {
                rows.Add(GetShapeRow(group.Key, info));
                foreach (FabricationPartSizeMap size in group.OrderBy(x => x.WidthDiameter).ThenBy(x => x.Depth))
                {
                    if (info.IsProductList)
                        rows.Add(new ProductListSwapOutSize(size, productListSizes, index, info));
                    else if (info.ProfileType == ConnectorProfileType.Round)
                        rows.Add(new RoundTemplateSwapOutSize(size, index, info));
                    else if (info.ProfileType == ConnectorProfileType.Oval)
                        rows.Add(new OvalTemplateSwapOutSize(size, index, info));
                    else
                        rows.Add(new RectTemplateSwapOutSize(size, index, info));
                    ++index;
                }
            }
            SizeMappings = rows;
            SizeMappingsCollection = (CollectionView)CollectionViewSource.GetDefaultView(SizeMappings);
            UpdateNativeMappings();
        }

        private static SwapOutShape GetShapeRow(ConnectorProfileType oldProfile, ServicePalleteStraightInfo info)
        {
            bool oldRound = oldProfile == ConnectorProfileType.Round;
            bool newRound = info.ProfileType == ConnectorProfileType.Round;
            if (oldRound && newRound)
                return new SwapOutRoundShape(info.ServiceId, string.Empty);
            if (newRound)
                return new SwapOutRectOrOvalToRoundShape(info.ServiceId, oldProfile);
            if (oldRound)
                return new SwapOutRoundToRectOrOvalShape(info.ServiceId, info.ProfileType);
            return new SwapOutRectOrOvalShape(info.ServiceId, string.Empty, oldProfile, info.ProfileType);
        }
    }
}
