/*
 * Carries what the fabrication editor reports to the part browser in public properties: ServiceId,
 * MappingState and ServiceSwapOutDomain start at -1, true and Hvac, and every collection starts
 * empty. The collections are get-only but mutable, so producers fill them in place. The Get
 * methods hand out copies, so callers cannot change the stored sets through a result. Nothing here
 * reads m_proxy; values change only when code assigns them.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class FabricationPartBrowserChangedEventArgs : RevitAPISingleEventArgs
    {
        internal FabricationPartBrowserChangedEventArgsProxy m_proxy;

        internal FabricationPartBrowserChangedEventArgs(object proxy)
        {
            // Property initializers run for this constructor too, so the defaults and empty
            // collections hold whichever constructor is used.
            m_proxy = proxy as FabricationPartBrowserChangedEventArgsProxy;
        }

        // What the host's fabrication editor reports to the browser (set by the host stand-in).
        public FabricationPartBrowserChangedEventArgs()
        {
        }

        /// <summary>
        /// Starts at -1 and changes only by assignment.
        /// </summary>
        public int ServiceId { get; set; } = -1;
        public bool MappingState { get; set; } = true;
        public bool DeleteFailuresState { get; set; }
        public ConnectorDomainType ServiceSwapOutDomain { get; set; } = ConnectorDomainType.Hvac;
        /// <summary>
        /// Get-only but mutable: callers add to these sets and maps rather than replacing them.
        /// </summary>
        public HashSet<int> ServiceSwapOutServiceIds { get; } = new HashSet<int>();
        public HashSet<ConnectorProfileType> ServiceSwapOutProfiles { get; } = new HashSet<ConnectorProfileType>();
        public HashSet<FabricationPartSizeMap> ServiceSwapOutInitialSizes { get; } = new HashSet<FabricationPartSizeMap>();
        public HashSet<ElementId> FabricationPartTypeIds { get; } = new HashSet<ElementId>();
        public Dictionary<ElementId, ISet<ElementId>> ServiceSwapOutPartTypeMappings { get; } = new Dictionary<ElementId, ISet<ElementId>>();
        public Dictionary<ElementId, ElementId> DefaultTypeMappings { get; } = new Dictionary<ElementId, ElementId>();
        /// <summary>The sizes of a service palette's product-list straight (palette -1: of the selected parts' own).</summary>
        public Dictionary<(int ServiceId, int PaletteIndex), HashSet<FabricationPartSizeMap>> ProductListSizes { get; } = new Dictionary<(int, int), HashSet<FabricationPartSizeMap>>();

        // the route and fill solutions: how many, the part types each uses (by type: in how many solutions, of all and of those the filter keeps)
        public int NumberOfSolutions { get; set; }
        public HashSet<ElementId> RequiredFabricationPartTypeIds { get; } = new HashSet<ElementId>();
        public HashSet<ElementId> CurrentSolutionPartTypeIds { get; } = new HashSet<ElementId>();
        public Dictionary<ElementId, int> AllSolutionsPartsTypeCounts { get; } = new Dictionary<ElementId, int>();
        public Dictionary<ElementId, int> FilteredSolutionsPartsTypeCounts { get; } = new Dictionary<ElementId, int>();
        /// <summary>
        /// Each Get method returns a fresh copy, so changes to the result leave the stored
        /// collection as it was.
        /// </summary>
        public ISet<ElementId> GetRequiredFabricationPartTypeIds() => new HashSet<ElementId>(RequiredFabricationPartTypeIds);
        public ISet<ElementId> GetCurrentSolutionPartTypeIds() => new HashSet<ElementId>(CurrentSolutionPartTypeIds);
        public IDictionary<ElementId, int> GetAllSolutionsPartsTypeCounts() => new Dictionary<ElementId, int>(AllSolutionsPartsTypeCounts);
        public IDictionary<ElementId, int> GetFilteredSolutionsPartsTypeCounts() => new Dictionary<ElementId, int>(FilteredSolutionsPartsTypeCounts);

        /// <summary>
        /// Returns the stored value itself; an enum needs no copy.
        /// </summary>
        public ConnectorDomainType GetServiceSwapOutDomain() => ServiceSwapOutDomain;
        public ISet<int> GetServiceSwapOutServiceIds() => new HashSet<int>(ServiceSwapOutServiceIds);
        public ISet<ConnectorProfileType> GetServiceSwapOutProfiles() => new HashSet<ConnectorProfileType>(ServiceSwapOutProfiles);
        public ISet<FabricationPartSizeMap> GetServiceSwapOutInitialSizes() => new HashSet<FabricationPartSizeMap>(ServiceSwapOutInitialSizes);
        public ISet<ElementId> GetFabricationPartTypeIds() => new HashSet<ElementId>(FabricationPartTypeIds);
        /// <summary>
        /// The copy is shallow: the dictionary is new, but its ISet values are the same objects as
        /// in ServiceSwapOutPartTypeMappings, so adding to one shows in both.
        /// </summary>
        public IDictionary<ElementId, ISet<ElementId>> GetServiceSwapOutPartTypeMappings() => new Dictionary<ElementId, ISet<ElementId>>(ServiceSwapOutPartTypeMappings);
        public IDictionary<ElementId, ElementId> GetDefaultTypeMappings() => new Dictionary<ElementId, ElementId>(DefaultTypeMappings);
        /// <summary>
        /// An absent (serviceId, paletteIndex) key yields an empty set; for example
        /// GetProductListSizes(3, 0) with only (3, -1) stored returns nothing, not the palette -1
        /// sizes.
        /// </summary>
        public ISet<FabricationPartSizeMap> GetProductListSizes(int serviceId, int paletteIndex) =>
            new HashSet<FabricationPartSizeMap>(ProductListSizes.TryGetValue((serviceId, paletteIndex), out var sizes) ? sizes : new HashSet<FabricationPartSizeMap>());
    }
}
