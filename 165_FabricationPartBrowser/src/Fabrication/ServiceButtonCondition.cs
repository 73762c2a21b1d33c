/*
 * Represents one condition of a service button for the takeoff panel, named as "description: name"
 * and indexed into the button's conditions. A single static takeoff flag is shared by every
 * instance. Changes to it are announced through a static event with a null sender, since there is
 * no instance to send. The condition image and size range are fetched on demand from the wrapped
 * button, and the size range also uses the current document.
 */
using System;
using System.ComponentModel;
using System.Windows.Media; //ImageSource
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using FabricationPartBrowser;

namespace Fabrication
{
    public class ServiceButtonCondition : INotifyPropertyChanged
    {
        /// <summary>
        /// This is shared across all conditions; changing it affects every instance at once.
        /// </summary>
        static bool _canTakeoff = true;
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        //straight part view top left panel takeoff button and connectors
        #region ============================Properties

        //For add-up selction for taking off
        public ServiceButton serviceButton;

        /// <summary>
        /// The sender is null because the change belongs to the type, not to an instance.
        /// </summary>
        static void NotifyStaticPropertyChanged(string propertyName)
        {
            if (StaticPropertyChanged != null)
                StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName));
        }
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                  PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public static bool CanTakeoff
        {
            get { return _canTakeoff; }
            set
            {
                // The event is raised only on an actual change, so setting the same value twice
                // notifies once.
                if (_canTakeoff != value)
                {
                    _canTakeoff = value;
                    NotifyStaticPropertyChanged("CanTakeoff");
                }
            }
        }

          public string Name { get; set; }
          public int conditionIndex{ get; set;}


        //for UI operation
          public bool AllowTakeoff
          {
              get { return CanTakeoff; }
          }
        #endregion

        #region =================================Constrtruction
        public ServiceButtonCondition()
        { }
        public ServiceButtonCondition(ServiceButton sb, int index)
        {
            // With a null button or wrapped button, Name, conditionIndex and serviceButton stay at
            // their defaults.
            if (sb != null && sb.fabServiceButton != null)
            {
                int conditionCount = sb.fabServiceButton.ConditionCount;
                // An out-of-range index falls back to 0: index 5 with 3 conditions becomes 0. With
                // zero conditions, 0 is still used.
                if (index < 0 || index >= conditionCount)
                    index = 0;

                Name = sb.fabServiceButton.GetConditionDescription(index) + ": " + sb.fabServiceButton.GetConditionName(index);
                conditionIndex = index;
                serviceButton = sb;
            }
        }
        #endregion

        #region ====================================Overrides

        public ImageSource ConditionImage
        {
            get
            {
                if (serviceButton != null)
                {
                    FabricationServiceButton str = serviceButton.fabServiceButton;
                    if (str != null)
                    {
                        int conditionCount = str.ConditionCount;
                        // The index is checked again because conditionIndex has a public setter
                        // and may be changed after construction.
                        if (conditionIndex >= 0 && conditionIndex < conditionCount)
                        {
                            using (var bmp = str.GetConditionImage(conditionIndex))
                            {
                                if (bmp != null)
                                {
                                    // Unlike the button images, condition images are never greyed.
                                    var bmpsrc = FabricationPartBrowser.FabPartUtility.ChangeBitmapToImageSource(bmp);
                                    return bmpsrc;
                                }
                            }
                        }
                    }

                }
                return null;
            }
        }

        public string SizeRange
        {
            get
            {
                return getSizeRange();
            }
        }

        string getSizeRange()
        {
            string res = "";

            var doc = FabricationPartBrowser.GlobalInfo.CurrentDoc;
            // Without a current document or a wrapped button, or with a negative index, the size
            // range is an empty string.
            if (doc != null
                && serviceButton != null
                && serviceButton.fabServiceButton != null
                && conditionIndex >= 0
                )
            {
                // A null FormatOptions is passed, with the cast choosing the overload.
                res = UIFabricationUtils.GetConditionSizeDescription(doc, serviceButton.fabServiceButton, conditionIndex, (FormatOptions)null);
            }
            return res;
        }
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }

}
