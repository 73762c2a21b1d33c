/*
 * Provides bindable button models for fabrication service palettes, for item files and for the
 * conditions of a service button. The takeoff, routing, mapping and checkbox flags are static, so
 * one change applies to every button and is announced through the static StaticPropertyChanged
 * event. Per-instance properties such as opacity and image depend on those flags and on IsValid.
 * ServiceButton keeps only service, palette and button indices and re-resolves the live Revit
 * button through the fabrication user control on each access; if the entry disappears, it gets
 * null and shows no image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using FabricationPartBrowser;
using FabricationPartBrowser.Properties;

namespace FabricationPartBrowser.Modules
{   
    public abstract class ServiceButtonBase : INotifyPropertyChanged
    {
        /// <summary>
        /// WPF bindings to static properties listen for an event with this name and signature,
        /// raised here with a null sender.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        protected static void NotifyStaticPropertyChanged(string propertyName)
        { if (StaticPropertyChanged != null) StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName)); }
        protected void NotifyPropertyChanged(string propertyName)
        { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        /// <summary>
        /// These backing fields are shared by every button instance; only the static properties
        /// below change them and raise notices.
        /// </summary>
        static bool _isRouting = false;
        static bool _isIgnoreMappings = true;
        static bool _isDeleteFailures = false;
        static bool _canTakeoff = true;
        static bool _isCheckboxEnabled = false;

        public string Name { get; set; }

        public bool IsValid { get; set; }

        public bool IsEnabled { get; set; }

        public static bool IsIgnoreMappings
        {
            get => _isIgnoreMappings;
            set
            {
                // Each static setter raises its notice only on a real change.
                if (_isIgnoreMappings != value)
                {
                    _isIgnoreMappings = value;
                    NotifyStaticPropertyChanged("IsIgnoreMappings");
                }
            }
        }
        public static bool IsDeleteFailures
        {
            get => _isDeleteFailures;
            set
            {
                if (_isDeleteFailures != value)
                {
                    _isDeleteFailures = value;
                    NotifyStaticPropertyChanged("IsDeleteFailures");
                }
            }
        }
        public static bool IsRouting
        {
            get => _isRouting;
            set
            {
                if (_isRouting != value)
                {
                    _isRouting = value;
                    NotifyStaticPropertyChanged("IsRouting");
                    // IsNotRouting is derived from IsRouting, so its binding needs a separate
                    // notice.
                    NotifyStaticPropertyChanged("IsNotRouting");
                }
            }
        }

        /// <summary>
        /// Not refreshed when IsRouting or IsValid changes; UpdateIsRoutingAndValid must be called
        /// to refresh its bindings.
        /// </summary>
        public bool IsRoutingAndValid => IsRouting && IsValid;

        public string UnsupportedTooltip { get; set; }

        public static bool CanTakeoff
        {
            get => _canTakeoff;
            set
            {
                if (_canTakeoff != value)
                {
                    _canTakeoff = value;
                    NotifyStaticPropertyChanged("CanTakeoff");

                    // After a change, the user control, when one exists, is asked to update the
                    // buttons. The static event doesn't cover the instance properties built on
                    // this flag, such as AllowTakeoff.
                    if (FabPartUtility.FabUserControl != null)
                        FabPartUtility.FabUserControl.UpdateButtonTakeoffDependencies();
                }
            }
        }

        /// <summary>
        /// Raises change notices for the instance properties derived from CanTakeoff and IsValid.
        /// </summary>
        public void UpdateTakeoffDependencies()
        {
            NotifyPropertyChanged("AllowTakeoff");
            NotifyPropertyChanged("TextOpacity");
            NotifyPropertyChanged("ButtonOpacity");
            NotifyPropertyChanged("ButtonImage");
        }
        public void UpdateIsRoutingAndValid()
        {
            NotifyPropertyChanged("IsRoutingAndValid");
        }

        /// <summary>
        /// Read-only mirror of IsRouting, announced whenever IsRouting changes.
        /// </summary>
        public static bool IsNotRouting => !IsRouting;

        /// <summary>
        /// Get the opacity for itempart
        /// </summary>
        public double ButtonOpacity
        {
            // Buttons that can't be taken off are drawn at quarter opacity; their text is drawn at
            // half opacity.
            get
            {
                if (AllowTakeoff == false)
                    return 0.25;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Get the opacity for text
        /// </summary>
        public double TextOpacity
        {
            get
            {
                if (AllowTakeoff == false)
                    return 0.5;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Can we choose the service/part button to takeoff, based off of active view, and other button states
        /// </summary>
        public bool AllowTakeoff
        {
            get
            {
                // Needs both the shared CanTakeoff flag and this button's own IsValid.
                if (CanTakeoff && IsValid)
                {
                    return true;
                }
                return false;
            }
        }

        public static bool IsCheckboxEnabled
        {
            get => _isCheckboxEnabled;
            set
            {
                // Shared by all buttons; setting an equal value raises nothing.
                if (_isCheckboxEnabled == value)
                {
                    return;
                }

                _isCheckboxEnabled = value;
                NotifyStaticPropertyChanged("IsCheckboxEnabled");
            }
        }

        public bool IsServiceButton => true;
        public Visibility CheckBoxIsVisible { get; internal set; }
        public abstract ImageSource ButtonImage { get; }
        public abstract override string ToString();
        public string ExclusionCheckboxName { get; protected set; }
        public abstract string ButtonToolTip { get; }
    }

    public class ServiceButton : ServiceButtonBase
    {
        /// <summary>
        /// Indices rather than a live object: each use resolves again, so it sees the current
        /// services list and gets null when its entry is gone.
        /// </summary>
        private readonly FabricationServiceButtonRef _buttonRef;

        /// <summary>
        /// Gets the resolved button from _buttonRef (or null if unresolvable).
        /// </summary>
        private FabricationServiceButton GetResolvedButton()
        {
            return _buttonRef?.GetResolved();
        }

        /// <summary>
        /// Public access to the resolved button for places that need the Revit object.
        /// </summary>
        public FabricationServiceButton fabServiceButton => GetResolvedButton();

        /// <summary>
        /// Leaves _buttonRef null, so this button never resolves: it has no image, reads as not
        /// excluded and stays invalid.
        /// </summary>
        public ServiceButton() { }

        public ServiceButton(int serviceId, int paletteIndex, int buttonIndex)
        {
            _buttonRef = new FabricationServiceButtonRef(serviceId, paletteIndex, buttonIndex);

            var resolved = GetResolvedButton();
            // A resolved button takes its name and validity from Revit; an invalid one is disabled
            // and gets the unsupported tooltip.
            if (resolved != null)
            {
                Name = resolved.Name;
                IsValid = resolved.IsValid();
                IsEnabled = IsValid;
                UnsupportedTooltip = IsValid
                    ? null
                    : Resources.StringUnsupportedContent;
            }
            else
            {
                // Unresolvable indices still get a name built from them; e.g. service 4, palette
                // 1, button 2 gives "Service_4_1_2".
                Name = $"Service_{serviceId}_{paletteIndex}_{buttonIndex}";
                IsValid = false;
                IsEnabled = false;
                UnsupportedTooltip = Resources.StringUnsupportedContent;
            }

            // Adding the indices to the name keeps checkbox names distinct even when two buttons
            // share a display name.
            ExclusionCheckboxName = $"ButtonExclusionCheckbox_{Name}_{serviceId}_{paletteIndex}_{buttonIndex}";
        }

        public bool IsExcludedBtn
        {
            get
            {
                // Unresolved buttons read as not excluded.
                var resolved = GetResolvedButton();
                return resolved != null && resolved.IsExcluded();
            }
            set
            {
                // Does nothing when the button, the user control or its service can't be found, or
                // when the value is unchanged. The notice is raised only after the override has
                // been applied to the service.
                var resolved = GetResolvedButton();
                if (resolved == null)
                    return;

                if (resolved.IsExcluded() == value)
                    return;

                var fab = FabPartUtility.FabUserControl;
                if (fab == null)
                    return;
                var service = fab.m_fabServices?
                    .FirstOrDefault(x => x.ServiceId == resolved.ServiceId);
                if (service == null)
                    return;

                service.OverrideServiceButtonExclusion(
                    resolved.PaletteIndex,
                    resolved.ButtonIndex,
                    value);

                NotifyPropertyChanged(nameof(IsExcludedBtn));
            }
        }

        /// <summary>
        /// Returns null when there is no button, no image, or the conversion doesn't give a
        /// BitmapSource. The GDI bitmap is disposed once converted.
        /// </summary>
        private BitmapSource TryGetBitmapSourceFromResolved(FabricationServiceButton resolved)
        {
            if (resolved == null)
                return null;

            using (var bitmap = resolved.GetImage())
            {
                if (bitmap == null)
                    return null;

                // Use helper to convert bitmap hbitmap to image source
                return FabPartUtility.ChangeBitmapToImageSource(bitmap) as BitmapSource;
            }
        }

        /// <summary>
        /// Resolves and converts on every read, so no image is cached.
        /// </summary>
        public override ImageSource ButtonImage
        {
            get
            {
                var resolved = GetResolvedButton();
                if (resolved == null)
                    return null;

                var allowImage = TryGetBitmapSourceFromResolved(resolved);
                if (allowImage == null)
                    return null;

                // Full colour only when takeoff is allowed and the button is enabled; otherwise
                // the same image is converted to grayscale.
                if (AllowTakeoff && IsEnabled)
                {
                    return allowImage;
                }

                // Produce a gray-scale image for disabled states
                return new FormatConvertedBitmap(
                    allowImage,
                    PixelFormats.Gray32Float,
                    null,
                    0);
            }
        }

        public override string ToString() => Name;

        public override string ButtonToolTip => Name;
    }

    public class ItemFileServiceButton : ServiceButtonBase
    {
        /// <summary>
        /// Source of the name, validity and image; ToString falls back to fixed text when it is
        /// null.
        /// </summary>
        public FabricationItemFile m_itemFile;
        
        public ItemFileServiceButton(FabricationItemFile itemFile)
        {
            m_itemFile = itemFile;
            // Name drops the folder and extension, while ToString and ButtonToolTip return the
            // full identifier.
            Name = Path.GetFileNameWithoutExtension(itemFile.Identifier);
            IsValid = itemFile.IsValid();
            IsEnabled = IsValid;
            UnsupportedTooltip = null;
            if (!IsValid)
                UnsupportedTooltip = Resources.StringUnsupportedContent;
        }

        public override ImageSource ButtonImage
        {
            get
            {
                if (m_itemFile != null)
                {
                    // Uses the same colour-or-grayscale rule as ServiceButton, but built from the
                    // item file's image. Returns null when any step yields nothing.
                    using (Bitmap bitmap = m_itemFile.GetImage())
                    {
                        if (bitmap != null)
                        {
                            var allowImage = FabPartUtility.ChangeBitmapToImageSource(bitmap) as BitmapSource;
                            if (allowImage != null)
                            {
                                if (AllowTakeoff && IsEnabled)
                                {
                                    return allowImage;
                                }
                                else
                                {
                                    return new FormatConvertedBitmap(
                                        allowImage,
                                        PixelFormats.Gray32Float,
                                        null,
                                        0);
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }

        public override string ToString()
        {
            if (m_itemFile != null)
                return m_itemFile.Identifier;
            return "ITEM FILE NAME IS NOT DEFINED";
        }

        public override string ButtonToolTip => m_itemFile.Identifier;
    }

    public class ServiceButtonCondition : INotifyPropertyChanged
    {

        public ServiceButtonCondition() { }
        /// <summary>
        /// An out-of-range index falls back to condition 0; e.g. index 5 on a button with 3
        /// conditions shows condition 0. With a null or unresolvable button nothing is set, so Name
        /// and serviceButton stay null.
        /// </summary>
        public ServiceButtonCondition(ServiceButton sb, int index)
        {
            var fabServiceButton = sb?.fabServiceButton;
            if (fabServiceButton != null)
            {
                var fabServiceButtonCount = fabServiceButton.ConditionCount;

                if (index < 0 || index >= fabServiceButtonCount)
                    index = 0;

                // Display text is the description, a colon, then the name of the chosen condition.
                Name = fabServiceButton.GetConditionDescription(index) + ": "
                       + fabServiceButton.GetConditionName(index);
                conditionIndex = index;
                serviceButton = sb;
            }
        }

        public int conditionIndex { get; set; }
        public ServiceButton serviceButton;

        public ImageSource ConditionImage
        {
            get
            {
                var fabServiceButton = serviceButton?.fabServiceButton;
                if (fabServiceButton != null)
                {
                    var fabServiceButtonCount = fabServiceButton.ConditionCount;
                    // The index is checked again because the live button is resolved anew and may
                    // now have fewer conditions.
                    if (conditionIndex >= 0 && conditionIndex < fabServiceButtonCount)
                    {
                        using (var bitmap = fabServiceButton.GetConditionImage(conditionIndex))
                        {
                            if (bitmap != null)
                            {
                                var imageSource = FabPartUtility.ChangeBitmapToImageSource(bitmap);
                                return imageSource;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Empty when there is no current document, no resolved button or a negative index;
        /// otherwise Revit's size description for the condition.
        /// </summary>
        string getSizeRange()
        {
            var s = "";

            var currentDoc = GlobalInfo.CurrentDoc;

            if (currentDoc != null)
            {
                var sbFab = serviceButton?.fabServiceButton;
                if (sbFab != null && conditionIndex >= 0)
                {
                    s = UIFabricationUtils.GetConditionSizeDescription(currentDoc, sbFab, conditionIndex, null);
                }
            }
            return s;
        }

        public string SizeRange => getSizeRange();

        public string Name { get; set; }

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Separate from ServiceButtonBase.CanTakeoff: conditions keep their own shared flag, and
        /// changing one leaves the other as it is.
        /// </summary>
        static bool _canTakeoff = true;

        private static void NotifyStaticPropertyChanged(string propertyName)
        { if (StaticPropertyChanged != null) StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName)); }
        protected void NotifyPropertyChanged(string propertyName)
        { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        public static bool CanTakeoff
        {
            get => _canTakeoff;
            set
            {
                if (_canTakeoff != value)
                {
                    _canTakeoff = value;
                    NotifyStaticPropertyChanged("CanTakeoff");
                }
            }
        }

        /// <summary>
        /// Depends only on the shared flag, with no per-condition check; changing the flag raises
        /// no instance notice for this property.
        /// </summary>
        public bool AllowTakeoff => CanTakeoff;

        public override string ToString() => Name;
    }

    // Small helper type holder for service -> palette -> button indices.
    internal class FabricationServiceButtonRef
    {
        public int ServiceId { get; }
        public int PaletteIndex { get; }
        public int ButtonIndex { get; }

        public FabricationServiceButtonRef(int serviceId, int paletteIndex, int buttonIndex)
        {
            ServiceId = serviceId;
            PaletteIndex = paletteIndex;
            ButtonIndex = buttonIndex;
        }

        /// <summary>
        /// Attempts to fetch the live FabricationServiceButton from the currently registered services.
        /// Returns null when the service/palette/button entry is not present or invalid.
        /// </summary>
        public FabricationServiceButton GetResolved()
        {
            if (TryResolve(out var button))
                return button;

            return null;
        }

        private bool TryResolve(out FabricationServiceButton button)
        {
            button = null;

            // The services list lives on the user control; without the control, nothing resolves.
            var fabServices = FabPartUtility.FabUserControl?.m_fabServices;
            if (fabServices == null)
                return false;

            // If service ids repeat, the first match is used.
            var service = fabServices.FirstOrDefault(s => s.ServiceId == ServiceId);
            if (service == null)
                return false;

            // Query metadata to ensure indices still exist
            if (!service.IsValidPaletteIndex(PaletteIndex))
                return false;

            // Button validity is checked within the palette, whose index the step above has
            // already confirmed.
            if (!service.IsValidButtonIndex(PaletteIndex, ButtonIndex))
                return false;

            var resolved = service.GetButton(PaletteIndex, ButtonIndex);
            if (resolved == null)
                return false;

            button = resolved;
            return true;
        }
    }
}
