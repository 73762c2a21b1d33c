/*
 * Wraps a fabrication service button for the part browser. It copies the button's name and
 * validity and builds a unique exclusion checkbox name from its service, group and button indices.
 * Exclusion is read straight from the wrapped button. It is written through the matching service
 * found in the global user control's service list. The image is greyed whenever takeoff is
 * disallowed or the button is disabled.
 */
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using FabricationPartBrowser;

namespace Fabrication
{
    public class ServiceButton : ServiceButtonBase
    {
        //Straight part view bottom panel
        
        #region =============> Properties

        public FabricationServiceButton fabServiceButton;

          /// <summary>
          /// The getter always asks the wrapped button. The setter only acts when the value
          /// differs. It locates the owning service by ServiceId and overrides exclusion at this
          /// button's group and button index, then raises the change notification.
          /// </summary>
          public bool IsExcludedBtn
          {
              get
              {
                  return fabServiceButton.IsExcluded();
              }
              set
              {
                  bool excluded = fabServiceButton.IsExcluded();
                  if (excluded != value)
                  {
                      // When the user control or its service list is absent, the setter returns
                      // without changing anything or notifying.
                      if (FabricationPartBrowser.FabPartUtility.FabUserControl == null
                        || FabricationPartBrowser.FabPartUtility.FabUserControl.m_fabServices == null)
                      {
                          // should not be here, does not handle.
                          return;
                      }

                      FabricationService service = FabricationPartBrowser.FabPartUtility.FabUserControl.m_fabServices.FirstOrDefault(x => x.ServiceId == fabServiceButton.ServiceId);
                      // If no service matches the ServiceId, the request is dropped the same way,
                      // with no notification.
                      if (service == null)
                      {
                          // should not be here, does not handle either.
                          return;
                      }
                      service.OverrideServiceButtonExclusion(fabServiceButton.GroupIndex, fabServiceButton.ButtonIndex, value);
                       NotifyPropertyChanged("IsExcludedBtn");
                  }
              }
          }
        #endregion

        #region ==============Construction
        /// <summary>
        /// This constructor leaves the wrapped button null, so ToString returns the fallback text
        /// and ButtonImage returns null.
        /// </summary>
        public ServiceButton()
        { }
        public ServiceButton(FabricationServiceButton button)
        {
            Name = button.Name;
            fabServiceButton = button;
            IsValid = fabServiceButton.IsValid();
            IsEnabled = (IsValid);
            UnsupportedTooltip = null;
            if (IsValid == false)
                UnsupportedTooltip = FabricationPartBrowser.Properties.Resources.StringUnsupportedContent;

            // Combining name, service id, group index and button index makes the checkbox name
            // distinct per button: name "Round", service 12, group 0, button 3 gives
            // "ButtonExclusionCheckbox_Round_12_0_3".
            string chkName = "ButtonExclusionCheckbox_" + Name;
            chkName += "_" + fabServiceButton.ServiceId;
            chkName += "_" + fabServiceButton.GroupIndex;
            chkName += "_" + fabServiceButton.ButtonIndex;
            ExclusionCheckboxName = chkName;
        }
        #endregion

        #region ================Overrides
        public override ImageSource ButtonImage
        {
            get
            {
                if (fabServiceButton != null)
                {
                    // The bitmap is disposed at the end of the block, so conversion happens inside
                    // it.
                    using (var bmp = fabServiceButton.GetImage())
                    {
                        if (bmp != null)
                        {
                            var bmpsrc = FabricationPartBrowser.FabPartUtility.ChangeBitmapToImageSource(bmp) as System.Windows.Media.Imaging.BitmapSource;
                            if (bmpsrc != null)
                            {
                                if (AllowTakeoff && IsEnabled)
                                    return bmpsrc;
                                // When takeoff is disallowed or the button is disabled, a
                                // Gray32Float copy of the image is returned to show it greyed.
                                return new System.Windows.Media.Imaging.FormatConvertedBitmap(bmpsrc, System.Windows.Media.PixelFormats.Gray32Float, null, 0);
                            }
                        }
                    }
                }
                return null;
            }
        }

        public override string ToString()
        {
            if (fabServiceButton != null)
                return fabServiceButton.Name;
            return "BUTTON NAME IS NOT DEFINED";
        }

        public override string ButtonToolTip
        {
            // Unlike the item file button, the tooltip is just the display name.
            get { return Name; }
        }
        #endregion
    }
}
