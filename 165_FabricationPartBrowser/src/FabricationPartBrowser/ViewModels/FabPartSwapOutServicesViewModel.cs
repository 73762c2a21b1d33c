/*
 * Drives the panel for moving fabrication parts to another service: which target service and
 * palette to use, and how inline fitting types are swapped. InitControls must run first. It stores
 * the document, disposes earlier native objects and loads the services sorted by name. It then
 * lists the services whose first straight button matches the parts' domain and preselects the
 * starting service and palette. Selecting a service rebuilds its palette list, and each selection
 * or option change is passed to FabPartOperation. Part type rows come from
 * UpdateServiceSwapOutPartTypeMappings. Size mappings are handed to the sibling view model held by
 * ViewModelStore.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WPFFramework;
using ComboBox = System.Windows.Controls.ComboBox;

using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.ViewModels
{
    public class FabPartSwapOutServicesViewModel : ViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by InitControls with a non-null document; the InlineFittingsWarningVisibility
        /// setter does nothing while this is null.
        /// </summary>
        private Document m_doc = null;
        /// <summary>
        /// Loaded services sorted by name; these native objects belong to this view model and are
        /// disposed in CleanUp before each reload.
        /// </summary>
        private List<FabricationService> m_services = null;
        /// <summary>
        /// Profile types of the parts being changed, taken from the event args; a palette is a
        /// default candidate only if its first straight button has one of these profiles.
        /// </summary>
        private ISet<ConnectorProfileType> m_profileTypes = null;
        /// <summary>
        /// Sizes of the parts being changed; HasCondition uses them to prefer a palette whose
        /// straight button has a condition covering one of these sizes.
        /// </summary>
        private ISet<FabricationPartSizeMap> m_initialSizes = null;
        private Service m_selectedService = null;
        private ServicePalette m_selectedPalette = null;
        private ObservableCollection<PartTypeSwap> m_partTypeMappings = null;
        private ObservableCollection<ServicePalette> m_fabPalettes = null;

        private int m_selectedTabIndex = 0;

        private string m_currentServiceText = string.Empty;
        private Visibility m_inlineFittingsWarningVisibility = Visibility.Hidden;

        /// <summary>
        /// Palette found by GetInitialPaletteIndex for the starting service; -1 means no straight
        /// button there holds any of the current part types.
        /// </summary>
        private int m_initialPaletteIndex = -1;
        private int m_initialServiceId = -1;

        private bool m_selectedRestrictPalette = true;

        /// <summary>
        /// Mirrors the static ServiceButtonBase.IsIgnoreMappings in both directions: through the
        /// MappingState setter and through OnServiceButtonBaseStaticPropertyChanged.
        /// </summary>
        private bool m_mappingState = true;
        private bool m_deleteFailuresState = false;

        /// <summary>
        /// True only while InitServiceComboBox sets the starting service, so
        /// InitServiceGroupComboBox does not choose a palette that InitServiceComboBox is about to
        /// choose from the part types.
        /// </summary>
        private bool m_suppressPaletteSelection = false;

        public ObservableCollection<ServicePalette> FabServicePalettes
        {
            get => m_fabPalettes;
            set
            {
                if (value == m_fabPalettes)
                {
                    return;
                }
                m_fabPalettes = value;
                NotifyPropertyChanged(nameof(FabServicePalettes));
            }
        }
        public ObservableCollection<PartTypeSwap> PartTypeMappings
        {
            get => m_partTypeMappings;
            private set
            {
                if (value == m_partTypeMappings)
                {
                    return;
                }
                m_partTypeMappings = value;
                NotifyPropertyChanged(nameof(PartTypeMappings));
            }
        }
        /// <summary>
        /// A non-null value is reported to FabPartOperation and rebuilds FabServicePalettes, which
        /// may also set SelectedPalette. A null value only clears the selection, so the previous
        /// palette list stays.
        /// </summary>
        public Service SelectedService
        {
            get => m_selectedService;
            set
            {
                if (value == m_selectedService)
                {
                    return;
                }

                m_selectedService = value;
                NotifyPropertyChanged(nameof(SelectedService));
                if (value == null)
                {
                    return;
                }

                FabPartOperation.OnServiceSwapOutServiceChange(m_selectedService.Id);
                InitServiceGroupComboBox(m_selectedService.Id);
            }
        }
        /// <summary>
        /// Only non-null palettes are reported to FabPartOperation, by their palette index within
        /// the selected service.
        /// </summary>
        public ServicePalette SelectedPalette
        {
            get => m_selectedPalette;
            set
            {
                if (value == m_selectedPalette)
                {
                    return;
                }

                m_selectedPalette = value;
                NotifyPropertyChanged(nameof(SelectedPalette));
                if (value == null)
                {
                    return;
                }

                FabPartOperation.OnServiceSwapOutServicePaletteChange(m_selectedPalette.PaletteIndex);
            }
        }
        public int SelectedTabIndex
        {
            get => m_selectedTabIndex;
            set
            {
                if (value == m_selectedTabIndex)
                {
                    return;
                }
                m_selectedTabIndex = value;
                NotifyPropertyChanged(nameof(SelectedTabIndex));
            }
        }
        /// <summary>
        /// The field is assigned before the static flag, so if
        /// OnServiceButtonBaseStaticPropertyChanged runs in response it finds both values equal and
        /// does not notify twice. The unchanged delete-failures state is sent along with the new
        /// mapping state.
        /// </summary>
        public bool MappingState
        {
            get => m_mappingState;
            set
            {
                if (value == m_mappingState)
                {
                    return;
                }
                m_mappingState = value;
                ServiceButtonBase.IsIgnoreMappings = value;
                NotifyPropertyChanged(nameof(MappingState));
                FabPartOperation.OnChangeServiceMappingState(value);
                FabPartOperation.OnChangeServiceDeleteFailuresState(m_deleteFailuresState);
            }
        }
        /// <summary>
        /// Read-only here; it changes only when InitControls copies it from the event args.
        /// </summary>
        public bool DeleteFailuresState => m_deleteFailuresState;
        /// <summary>
        /// SelectedPalette is notified too, so its bindings are evaluated again when the
        /// restriction flips.
        /// </summary>
        public bool SelectedRestrictPalette
        {
            get => m_selectedRestrictPalette;
            set
            {
                if (value == m_selectedRestrictPalette)
                {
                    return;
                }

                m_selectedRestrictPalette = value;
                NotifyPropertyChanged(nameof(SelectedRestrictPalette));
                NotifyPropertyChanged(nameof(SelectedPalette));
                FabPartOperation.OnServiceSwapOutRestrictServicePaletteChange(m_selectedRestrictPalette);
            }
        }
        public string CurrentServiceText
        {
            get => m_currentServiceText;
            set
            {
                if (value == m_currentServiceText)
                {
                    return;
                }
                m_currentServiceText = value;
                NotifyPropertyChanged(nameof(CurrentServiceText));
            }
        }
        /// <summary>
        /// The can-finish flag is pushed to Revit before the equality check, so every assignment,
        /// including one with an unchanged value, resyncs it. Hidden allows finishing; Visible or
        /// Collapsed blocks it.
        /// </summary>
        public Visibility InlineFittingsWarningVisibility
        {
            get => m_inlineFittingsWarningVisibility;
            set
            {
                if (m_doc == null)
                {
                    return;
                }
                bool canFinishChangeService = value == Visibility.Hidden;
                UIFabricationUtils.SetCanFinishChangeService(m_doc, canFinishChangeService);
                if (value == m_inlineFittingsWarningVisibility)
                {
                    return;
                }
                m_inlineFittingsWarningVisibility = value;
                NotifyPropertyChanged(nameof(InlineFittingsWarningVisibility));
            }
        }

        /// <summary>
        /// Straight-button facts for each listed palette of the selected service only;
        /// InitServiceGroupComboBox refills it and UpdateServiceSwapOutSizeMappings looks entries
        /// up by service id and palette index.
        /// </summary>
        private readonly List<ServicePalleteStraightInfo> m_servicePaletteStraightInfo = new List<ServicePalleteStraightInfo>();

        public ObservableCollection<Service> FabServices { get; private set; } = new ObservableCollection<Service>();

        /// <summary>
        /// Subscribes to the static change event so MappingState follows IsIgnoreMappings when it
        /// is changed from outside this view model.
        /// </summary>
        public FabPartSwapOutServicesViewModel() : base()
        {
            OnSwapOutComboSelectionChangedCommand = new DelegateCommand(param => OnSwapOutComboSelectionChanged(param));
            OnUserControlMouseLeaveCommand = new DelegateCommand(param => OnUserControlMouseLeave(param));
            OnInlineFittingsListViewItemMouseEnterCommand = new DelegateCommand(param => OnInlineFittingsListViewItemMouseEnter(param));

            ServiceButtonBase.StaticPropertyChanged += OnServiceButtonBaseStaticPropertyChanged;
        }

        public ICommand OnSwapOutComboSelectionChangedCommand { get; set; }
        public ICommand OnSwapOutComboDropDownClosedCommand { get; set; }
        public ICommand OnSwapOutComboDropDownOpenedCommand { get; set; }

        public ICommand OnUserControlMouseLeaveCommand { get; set; }
        public ICommand OnInlineFittingsListViewItemMouseEnterCommand { get; set; }

        /// <summary>
        /// Rebuilds the whole mapping from every row, not just the changed combo box. A row without
        /// a swap-out maps to itself. Example: row type 10 with nothing chosen gives 10→10, and row
        /// type 11 with swap-out type 20 gives 11→20. The warning is refreshed first, so Revit's
        /// can-finish flag follows the new choices.
        /// </summary>
        private void OnSwapOutComboSelectionChanged(object sender)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == null || !cb.HasItems)
            {
                return;
            }

            SetInlineFittingsWarningVisibility();

            Dictionary<ElementId, ElementId> newPartTypeMappings = new Dictionary<ElementId, ElementId>();
            PartTypeMappings.ToList().ForEach(x =>
            {
                if (x.SelectedSwapOut == null)
                {
                    newPartTypeMappings.Add(x.elementType.Id, x.elementType.Id);
                }
                else
                {
                    newPartTypeMappings.Add(x.elementType.Id, x.SelectedSwapOut.elementType.Id);
                }
            });
            FabPartOperation.OnServiceSwapOutPartTypeMappingsChange(newPartTypeMappings);
        }
        /// <summary>
        /// Forwarded so the sizes view model can react when the pointer leaves the control.
        /// </summary>
        private void OnUserControlMouseLeave(object sender)
        {
            ViewModelStore.Instance.FabPartSwapOutSizesForChangeServiceViewModel.OnMouseLeave();
        }
        /// <summary>
        /// Only list items whose content is a PartTypeSwap report their type id; any other sender
        /// is ignored.
        /// </summary>
        private void OnInlineFittingsListViewItemMouseEnter(object sender)
        {
            ListViewItem item = sender as ListViewItem;
            if (item != null)
            {
                PartTypeSwap pts = item.Content as PartTypeSwap;
                if (pts != null)
                {
                    FabPartOperation.OnServiceSwapOutPartTypeMouseOver(pts.TypeId);
                }
            }
        }
        /// <summary>
        /// Keeps m_mappingState in step with the static flag, and notifies only when the value
        /// actually differs.
        /// </summary>
        private void OnServiceButtonBaseStaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ServiceButtonBase.IsIgnoreMappings))
            {
                bool isIgnoreMappings = ServiceButtonBase.IsIgnoreMappings;
                if (m_mappingState != isIgnoreMappings)
                {
                    m_mappingState = isIgnoreMappings;
                    NotifyPropertyChanged(nameof(MappingState));
                }
            }
        }

        /// <summary>
        /// The sizes view model is initialised first, then CleanUp disposes the previous objects
        /// before the new sets are taken from args. The restrict flag is reset through the field,
        /// not the setter, so FabPartOperation is not told about this reset. If no fabrication
        /// configuration exists, m_services is not reloaded.
        /// </summary>
        public void InitControls(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            if (doc == null)
            {
                return;
            }
            m_doc = doc;

            ViewModelStore.Instance.FabPartSwapOutSizesForChangeServiceViewModel.InitControls(doc, args);

            CleanUp();

            m_profileTypes = args.GetServiceSwapOutProfiles();
            m_initialSizes = args.GetServiceSwapOutInitialSizes();
            m_mappingState = args.MappingState;
            m_deleteFailuresState = args.DeleteFailuresState;

            m_selectedRestrictPalette = false;
            NotifyPropertyChanged(nameof(SelectedRestrictPalette));
            NotifyPropertyChanged(nameof(SelectedPalette));

            using (FabricationConfiguration fabConfig = FabricationConfiguration.GetFabricationConfiguration(m_doc))
            {
                if (fabConfig != null)
                {
                    var services = fabConfig.GetAllLoadedServices();
                    m_services = new List<FabricationService>(services.OrderBy(x => x.Name));
                }

                InitCurrentServiceLabel(args);

                InitServiceComboBox(args);
                SelectedTabIndex = 0;
            }
        }
        /// <summary>
        /// The label is set only when exactly one current service id matches a loaded service; with
        /// zero ids, several ids or no match, the text keeps its earlier value.
        /// </summary>
        public void InitCurrentServiceLabel(FabricationPartBrowserChangedEventArgs args)
        {
            var currentServices = args.GetServiceSwapOutServiceIds();
            if (currentServices.Count == 1)
            {
                FabricationService service = m_services.FirstOrDefault(x => x.ServiceId == currentServices.First());
                if (service != null)
                {
                    CurrentServiceText = service.Name;
                }
            }
        }
        /// <summary>
        /// Uses palette 0 when none is selected. It returns silently when the selected service and
        /// palette have no straight info, for example when that palette has no usable straight
        /// button.
        /// </summary>
        public void UpdateServiceSwapOutSizeMappings(FabricationPartBrowserChangedEventArgs args)
        {
            if (SelectedService == null)
            {
                return;
            }

            int paletteIndex = 0;
            if (SelectedPalette != null)
            {
                paletteIndex = SelectedPalette.PaletteIndex;
            }

            ServicePalleteStraightInfo info = m_servicePaletteStraightInfo.FirstOrDefault(x => x.ServiceId == SelectedService.Id && x.PaletteIndex == paletteIndex);
            if (info == null)
            {
                return;
            }

            ViewModelStore.Instance.FabPartSwapOutSizesForChangeServiceViewModel.UpdateMappings(args, info);
        }
        /// <summary>
        /// One row per mapping key that resolves to an ElementType; its value set becomes the
        /// swap-out candidates, and keys without a default mapping get InvalidElementId. The id
        /// counter also advances for skipped keys, so ids follow positions in the args list. If the
        /// second of three keys does not resolve, the rows get ids 0 and 2. Rows are sorted by
        /// Description.
        /// </summary>
        public void UpdateServiceSwapOutPartTypeMappings(FabricationPartBrowserChangedEventArgs args)
        {
            CleanUpPartTypeMappings();

            List<KeyValuePair<ElementId, ISet<ElementId>>> serviceSwapOutPartTypeMappings = args.GetServiceSwapOutPartTypeMappings().ToList();
            IDictionary<ElementId, ElementId> defaultTypeMappings = args.GetDefaultTypeMappings();

            List<PartTypeSwap> partTypeMappingsList = new List<PartTypeSwap>();

            int id = 0;
            serviceSwapOutPartTypeMappings.ForEach(x =>
            {
                ElementType partType = m_doc.GetElement(x.Key) as ElementType;
                if (partType != null)
                {
                    ElementId defaultElement = ElementId.InvalidElementId;
                    if (defaultTypeMappings.ContainsKey(partType.Id))
                    {
                        defaultElement = defaultTypeMappings[partType.Id];
                    }

                    List<ElementType> convertFromList = new List<ElementType>();
                    foreach (ElementId convertFrom in x.Value)
                    {
                        ElementType convertFromType = m_doc.GetElement(convertFrom) as ElementType;
                        if (convertFromType != null)
                        {
                            convertFromList.Add(convertFromType);
                        }
                    }

                    partTypeMappingsList.Add(new PartTypeSwap(partType, convertFromList, id, defaultElement));
                }
                ++id;
            });

            PartTypeMappings = new ObservableCollection<PartTypeSwap>(partTypeMappingsList.OrderBy(x => x.Description));
            SetInlineFittingsWarningVisibility();
        }

        /// <summary>
        /// Tab index 1 is the inline fittings tab; InitControls resets the view to tab 0.
        /// </summary>
        public void SwitchToInlineFittingsTab()
        {
            SelectedTabIndex = 1;
        }

        /// <summary>
        /// Disposes the native service, size and row element-type objects before clearing them;
        /// profile types are only cleared. The sizes view model is cleaned as well.
        /// </summary>
        public void CleanUp()
        {
            if (m_services != null)
            {
                m_services.ToList().ForEach(x => x.Dispose());
                m_services.Clear();
            }
            if (m_profileTypes != null)
            {
                m_profileTypes.Clear();
            }
            if (m_initialSizes != null)
            {
                m_initialSizes.ToList().ForEach(x => x.Dispose());
                m_initialSizes.Clear();
            }
            CleanUpPartTypeMappings();
            CleanUpSizeMappings();
        }

        /// <summary>
        /// Only the first current service id is used. If that service is not in the domain-filtered
        /// list, nothing is preselected. Otherwise the palette is the one holding the current part
        /// types, or the first listed palette when the index is -1 or not listed. Suppression is
        /// switched on around the service assignment so the palette chosen here is not replaced.
        /// </summary>
        private void InitServiceComboBox(FabricationPartBrowserChangedEventArgs args)
        {
            ISet<int> currentServiceIds = args.GetServiceSwapOutServiceIds();
            if (currentServiceIds.Count == 0)
            {
                return;
            }
            m_initialServiceId = currentServiceIds.First();
            m_initialPaletteIndex = -1;
            ISet<ElementId> fabPartTypeIds = args.GetFabricationPartTypeIds();

            FabServices.Clear();
            ConnectorDomainType domain = args.GetServiceSwapOutDomain();
            List<Service> servicesWithDomain = GetServicesWithMatchingDomain(domain);
            servicesWithDomain.ForEach(x => FabServices.Add(x));

            Service initialService = FabServices.FirstOrDefault(x => x.Id == m_initialServiceId);
            if (initialService != null)
            {
                FabricationService fabService = m_services.FirstOrDefault(x => x.ServiceId == m_initialServiceId);
                m_initialPaletteIndex = GetInitialPaletteIndex(fabService, fabPartTypeIds);

                m_suppressPaletteSelection = true;
                SelectedService = initialService;
                SelectedPalette = FabServicePalettes?.FirstOrDefault(x => x.PaletteIndex == m_initialPaletteIndex) ?? FabServicePalettes?.FirstOrDefault();
                m_suppressPaletteSelection = false;
            }
        }
        /// <summary>
        /// For each service, palettes and buttons are scanned in order only until the first
        /// straight button is found; that button alone decides a match. Services with no straight
        /// button are left out. Each button is disposed after its check.
        /// </summary>
        private List<Service> GetServicesWithMatchingDomain(ConnectorDomainType domain)
        {
            List<Service> services = new List<Service>();
            m_services.ForEach(service =>
            {
                bool hasMatchingDomain = false;
                bool onlyCheckFirstStraightButton = false;
                for (int palette = 0; !onlyCheckFirstStraightButton && palette < service.PaletteCount; ++palette)
                {
                    int buttonCount = service.GetButtonCount(palette);
                    for (int button = 0; !onlyCheckFirstStraightButton && button < buttonCount; ++button)
                    {
                        using (FabricationServiceButton serviceButton = service.GetButton(palette, button))
                        {
                            if (serviceButton.IsStraight)
                            {
                                if (domain == serviceButton.GetDomain(-1))
                                {
                                    hasMatchingDomain = true;
                                }
                                onlyCheckFirstStraightButton = true;
                            }
                        }
                    }
                }

                if (hasMatchingDomain)
                {
                    services.Add(new Service(service.ServiceId, service.Name, true, service.PartTemplateId));
                }
            });
            return services;
        }
        /// <summary>
        /// Returns the index of the first palette with a straight button that contains any of the
        /// given part types, or -1 if none does. Ids that are not FabricationPartType are skipped.
        /// The collected part types are disposed on both the early and the final return.
        /// </summary>
        private int GetInitialPaletteIndex(FabricationService service, ISet<ElementId> partTypeIds)
        {
            List<FabricationPartType> partTypes = new List<FabricationPartType>();
            partTypeIds.ToList().ForEach(x =>
            {
                FabricationPartType partType = m_doc.GetElement(x) as FabricationPartType;
                if (partType != null)
                {
                    partTypes.Add(partType);
                }
            });

            int paletteCount = service.PaletteCount;
            for (int i = 0; i < paletteCount; ++i)
            {
                int buttonCount = service.GetButtonCount(i);
                for (int j = 0; j < buttonCount; ++j)
                {
                    using (FabricationServiceButton serviceButton = service.GetButton(i, j))
                    {
                        if (serviceButton.IsStraight)
                        {
                            for (int partType = 0; partType < partTypes.Count; ++partType)
                            {
                                if (serviceButton.ContainsFabricationPartType(partTypes[partType]))
                                {
                                    partTypes.ForEach(x => x.Dispose());
                                    return i;
                                }
                            }
                        }
                    }
                }
            }
            partTypes.ForEach(x => x.Dispose());
            return -1;
        }
        /// <summary>
        /// Lists only palettes that have a non-excluded straight button, so a list position can
        /// differ from the palette index stored in ServicePalette. Default choice: the first
        /// profile-matching palette that HasCondition accepts, else the first profile-matching
        /// palette, else index 0, else the first listed entry. Example: palettes 1 and 2 match the
        /// profile and only 2 passes HasCondition, so firstPaletteIndex is 1 and palette 2 is
        /// chosen.
        /// </summary>
        private void InitServiceGroupComboBox(int serviceId)
        {
            FabricationService service = m_services.FirstOrDefault(x => x.ServiceId == serviceId);
            if (service == null)
            {
                return;
            }

            m_servicePaletteStraightInfo.Clear();
            int paletteToSelect = -1;
            int firstPaletteIndex = -1;

            ObservableCollection<ServicePalette> paletteInfo = new ObservableCollection<ServicePalette>();

            int i = 0;
            int groupCount = service.PaletteCount;
            while (i < groupCount)
            {
                using (FabricationServiceButton button = GetFirstStraightButton(service, i))
                {
                    if (button != null)
                    {
                        // The paletteToSelect test stops candidate tracking once a palette passing
                        // HasCondition is found; later palettes are still listed.
                        if (m_profileTypes != null && m_profileTypes.Contains(button.GetProfileType(-1, -1)) && paletteToSelect < 0)
                        {
                            if (firstPaletteIndex < 0)
                            {
                                firstPaletteIndex = i;
                            }
                            if (HasCondition(button))
                            {
                                paletteToSelect = i;
                            }
                        }

                        ServicePalette servicePaletteInfo = new ServicePalette(service, i);
                        paletteInfo.Add(servicePaletteInfo);

                        m_servicePaletteStraightInfo.Add(new ServicePalleteStraightInfo()
                        {
                            PaletteIndex = i,
                            IsProductList = button.GetIsProductList(-1),
                            ProfileType = button.GetProfileType(-1, -1),
                            ServiceId = serviceId
                        });
                    }
                }
                ++i;
            }
            FabServicePalettes = paletteInfo;

            if (!m_suppressPaletteSelection)
            {
                if (paletteToSelect < 0)
                {
                    paletteToSelect = firstPaletteIndex;
                }

                if (paletteToSelect < 0)
                {
                    paletteToSelect = 0;
                }

                SelectedPalette = paletteInfo.FirstOrDefault(x => x.PaletteIndex == paletteToSelect) ?? paletteInfo.FirstOrDefault();
            }
        }
        /// <summary>
        /// True when any initial size satisfies any condition of the button, checked condition by
        /// condition; no initial sizes, or no button, gives false.
        /// </summary>
        private bool HasCondition(FabricationServiceButton button)
        {
            if (m_initialSizes == null)
            {
                return false;
            }

            if (button == null)
            {
                return false;
            }

            int conditionCount = button.ConditionCount;
            for (int j = 0; j < conditionCount; j++)
            {
                foreach (FabricationPartSizeMap sizeMap in m_initialSizes)
                {
                    if (button.IsSizeValidForCondition(j, sizeMap.WidthDiameter, sizeMap.Depth))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The warning shows when at least one row has no swap-out chosen; an empty list hides it,
        /// which also lets the change finish.
        /// </summary>
        private void SetInlineFittingsWarningVisibility()
        {
            Visibility visibility = Visibility.Hidden;
            foreach (PartTypeSwap ptm in PartTypeMappings)
            {
                if (ptm.SelectedSwapOut == null)
                {
                    visibility = Visibility.Visible;
                    break;
                }
            }

            InlineFittingsWarningVisibility = visibility;
        }
        /// <summary>
        /// Returns the first non-excluded straight button of a non-excluded palette, or null.
        /// Buttons that do not qualify are disposed here. The caller owns the returned button and
        /// must dispose it, as InitServiceGroupComboBox does with using.
        /// </summary>
        private FabricationServiceButton GetFirstStraightButton(FabricationService service, int palette)
        {
            if (service == null)
            {
                return null;
            }

            if (service.IsPaletteExcluded(palette))
            {
                return null;
            }

            int buttonCount = service.GetButtonCount(palette);
            for (int j = 0; j < buttonCount; ++j)
            {
                FabricationServiceButton button = service.GetButton(palette, j);
                if (button != null)
                {
                    if (button.IsStraight && !button.IsExcluded())
                    {
                        return button;
                    }
                    button.Dispose();
                }
            }
            return null;
        }
        /// <summary>
        /// Disposes each row's element type before clearing. Resetting the warning to Hidden also
        /// marks the change as finishable once a document is set.
        /// </summary>
        private void CleanUpPartTypeMappings()
        {
            if (PartTypeMappings != null)
            {
                PartTypeMappings.ToList().ForEach(x => x.elementType.Dispose());
                PartTypeMappings.Clear();
            }

            InlineFittingsWarningVisibility = Visibility.Hidden;
        }
        private void CleanUpSizeMappings()
        {
            ViewModelStore.Instance.FabPartSwapOutSizesForChangeServiceViewModel.CleanUp();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
