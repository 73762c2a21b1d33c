/*
 * Holds the bindable objects behind a fabrication part browser. ConfigurationEntry wraps a
 * fabrication configuration, a "none" placeholder or a configuration known only by name, and turns
 * that state into a display name, description, icon and local or cloud flags. Service,
 * ServicePalette and ServiceButton form a tree, and cleaning up a Service clears the buttons of
 * every palette under it. ServicePalette writes its exclusion flag straight through to the
 * FabricationService by handing over the whole list of excluded palette indices.
 * FabricationPartTypeInfo wraps a Revit ElementType and keeps checkbox, blob and usage-count state
 * that raises PropertyChanged for bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.UI.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace FabricationPartBrowser.Modules
{
    /// <summary>
    /// Which constructor runs sets the kind of entry. The internal one wraps real configuration
    /// info, the parameterless one is the "none" entry, and the string one marks a configuration
    /// known only by name as bad. IsBad can also be set later on a wrapped entry, which changes
    /// Name and Description but keeps the info.
    /// </summary>
    public class ConfigurationEntry : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// m_isNone is true only when the parameterless constructor was used, and no code here
        /// changes it afterwards.
        /// </summary>
        public bool m_isNone;
        public bool m_isBad;
        public string m_badName;
        public FabricationConfigurationInfo m_configInfo;
        /// <summary>
        /// No constructor here sets m_cloudInfo, so it stays null unless code outside this class
        /// assigns it.
        /// </summary>
        public Autodesk.Fabrication.Common.Entities.Config.FabricationConfigurationInfo m_cloudInfo;
        /// <summary>
        /// These two fields are written only through IsInSync and SyncDifferences, whose setters
        /// always raise PropertyChanged, even when the value has not changed.
        /// </summary>
        private bool m_isInSync;
        private string m_syncDifferences;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsNone
        {
            get
            {
                return m_isNone;
            }
        }

        public bool IsBad
        {
            get
            {
                return m_isBad;
            }

            set
            {
                m_isBad = value;
            }
        }

        /// <summary>
        /// The "none" entry and bad-by-name entries have no info, so they are never cloud entries.
        /// </summary>
        public bool IsCloud
        {
            get
            {
                return (m_configInfo != null && m_configInfo.IsCloudConfiguration);
            }
        }

        public bool IsConnected => m_configInfo != null && m_configInfo.IsConnected;

        public bool IsInSync
        {
            get { return m_isInSync; }
            set { m_isInSync = value; NotifyPropertyChanged(nameof(IsInSync)); }
        }

        public string SyncDifferences
        {
            get { return m_syncDifferences; }
            set { m_syncDifferences = value; NotifyPropertyChanged(nameof(SyncDifferences)); }
        }

        /// <summary>
        /// An entry is available only when it wraps info and is not flagged bad. The "none" entry
        /// and bad-by-name entries are therefore never available.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return (m_configInfo != null && !IsBad);
            }
        }

        /// <summary>
        /// IsLocal is true for a bad-by-name entry too, because such an entry is neither cloud nor
        /// none.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                return (!IsCloud && !IsNone);
            }
        }

        internal ConfigurationEntry(FabricationConfigurationInfo info)
        {
            m_isNone = false;
            m_configInfo = info;
            m_isBad = false;
        }

        public ConfigurationEntry()
        {
            m_isNone = true;
            m_configInfo = null;
            m_isBad = false;
        }

        public ConfigurationEntry(string badconfigname)
        {
            m_isNone = false;
            m_isBad = true;
            m_badName = badconfigname;
            m_configInfo = null;
        }

        public string CloudId
        {
            get
            {
                if (m_configInfo != null)
                {
                    return m_configInfo.CloudId;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// IsBad is checked first, so a wrapped entry flagged bad shows the not-found text rather
        /// than its real description.
        /// </summary>
        public string Description
        {
            get
            {
                if (IsBad)
                {
                    return Properties.Resources.StringFabConfigDescriptionWhenNotFound;
                }
                else if (IsNone)
                {
                    return Properties.Resources.StringSelConfig;
                }
                else if (m_configInfo != null)
                {
                    return m_configInfo.Description;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns the same select-configuration text whatever state the entry is in.
        /// </summary>
        public string Status
        {
            get
            {
                return Properties.Resources.StringSelConfig;
            }
        }

        /// <summary>
        /// Wrapped info is checked before m_isBad, so a wrapped entry flagged bad keeps its real
        /// name and gets the not-found suffix. For example, name "Metric" with ProductVersion 3
        /// gives "Metric (3)", and a version of 0 or less adds nothing.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_configInfo != null)
                {
                    string name = m_configInfo.Name;
                    if (m_configInfo.ProductVersion > 0)
                        name += (" (" + m_configInfo.ProductVersion.ToString() + ")");
                    if (IsBad)
                        name += Properties.Resources.StringNotFound;
                    return name;
                }
                else if (m_isBad)
                {
                    return (m_badName + Properties.Resources.StringNotFound);
                }
                else if (m_isNone)
                {
                    return Properties.Resources.StringNone;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Cloud entries get the cloud icon and every other entry except "none" gets the local
        /// icon, bad-by-name entries included. The "none" entry returns null.
        /// </summary>
        public ImageSource ImageDirect
        {
            get
            {
                ImageSource imageSource = null;
                System.Drawing.Bitmap bitmap = null;
                if (IsCloud)
                {
                    bitmap = Properties.Resources.cloudInSync;
                }
                else if (!m_isNone)
                {
                    bitmap = Properties.Resources.localConfig;
                }

                if (bitmap != null)
                {
                    // This converts the GDI bitmap to a WPF source and frees its GDI handle. The
                    // image is rebuilt on every read.
                    imageSource = FabPartUtility.ChangeBitmapToImageSource(bitmap);
                }
                return imageSource;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        #region IDisposable Members

        /// <summary>
        /// After disposal m_configInfo is null, so IsCloud and IsAvailable read false and Name
        /// falls through to the bad, none or empty branch.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_configInfo != null)
                    m_configInfo.Dispose();
                m_configInfo = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Children is created only by the four-argument constructor. The parameterless constructor
    /// leaves it null, which CleanUp checks for.
    /// </summary>
    public class Service
    {
        public int PartTemplateId { get; private set; }

        public int Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool Checked
        {
            get;
            set;
        }

        public bool Used
        {
            get;
            set;
        }

        public ObservableCollection<ServicePalette> Children
        {
            get;
            set;
        }

        public Service()
        {
        }

        /// <summary>
        /// Used always starts false, and PartTemplateId can only be set here because its setter is
        /// private.
        /// </summary>
        public Service(int id, string name, bool check, int partTemplateId)
        {
            Id = id;
            Name = name;
            Checked = check;
            PartTemplateId = partTemplateId;
            Used = false;

            if (Children == null)
            {
                Children = new ObservableCollection<ServicePalette>();
            }
        }

        /// <summary>
        /// A null palette is ignored, but the current count is still returned. Adding one palette
        /// to an empty service returns 1.
        /// </summary>
        public int AddPalette(ServicePalette st)
        {
            if (st != null)
            {
                Children.Add(st);
            }

            return Children.Count;
        }

        public override string ToString()
        {
            return Name;
        }

        public bool IsService
        {
            get { return true; }
        }

        /// <summary>
        /// Clears each palette's buttons but leaves the palettes themselves in Children.
        /// </summary>
        public void CleanUp()
        {
            if (Children != null)
            {
                foreach (ServicePalette palette in Children)
                {
                    palette.CleanUp();
                }
            }
        }
    };

    public class ServicePalette : INotifyPropertyChanged
    {
        /// <summary>
        /// m_service is null for palettes built with the parameterless constructor. GetServiceId
        /// returns 0 in that case.
        /// </summary>
        internal readonly FabricationService m_service;
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Built in the service constructor from the service id and palette index. For example,
        /// service 12 and palette 3 give "GroupExclusionCheckbox_12_3", which is distinct for each
        /// palette of each service.
        /// </summary>
        public string PaletteExclusionCheckboxName { get; private set; }

        public int GetServiceId()
        {
            return ((m_service != null) ? m_service.ServiceId : 0);
        }

        public string Name
        {
            get;
            set;
        }

        public ObservableCollection<ServiceButton> Children
        {
            get;
            set;
        }

        public int PaletteIndex
        { get; set; }

        /// <summary>
        /// When the new value already matches the service, the setter only raises the notification,
        /// so a bound checkbox re-reads the value. Otherwise it rebuilds the complete exclusion
        /// list, because SetServicePaletteExclusions receives the whole set. For example, with 4
        /// palettes and palette 1 already excluded, setting palette 3 to true sends [1, 3], and
        /// setting palette 1 to false sends [].
        /// </summary>
        public bool IsPaletteExcluded 
        { 
            get { return m_service.IsPaletteExcluded(PaletteIndex); } 
            set 
            {
                if (m_service.IsPaletteExcluded(PaletteIndex) == value)
                {
                    NotifyPropertyChanged("IsPaletteExcluded");                    
                }
                else
                {
                    List<int> exPalIdxs = new List<int>();
                    int paletteCount = m_service.PaletteCount;
                    for (int palIdx = 0; palIdx < paletteCount; ++palIdx)
                    {
                        if (palIdx == PaletteIndex)
                        {
                            if (value)
                            {
                                exPalIdxs.Add(palIdx);
                            }
                        }
                        else if (m_service.IsPaletteExcluded(palIdx))
                        {
                            exPalIdxs.Add(palIdx);
                        }
                    }
                    m_service.SetServicePaletteExclusions(exPalIdxs);
                    NotifyPropertyChanged("IsPaletteExcluded");                    
                }                
            } 
        }

        /// <summary>
        /// Placeholder palette: PaletteIndex is -1, there is no service, Children is null and
        /// PaletteExclusionCheckboxName is null.
        /// </summary>
        public ServicePalette()
        {
            Name = "";
            PaletteIndex = -1;
        }

        public ServicePalette(FabricationService service, int paletteIndex)
        {
            m_service = service;
            Name = service.GetPaletteName(paletteIndex);
            PaletteIndex = paletteIndex;
            if (Children == null)
            {
                Children = new ObservableCollection<ServiceButton>();
            }
            PaletteExclusionCheckboxName = "GroupExclusionCheckbox_" + service.ServiceId.ToString() + "_" + paletteIndex.ToString();
        }

        public int AddButton(ServiceButton sb)
        {
            if (sb != null)
            {
                Children.Add(sb);
            }

            return Children.Count;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Children is emptied but kept as a collection, so buttons can be added again afterwards.
        /// </summary>
        public void CleanUp()
        {
            if (Children != null && Children.Count > 0)
            {
                Children.Clear();
            }
        }
    };

    /// <summary>
    /// Both members start as empty placeholder objects rather than null, so reading them right
    /// after construction gives no null reference.
    /// </summary>
    public class PartBrowserSettings
    {
        public PartBrowserSettings()
        {
            service = new Service();
            servicePalette = new ServicePalette();
        }

        public Service service
        {
            get;
            set;
        }

        public ServicePalette servicePalette
        {
            get;
            set;
        }
    }

    public class FabricationPartTypeInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// If the constructor receives null, every field keeps its default. TypeId and Description
        /// are then null, the checkbox is Visible (the enum's zero value) but disabled, and both
        /// counts are 0.
        /// </summary>
        public ElementType elementType;
        private Visibility m_visibleCheckBox;
        private bool m_enableCheckBox;
        private Visibility m_isPartBlobVisible;
        private int m_numberUsedInSolutions;
        private int m_numberUsedInTotalSolutions;

        public ElementId TypeId { get; set; }

        public string Description { get; set; }

        public bool IsPartTicked { get; set; }

        /// <summary>
        /// Description joins the family name and type name. For example, family "Duct" and type
        /// "Straight" give "Duct : Straight". Both usage counts start at 1 and the blob starts
        /// hidden.
        /// </summary>
        public FabricationPartTypeInfo(
            ElementType elemType)
        {
            if (elemType != null)
            {
                elementType = elemType;
                TypeId = elemType.Id;
                Description = elemType.FamilyName + " : " + elemType.Name;
                IsPartTicked = false;
                NumberUsedInSolutions = 1;
                NumberUsedInTotalSolutions = 1;
                m_enableCheckBox = true;
                m_visibleCheckBox = Visibility.Visible;
                IsPartBlobVisible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Asks Revit for a fresh 64 by 64 preview on every read, and the using block disposes the
        /// GDI bitmap after conversion. The getter returns null when there is no element, no
        /// preview, or a result that is not a BitmapSource.
        /// </summary>
        public ImageSource PartTypeImage
        {
            get
            {
                if (elementType != null)
                {
                    System.Drawing.Size bitmapSize = new System.Drawing.Size(64, 64);

                    using (System.Drawing.Bitmap bitmap = elementType.GetPreviewImage(bitmapSize))
                    {
                        if (bitmap != null)
                        {
                            BitmapSource source = FabPartUtility.ChangeBitmapToImageSource(bitmap) as BitmapSource;
                            if (source != null)
                            {
                                return source;
                            }
                        }
                    }
                }
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This setter, like the ones below, raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public Visibility ShowCheckBox
        {
            get
            {
                return m_visibleCheckBox;
            }

            set
            {
                if (value != m_visibleCheckBox)
                {
                    m_visibleCheckBox = value;
                    OnPropertyChanged("ShowCheckBox");
                }
            }
        }

        public bool EnableCheckBox
        {
            get
            {
                return m_enableCheckBox;
            }

            set
            {
                if (value != m_enableCheckBox)
                {
                    m_enableCheckBox = value;
                    OnPropertyChanged("EnableCheckBox");
                }
            }
        }

        public Visibility IsPartBlobVisible
        {
            get
            {
                return m_isPartBlobVisible;
            }

            set
            {
                if (value != m_isPartBlobVisible)
                {
                    m_isPartBlobVisible = value;
                    OnPropertyChanged("IsPartBlobVisible");
                }
            }
        }

        public int NumberUsedInSolutions
        {
            get
            {
                return m_numberUsedInSolutions;
            }

            set
            {
                if (value != m_numberUsedInSolutions)
                {
                    m_numberUsedInSolutions = value;
                    OnPropertyChanged("NumberUsedInSolutions");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises no notification, so a binding keeps showing
        /// the old total after a change.
        /// </summary>
        public int NumberUsedInTotalSolutions
        {
            get
            {
                return m_numberUsedInTotalSolutions;
            }
            set
            {
                if (value != m_numberUsedInTotalSolutions)
                {
                    m_numberUsedInTotalSolutions = value;
                }
            }
        }
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
