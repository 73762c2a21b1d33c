/*
 * Defines the view-model objects the part browser binds to. A Service holds ServiceGroup children;
 * each group wraps one group of a FabricationService and its buttons, and its exclusion flag
 * writes straight to that service. PartBrowserSettings pairs a current service with a current
 * group. FabricationPartTypeInfo is a table row for a part type, with a preview image and
 * change-notified display state. ServiceButtonBase keeps static routing, takeoff and checkbox
 * flags shared by all buttons and announces their changes through a static event, while each
 * button derives its takeoff permission and opacities from them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FabricationPartBrowser;
using System.Windows.Threading;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Fabrication.Configuration.Resources;
using Autodesk.Revit.Fabrication.Configuration.ViewModel;
using Autodesk.Revit.Fabrication.Configuration.Model;
using Autodesk.Revit.Fabrication.Configuration.Services;
using Point = System.Windows.Point;


using Autodesk.Revit.Attributes;
using Autodesk.Fabrication;
using FabricationPartBrowser.Resources;
using Autodesk.Revit.Fabrication.Common.Resources;

using Autodesk.Fabrication.Common;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;
using MessageBox = System.Windows.Forms.MessageBox;
using Autodesk.Fabrication.Common.Entities;
using Autodesk.Fabrication.Common.Entities.Solution;
using Autodesk.Fabrication.Common.Entities.Config;
using FabricationPartBrowser.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Fabrication
{
    /// <summary>
    /// Top node of the service tree; its children are the service's groups.
    /// </summary>
    public class Service
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Checked { get; set; }

        public bool Used { get; set; }

        public ObservableCollection<ServiceGroup> Children { get; set; }

        /// <summary>
        /// Leaves Children null; CleanUp checks for that.
        /// </summary>
        public Service()
        { }

        /// <summary>
        /// Children is always null at this point, so the check always creates an empty collection.
        /// </summary>
        public Service(int id, string name, bool check) : base()
        {
            Id = id;
            Name = name;
            Checked = check;
            Used = false;
            if (Children == null) { Children = new ObservableCollection<ServiceGroup>(); }
        }

        /// <summary>
        /// A null group is ignored; the return value is the child count after the call.
        /// </summary>
        public int AddGroup(ServiceGroup st)
        {
            if (st != null) { Children.Add(st); }
            return Children.Count;
        }

        public override string ToString()
        {
            return Name;
        }

        public bool IsService
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Cleans up every group, which disposes the buttons they hold.
        /// </summary>
        public void CleanUp()
        {
            if (Children != null)
            {
                foreach (var group in Children)
                {
                    group.CleanUp();
                }
            }
        }
    }

    /// <summary>
    /// One group of a FabricationService, identified by GroupIndex, holding that group's buttons.
    /// </summary>
    public class ServiceGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// Service this group belongs to; exclusion reads and writes go straight to it.
        /// </summary>
        internal readonly FabricationService m_service;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Built from the service id and group index, for example service 12 and group 3 give
        /// "GroupExclusionCheckbox_12_3".
        /// </summary>
        public string GroupExclusionCheckboxName { get; private set; }
        /// <summary>
        /// Returns 0 when the group has no service, as with the parameterless constructor.
        /// </summary>
        public int GetServiceId()
        {
            if (m_service != null)
            {
                return m_service.ServiceId;
            }
            return 0;
        }

        public string Name { get; set; }

        public ObservableCollection<ServiceButton> Children { get; set; }

        public int GroupIndex { get; set; }

        /// <summary>
        /// The getter reads the live exclusion state from the service, so it shows changes made
        /// elsewhere.
        /// </summary>
        public bool IsGroupExcluded
        {
            get { return m_service.IsGroupExcluded(GroupIndex); }

            set
            {
                // this is only called when the user manually toggles the value
                if (m_service.IsGroupExcluded(GroupIndex) == value)
                {
                    // There are time when another source has already changed the excluded groups. In those cases the set value is the same as the original value.
                    // We need to update the UI to the new value set externally, not the user set value that is in the UI.
                    NotifyPropertyChanged("IsGroupExcluded");
                    return;
                }

                // The service takes the whole exclusion list, so the list is rebuilt from every
                // group's current state with only this group's state replaced. Example: 4 groups
                // with 1 and 3 excluded; setting group 2 to true gives [1, 2, 3], and setting
                // group 3 to false instead gives [1].
                List<int> newExclusions = new List<int>();

                // For every service group evaluate the exclusion state
                int groupCount = m_service.GroupCount;
                for (int i = 0; i < groupCount; i++)
                {
                    // This group's entry follows the new value and ignores the service's old
                    // state.
                    if (i == GroupIndex)
                    {
                        if (value == true)
                        {
                            newExclusions.Add(i);
                            continue;
                        }
                        continue;
                    }

                    if (m_service.IsGroupExcluded(i))
                    {
                        newExclusions.Add(i);
                    }
                }

                // Update UI
                m_service.SetServiceGroupExclusions(newExclusions);
                NotifyPropertyChanged("IsGroupExcluded");
            }
        }

        /// <summary>
        /// Empty name and index -1 mark a group not tied to any service.
        /// </summary>
        public ServiceGroup()
        {
            Name = "";
            GroupIndex = -1;
        }

        /// <summary>
        /// The group name is read from the service for this index.
        /// </summary>
        public ServiceGroup(FabricationService service, int groupIndex) : base()
        {
            m_service = service;
            Name = service.GetGroupName(groupIndex);
            GroupIndex = groupIndex;
            if (Children == null) { Children = new ObservableCollection<ServiceButton>(); }
            GroupExclusionCheckboxName = $"GroupExclusionCheckbox_{service.ServiceId}_{groupIndex}";
        }

        /// <summary>
        /// A null button is ignored; the return value is the child count after the call.
        /// </summary>
        public int AddButton(ServiceButton sb)
        {
            if (sb != null) { Children.Add(sb); }
            return Children.Count;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Disposes the fabServiceButton held by each child button.
        /// </summary>
        public void CleanUp()
        {
            if (Children != null)
            {
                foreach (var button in Children)
                {
                    button.fabServiceButton.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Current service and group selection, starting as empty placeholders.
    /// </summary>
    public class PartBrowserSettings
    {
        public PartBrowserSettings()
        {
            service = new Service();
            serviceGroup = new ServiceGroup();
        }

        public Service service { get; set; }
        public ServiceGroup serviceGroup { get; set; }
    }

    //------------------------------------------------------
    //
    //  Class FabricationPartTypeInfo
    //
    //------------------------------------------------------

    //------------------------------------------------------
    //
    //  Constructors
    //
    //------------------------------------------------------

    #region Constructors

    /// <summary>
    /// Fabrication Part Info Table row.
    /// </summary>
    public class FabricationPartTypeInfo : INotifyPropertyChanged


    {
        /// <summary>
        /// Part type this row shows; it stays null when the row is built from null.
        /// </summary>
        public FabricationPartType fabPartType;

        public int TypeId { get; set; }
        public string Description { get; set; }
        public bool IsPartTicked { get; set; }

        /// <summary>
        /// With a null part type every field keeps its default value.
        /// </summary>
        public FabricationPartTypeInfo(FabricationPartType partType)
        {
            if (partType != null)
            {
                fabPartType = partType;
                TypeId = partType.Id.IntegerValue;
                Description = partType.FamilyName;
                IsPartTicked = false;
                // Both usage counters start at 1.
                NumberUsedInSolutions = 1;
                NumberUsedInTotalSolutions = 1;
                m_enableCheckBox = true;
                m_visibleCheckBox = Visibility.Visible;
                IsPartBlobVisible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// A new 64 by 64 preview is produced on every read; the result is null when there is no
        /// part type or no preview.
        /// </summary>
        public ImageSource PartTypeImage
        {
            get
            {
                ImageSource partTypeImage = null;
                if (fabPartType != null)
                {
                    System.Drawing.Size imageSize = new System.Drawing.Size(64, 64);

                    // The GDI bitmap is disposed once the conversion call returns.
                    using (System.Drawing.Bitmap previewImage = fabPartType.GetPreviewImage(imageSize))
                    {
                        if (previewImage != null)
                        {
                            partTypeImage = FabricationPartBrowser.FabPartUtility.ChangeBitmapToImageSource(previewImage) as System.Windows.Media.Imaging.BitmapSource;
                        }
                    }
                }

                return partTypeImage;
            }
        }
        #endregion Constructors

        //------------------------------------------------------
        //
        //  INotifyPropertyChanged Implementation
        //
        //------------------------------------------------------

        #region INotifyPropertyChanged Implementation


        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Implementation

        #region Properties

        private Visibility m_visibleCheckBox;
        public Visibility ShowCheckBox
        {
            get { return m_visibleCheckBox; }
            set
            {
                if (value != m_visibleCheckBox)
                {
                    m_visibleCheckBox = value;
                    OnPropertyChanged("ShowCheckBox");
                }
            }
        }

        private bool m_enableCheckBox;
        public bool EnableCheckBox
        {
            get { return m_enableCheckBox; }
            set
            {
                if (value != m_enableCheckBox)
                {
                    m_enableCheckBox = value;
                    OnPropertyChanged("EnableCheckBox");
                }
            }
        }

        private Visibility m_isPartBlobVisible;
        public Visibility IsPartBlobVisible
        {
            get { return m_isPartBlobVisible; }
            set
            {
                if (value != m_isPartBlobVisible)
                {
                    m_isPartBlobVisible = value;
                    OnPropertyChanged("IsPartBlobVisible");
                }
            }
        }

        private int m_numberUsedInSolutions;
        public int NumberUsedInSolutions
        {
            get { return m_numberUsedInSolutions; }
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
        /// Changes to this value raise no PropertyChanged notification.
        /// </summary>
        private int m_numberUsedInTotalSolutions;
        public int NumberUsedInTotalSolutions
        {
            get { return m_numberUsedInTotalSolutions; }
            set
            {
                if (value != m_numberUsedInTotalSolutions)
                {
                    m_numberUsedInTotalSolutions = value;
                }
            }
        }
        #endregion Properties

        //------------------------------------------------------
        //
        //  Private Methods
        //
        //------------------------------------------------------

        #region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            // Raised through the setters above only when a value actually changes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Private Methods
    }

    /// <summary>
    /// Base of the service buttons. Static state is shared by every button, and per-instance
    /// properties are derived from it.
    /// </summary>
    public abstract class ServiceButtonBase : INotifyPropertyChanged
    {
        public abstract System.Windows.Media.ImageSource ButtonImage
        {
            get;
        }
        public abstract override string ToString();

        public abstract string ButtonToolTip
        {
            get;
        }

        /// <summary>
        /// Shared by all buttons; changed only through the static properties, which notify
        /// bindings.
        /// </summary>
        private static bool _isRouting;
        /// <summary>
        /// Takeoff is allowed by default.
        /// </summary>
        static bool _canTakeoff = true;
        private static bool _isCheckboxEnabled;

        // Some data has been changed. Note that it is static by design...
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// WPF binds static properties through an event named StaticPropertyChanged, so this raises
        /// it with a null sender.
        /// </summary>
        protected static void NotifyStaticPropertyChanged(string propertyName = "")
        {
            if (ServiceButtonBase.StaticPropertyChanged != null)
            {
                ServiceButtonBase.StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// IsNotRouting is derived from this flag, so the setter announces both names.
        /// </summary>
        public static bool IsRouting
        {
            get
            {
                return _isRouting;
            }

            set
            {
                // Careful! This is static. All service buttons listen to this property!
                if (_isRouting != value)
                {
                    _isRouting = value;
                    NotifyStaticPropertyChanged("IsRouting");
                    NotifyStaticPropertyChanged("IsNotRouting");
                }
            }
        }

        /// <summary>
        /// The setter notifies the static bindings and, when the part browser control exists, asks
        /// it to update its buttons' takeoff-dependent state.
        /// </summary>
        public static bool CanTakeoff
        {
            get
            {
                return _canTakeoff;
            }

            set
            {
                if (_canTakeoff != value)
                {
                    _canTakeoff = value;

                    // Notify the bindings
                    NotifyStaticPropertyChanged("CanTakeoff");

                    if (FabricationPartBrowser.FabPartUtility.FabUserControl != null)
                    {
                        FabricationPartBrowser.FabPartUtility.FabUserControl.UpdateButtonTakeoffDependencies();
                    }
                }
            }
        }

        /// <summary>
        /// No backing field; it changes only when IsRouting changes, and the IsRouting setter
        /// notifies it.
        /// </summary>
        public static bool IsNotRouting
        {
            get
            {
                // Careful! This is static. All service buttons listen to this property!
                return !IsRouting;
            }
        }

        /// <summary>
        /// The setter returns early on an unchanged value, so no notification is raised.
        /// </summary>
        public static bool IsCheckboxEnabled
        {
            get
            {
                return _isCheckboxEnabled;
            }
            set
            {
                if (_isCheckboxEnabled == value)
                {
                    return;
                }
                _isCheckboxEnabled = value;
                NotifyStaticPropertyChanged("IsCheckboxEnabled");
            }
        }

        /// <summary>
        /// Refreshes the per-button properties that depend on AllowTakeoff. IsValid raises nothing
        /// itself, so callers that change it rely on this method.
        /// </summary>
        public void UpdateTakeoffDependencies()
        {
            // Notify the bindings
            NotifyPropertyChanged("AllowTakeoff");
            NotifyPropertyChanged("TextOpacity");
            NotifyPropertyChanged("ButtonOpacity");
            NotifyPropertyChanged("ButtonImage");
        }

        /// <summary>
        /// IsRoutingAndValid is computed, so it refreshes only when this method is called.
        /// </summary>
        public void UpdateIsRoutingAndValid()
        {
            NotifyPropertyChanged("IsRoutingAndValid");
        }

        public string Name { get; set; }
        public bool IsValid { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// True only while routing is on and this button is valid.
        /// </summary>
        public bool IsRoutingAndValid { get { return IsRouting && IsValid; } }
        public string UnsupportedTooltip { get; set; }
        /// <summary>
        /// Example: CanTakeoff true and IsValid false make AllowTakeoff false, giving 0.25 here and
        /// 0.5 for TextOpacity.
        /// </summary>
        public double ButtonOpacity
        {
            get
            {
                if (!AllowTakeoff)
                {
                    return 0.25;
                }
                else
                {
                    return 1.0;
                }
            }
        }
        public double TextOpacity
        {
            get
            {
                if (!AllowTakeoff)
                {
                    return 0.5;
                }
                return 1.0;
            }
        }
        /// <summary>
        /// The static CanTakeoff applies to every button; each button's IsValid can only narrow it.
        /// </summary>
        public bool AllowTakeoff
        {
            get
            {
                // The static CanTakeoff overrides the individidual IsValid
                return CanTakeoff && IsValid;
            }
        }
        public bool IsServiceButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly decides whether the checkbox
        /// shows.
        /// </summary>
        public System.Windows.Visibility CheckBoxIsVisible { get; internal set; }
        /// <summary>
        /// Set by derived buttons.
        /// </summary>
        public string ExclusionCheckboxName { get; protected set; }
    }
}
