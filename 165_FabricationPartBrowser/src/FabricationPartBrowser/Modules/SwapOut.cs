using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI;
using FabricationPartBrowser.ViewModels;
using FabricationPartBrowser.Views;
using FabricationPartBrowser.Utility;

namespace FabricationPartBrowser.Modules
{
    /// <summary>
    /// Shape swap where both the old and new profile types are supplied by the caller.
    /// </summary>
    public class SwapOutRectOrOvalShape : SwapOutShape
    {
        public SwapOutRectOrOvalShape(int serviceId, string serviceName, ConnectorProfileType oldProfileType, ConnectorProfileType newProfileType)
            : base(serviceId, serviceName, oldProfileType, newProfileType) { }
    }

    public class SwapOutRoundShape : SwapOutShape
    {
        /// <summary>
        /// Round-to-round swap, so both profile types are fixed to Round.
        /// </summary>
        public SwapOutRoundShape(int serviceId, string serviceName)
            : base(serviceId, serviceName, ConnectorProfileType.Round, ConnectorProfileType.Round) { }
    }

    /// <summary>
    /// Swap from a rectangle or oval to round
    /// </summary>
    public class SwapOutRectOrOvalToRoundShape : SwapOutShape
    {
        /// <summary>
        /// Passes an empty service name; only the service id and the old profile identify this
        /// swap.
        /// </summary>
        public SwapOutRectOrOvalToRoundShape(int serviceId, ConnectorProfileType oldProfile)
            : base(serviceId, string.Empty, oldProfile, ConnectorProfileType.Round) { }
    }

    /// <summary>
    /// Swap from a round to a rectangle or oval
    /// </summary>
    public class SwapOutRoundToRectOrOvalShape : SwapOutShape
    {
        /// <summary>
        /// Passes an empty service name; only the service id and the new profile identify this
        /// swap.
        /// </summary>
        public SwapOutRoundToRectOrOvalShape(int serviceId, ConnectorProfileType newProfile)
            : base(serviceId, string.Empty, ConnectorProfileType.Round, newProfile) { }
    }

    /// <summary>
    /// Base class for swapping out sizes. This provides some of the base functionality needed for a size
    /// swap out. This includes an enum for defining what type of size it is and some of the base members.
    /// This also simplifies converting between display strings based on the swap out type. 
    /// There are sub classes for each of the various combinations of size mappings.
    /// </summary>
    public abstract class SwapOutSizeBase : SwapOutBase, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Picks the unit spec in GetSpecTypeId. In the cable tray and conduit domain, Base and
        /// ProductList match no case, so they get an empty ForgeTypeId.
        /// </summary>
        protected enum SwapOutTypeEnum
        {
            Base,
            ProductList,
            RectTemplate,
            RoundTemplate,
            OvalTemplate
        }

        /// <summary>
        /// Used to build a mapping of properties by sizes and triggering change updates that also update the native mapping
        /// </summary>
        protected FabricationPartSizeMap m_sizeMap;
        protected readonly int m_index;
        protected SwapOutTypeEnum SwapOutType { get; private set; }

        public string DisplaySize { get; private set; }

        public ConnectorProfileType ProfileType { get { return m_sizeMap.ProfileType; } }

        public override double WidthOrDiameter
        {
            get { return m_sizeMap.WidthDiameter; }
        }

        public override double Depth
        {
            get { return m_sizeMap.Depth; }
        }

        public override bool IsGroupHelper
        {
            get { return false; }
        }

        public override string ProfileString
        {
            get { return GetProfileTypeName(m_sizeMap.ProfileType); }
        }

        /// <summary>
        /// The index keeps each row's control name unique, so journal replay can find the right
        /// control.
        /// </summary>
        public string JournalControlName1 { get { return $"SwapOutSizeControl1_{m_index}"; } }

        /// <summary>
        /// Seeds every mapped value from the current one. Until the user edits a row, its size maps
        /// to itself.
        /// </summary>
        protected SwapOutSizeBase(FabricationPartSizeMap sizeMap, SwapOutTypeEnum type, int index, string serviceName)
            : base(sizeMap.ServiceId, serviceName)
        {
            m_sizeMap = sizeMap;
            DisplaySize = sizeMap.SizeString;
            SwapOutType = type;
            m_sizeMap.IsMappedProductList = m_sizeMap.IsProductList;
            m_sizeMap.MappedProfileType = m_sizeMap.ProfileType;
            m_sizeMap.MappedServiceId = m_sizeMap.ServiceId;
            m_sizeMap.MappedDepth = m_sizeMap.Depth;
            m_sizeMap.MappedWidthDiameter = m_sizeMap.WidthDiameter;
            m_index = index;
        }

        /// <summary>
        /// Only used when swapping out a rectangular helper that did not exist in the local library before
        /// </summary>
        protected SwapOutSizeBase(FabricationPartSizeMap sizeMap, SwapOutTypeEnum type, int index, ServicePalleteStraightInfo info)
            : base(sizeMap.ServiceId, string.Empty)
        {
            // Mapped depth and width are not seeded here; the derived class or the product list
            // selection fills them in.
            m_sizeMap = sizeMap;
            DisplaySize = sizeMap.SizeString;
            SwapOutType = type;
            // These are the shared values that may be reused for other sizing string sets in SwapOutSizesViewModel
            m_sizeMap.IsMappedProductList = info.IsProductList;
            m_sizeMap.MappedProfileType = info.ProfileType;
            m_sizeMap.MappedServiceId = info.ServiceId;
            m_index = index;
        }

        /// <summary>
        /// Nulling the map makes a second Dispose do nothing. After disposal the string getters
        /// return string.Empty.
        /// </summary>
        public virtual void Dispose()
        {
            if (m_sizeMap != null)
            {
                m_sizeMap.Dispose();
                m_sizeMap = null;
            }
        }

        #region PropChanged
        public void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        public FabricationPartSizeMap GetMapping()
        {
            return m_sizeMap;
        }

        protected void UpdateNativeMappings()
        {
            // Every accepted edit pushes all mappings straight away; edits are not batched.
            FabPartSwapOutSizesViewModel.UpdateNativeMappings();
        }

        protected string GetStringFromNumber(double number)
        {
            return UnitFormatUtils.Format(FabPartSwapOutSizesViewModel.Units, GetSpecTypeId(), number, false);
        }

        /// <summary>
        /// Returns -1 when the text does not parse. The setters only accept values greater than
        /// zero, so bad text leaves the mapping unchanged.
        /// </summary>
        protected double GetNumberFromString(string value)
        {
            if (!UnitFormatUtils.TryParse(FabPartSwapOutSizesViewModel.Units, GetSpecTypeId(), value, out double result))
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Outside cable tray and conduit, the spec depends only on the domain. A domain not listed
        /// here gets an empty ForgeTypeId.
        /// </summary>
        protected ForgeTypeId GetSpecTypeId()
        {
            ForgeTypeId specTypeId = new();
            switch (FabPartSwapOutSizesViewModel.Domain)
            {
                case ConnectorDomainType.CableTrayConduit:
                    if (SwapOutType == SwapOutTypeEnum.RectTemplate ||
                        SwapOutType == SwapOutTypeEnum.OvalTemplate)
                    {
                        specTypeId = SpecTypeId.CableTraySize;
                    }
                    else if (SwapOutType == SwapOutTypeEnum.RoundTemplate)
                    {
                        specTypeId = SpecTypeId.ConduitSize;
                    }
                    break;
                case ConnectorDomainType.Hvac:
                    specTypeId = SpecTypeId.DuctSize;
                    break;
                case ConnectorDomainType.Piping:
                    specTypeId = SpecTypeId.PipeSize;
                    break;
            }
            return specTypeId;
        }
    }

    /// <summary>
    /// Sizes from product list that are able to be swapped out from the existing size to the selected size
    /// </summary>
    public class ProductListSwapOutSize : SwapOutSizeBase
    {
        public ObservableCollection<ProductListSwapOutSize> ProductListSizes { get; private set; }

        private ProductListSwapOutSize m_selectedProductListItem;
        public ProductListSwapOutSize SelectedProductListItem
        {
            get { return m_selectedProductListItem; }
            set
            {
                // Clearing to null leaves the mapping alone and raises no change notification.
                if (value == null)
                {
                    m_selectedProductListItem = null;
                    return;
                }
                // Assigning the item already selected does nothing, which avoids a redundant
                // native update.
                if (value != m_selectedProductListItem)
                {
                    m_selectedProductListItem = value;
                    if (m_sizeMap != null)
                    {
                        // The map is marked as product-list mapped even when the chosen item has
                        // no size map to copy.
                        m_sizeMap.IsMappedProductList = true;
                        if (m_selectedProductListItem != null && m_selectedProductListItem.m_sizeMap != null)
                        {
                            m_sizeMap.MappedDepth = m_selectedProductListItem.m_sizeMap.Depth;
                            m_sizeMap.MappedWidthDiameter = m_selectedProductListItem.m_sizeMap.WidthDiameter;
                        }
                    }
                    NotifyPropertyChanged(nameof(SelectedProductListItem));
                    UpdateNativeMappings();
                }
            }
        }

        /// <summary>
        /// Used for existing sizes that are being swapped out
        /// </summary>
        public ProductListSwapOutSize(FabricationPartSizeMap sizeMap, ISet<FabricationPartSizeMap> productListSizes, int index, string serviceName)
            : base(sizeMap, SwapOutTypeEnum.ProductList, index, serviceName)
        {
            CommonInit(sizeMap, productListSizes, index);
        }

        /// <summary>
        /// Used when swapping from a size that has 1 or 0 service sizes in the local library to a size with product sizes
        /// </summary>
        public ProductListSwapOutSize(FabricationPartSizeMap sizeMap, ISet<FabricationPartSizeMap> productListSizes, int index, ServicePalleteStraightInfo info)
            : base(sizeMap, SwapOutTypeEnum.ProductList, index, info)
        {
            CommonInit(sizeMap, productListSizes, index);
        }

        /// <summary>
        /// Used for list items to compare against actual size being swapped out
        /// </summary>
        private ProductListSwapOutSize(FabricationPartSizeMap sizeMap, int index)
            : base(sizeMap, SwapOutTypeEnum.ProductList, index, String.Empty) { }

        /// <summary>
        /// Exact matches are tried first. Round sizes compare diameter only; other shapes compare
        /// both width and depth. If several items match, the last one wins.
        /// </summary>
        private void CommonInit(FabricationPartSizeMap sizeMap, ISet<FabricationPartSizeMap> productListSizes, int index)
        {
            ProductListSizes = new ObservableCollection<ProductListSwapOutSize>();
            foreach (var size in productListSizes)
            {
                var swapSize = new ProductListSwapOutSize(size, index);
                ProductListSizes.Add(swapSize);
                // Set the currently selected value
                if (size.ProfileType == ConnectorProfileType.Round)
                {
                    if (MathComparisonUtils.IsAlmostEqual(size.WidthDiameter, sizeMap.WidthDiameter))
                    {
                        // Going through the property runs its setter, so the mapped size is
                        // written and native mappings are pushed.
                        SelectedProductListItem = swapSize;
                    }
                }
                else
                {
                    if (MathComparisonUtils.IsAlmostEqual(size.Depth, sizeMap.Depth) &&
                        MathComparisonUtils.IsAlmostEqual(size.WidthDiameter, sizeMap.WidthDiameter))
                    {
                        SelectedProductListItem = swapSize;
                    }
                }
            }
            // If the item is not in the list, try to find the closest that's not undersized
            if (SelectedProductListItem == null)
            {
                // Nearest width first, then nearest depth. For a current width of 300 and
                // candidates 400, 250 and 350, the order is 250, 350, 400. The 250/350 tie keeps
                // set order because OrderBy is stable.
                var sortedList = ProductListSizes
                    .OrderBy(x => System.Math.Abs(sizeMap.WidthDiameter - x.WidthOrDiameter))
                    .ThenBy(x => System.Math.Abs(sizeMap.Depth - x.Depth)).ToList();
                var closestSizeMap = sortedList
                    .FirstOrDefault(x =>
                    {
                        var widthDiff = x.WidthOrDiameter - sizeMap.WidthDiameter;
                        if (sizeMap.ProfileType == ConnectorProfileType.Round)
                        {
                            // Size is zero or greater
                            if (MathComparisonUtils.IsAlmostZero(widthDiff) || widthDiff > 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            var depthDiff = x.Depth - sizeMap.Depth;

                            // Equal width needs a depth at least as large. Equal depth needs a
                            // strictly larger width. Otherwise both must be strictly larger, so a
                            // wider but shallower size is rejected.
                            if (MathComparisonUtils.IsAlmostZero(widthDiff))
                            {
                                // If the width is zero, possible pick it if the depth is greater or zero
                                if (MathComparisonUtils.IsAlmostZero(depthDiff) || depthDiff > 0)
                                {
                                    return true;
                                }
                            }
                            else if (MathComparisonUtils.IsAlmostZero(depthDiff))
                            {
                                // If the depth is zero possible pick it if the width is greater
                                if (widthDiff > 0)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                // Neither is zero, possible pick it if both numbers are greater
                                if (widthDiff > 0 && depthDiff > 0)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    });
                // If no candidate is at least as large, the nearest size is used even if
                // undersized. Selection stays null only when the list is empty.
                SelectedProductListItem = closestSizeMap != null ? closestSizeMap : sortedList.FirstOrDefault();
                // Make sure something is selected
                SelectedProductListItem ??= ProductListSizes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Each list item owns its own size map, so the items are disposed before this row's own
        /// map.
        /// </summary>
        public override void Dispose()
        {
            if (ProductListSizes != null)
            {
                foreach (var size in ProductListSizes)
                {
                    size?.Dispose();
                }
                ProductListSizes.Clear();
            }
            base.Dispose();
        }
    }

    /// <summary>
    /// Base class for rectangular and oval template sizes
    /// </summary>
    public abstract class RectOrOvalTemplateSwapOutSize : SwapOutSizeBase
    {
        public string JournalControlName2 { get { return $"SwapOutSizeControl2_{m_index}"; } }

        /// <summary>
        /// Shown in the current display units. The setter ignores unparsable, zero, negative and
        /// near-equal values.
        /// </summary>
        public string MappedWidth
        {
            get
            {
                if (m_sizeMap == null)
                {
                    return string.Empty;
                }
                return GetStringFromNumber(m_sizeMap.MappedWidthDiameter);
            }
            set
            {
                if (m_sizeMap != null)
                {
                    var mappedWidth = GetNumberFromString(value);
                    if (!MathComparisonUtils.IsAlmostEqual(mappedWidth, m_sizeMap.MappedWidthDiameter) &&
                        mappedWidth > 0)
                    {
                        m_sizeMap.MappedWidthDiameter = mappedWidth;
                        NotifyPropertyChanged(nameof(MappedWidth));
                        UpdateNativeMappings();
                    }
                }
            }
        }

        public string MappedDepth
        {
            get
            {
                if (m_sizeMap == null)
                {
                    return string.Empty;
                }
                return GetStringFromNumber(m_sizeMap.MappedDepth);
            }
            set
            {
                if (m_sizeMap != null)
                {
                    var mappedDepth = GetNumberFromString(value);
                    if (m_sizeMap != null &&
                        !MathComparisonUtils.IsAlmostEqual(mappedDepth, m_sizeMap.MappedDepth) &&
                        mappedDepth > 0)
                    {
                        m_sizeMap.MappedDepth = mappedDepth;
                        NotifyPropertyChanged(nameof(MappedDepth));
                        UpdateNativeMappings();
                    }
                }
            }
        }

        protected RectOrOvalTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, string serviceName, SwapOutTypeEnum swapOutType) :
            base(sizeMap, swapOutType, index, serviceName)
        {
            CommonInit(sizeMap);
        }

        /// <summary>
        /// Used when swapping from a size that has 1 or 0 service sizes in the local library to a size with an oval or rect size only
        /// Must be exposed in child classes
        /// </summary>
        protected RectOrOvalTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, ServicePalleteStraightInfo info, SwapOutTypeEnum swapOutType)
            : base(sizeMap, swapOutType, index, info)
        {
            CommonInit(sizeMap);
        }

        /// <summary>
        /// Goes through the setters, so values round-trip via the display format. Through the
        /// service-name constructor they already equal the mapped values, so nothing is written.
        /// Through the info constructor they may write and push native mappings.
        /// </summary>
        private void CommonInit(FabricationPartSizeMap sizeMap)
        {
            MappedWidth = GetStringFromNumber(sizeMap.WidthDiameter);
            // Round to rect or oval cannot set a zero depth value
            if (MathComparisonUtils.IsAlmostZero(sizeMap.Depth))
            {
                // Use the width if the depth is zero
                MappedDepth = MappedWidth;
            }
            else
            {
                MappedDepth = GetStringFromNumber(sizeMap.Depth);
            }
        }
    }

    /// <summary>
    /// Used for existing sizes that are being swapped out
    /// </summary>
    public class OvalTemplateSwapOutSize : RectOrOvalTemplateSwapOutSize
    {
        public OvalTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, string serviceName)
            : base(sizeMap, index, serviceName, SwapOutTypeEnum.OvalTemplate) { }
        public OvalTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, ServicePalleteStraightInfo info)
            : base(sizeMap, index, info, SwapOutTypeEnum.OvalTemplate) { }
    }

    /// <summary>
    /// Used for existing sizes that are being swapped out
    /// </summary>
    public class RectTemplateSwapOutSize : RectOrOvalTemplateSwapOutSize
    {
        public RectTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, string serviceName)
            : base(sizeMap, index, serviceName, SwapOutTypeEnum.RectTemplate) { }
        public RectTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, ServicePalleteStraightInfo info)
            : base(sizeMap, index, info, SwapOutTypeEnum.RectTemplate) { }
    }

    /// <summary>
    /// Used for existing sizes that are being swapped out
    /// </summary>
    public class RoundTemplateSwapOutSize : SwapOutSizeBase
    {
        /// <summary>
        /// Same rules as MappedWidth: unparsable, zero, negative or near-equal input is ignored.
        /// </summary>
        public string MappedDiameter
        {
            get
            {
                if (m_sizeMap == null)
                {
                    return string.Empty;
                }
                return GetStringFromNumber(m_sizeMap.MappedWidthDiameter);
            }
            set
            {
                var mappedDiameter = GetNumberFromString(value);
                if (m_sizeMap != null &&
                    !MathComparisonUtils.IsAlmostEqual(mappedDiameter, m_sizeMap.MappedWidthDiameter) &&
                    mappedDiameter > 0)
                {
                    m_sizeMap.MappedWidthDiameter = mappedDiameter;
                    NotifyPropertyChanged(nameof(MappedDiameter));
                    UpdateNativeMappings();
                }
            }
        }

        public RoundTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, string serviceName)
            : base(sizeMap, SwapOutTypeEnum.RoundTemplate, index, serviceName)
        {
            CommonInit(sizeMap);
        }

        public RoundTemplateSwapOutSize(FabricationPartSizeMap sizeMap, int index, ServicePalleteStraightInfo info)
            : base(sizeMap, SwapOutTypeEnum.RoundTemplate, index, info)
        {
            CommonInit(sizeMap);
        }

        private void CommonInit(FabricationPartSizeMap sizeMap)
        {
            MappedDiameter = GetStringFromNumber(sizeMap.WidthDiameter);
        }
    }

    /// <summary>
    /// Stores indexes for the palette user control and is used when swapping out sizes for a single straight
    /// </summary>
    public class ServicePalleteStraightInfo
    {
        /// <summary>
        /// A value of -1 means unset. The ProfileType default is cast outside the defined enum
        /// values for the same purpose.
        /// </summary>
        public int ServiceId { get; set; } = -1;
        public int PaletteIndex { get; set; } = -1;
        public ConnectorProfileType ProfileType { get; set; } = (ConnectorProfileType)(-1);
        public bool IsProductList { get; set; } = false;
        public ServicePalleteStraightInfo() { }
    }

}
