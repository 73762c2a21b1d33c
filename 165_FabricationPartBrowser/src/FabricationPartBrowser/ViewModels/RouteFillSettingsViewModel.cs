/*
 * Backs the connector-indicator colour settings page, which holds one Revit colour each for plan,
 * towards and away. InitControls must run first: it reads the three colours from
 * UIFabricationUtils and fills each one's colour, its "RGB rrr-ggg-bbb" label and its WPF preview
 * brush. Each click command opens a ColorSelectionDialog seeded with the current colour. On
 * confirmation it replaces that colour, label and brush together, so the three stay in step.
 * ClickedOK writes the three colours back through UIFabricationUtils; nothing is stored until
 * then.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FabricationPartBrowser.Analytics;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.WPFFramework;
using System.ComponentModel;
namespace FabricationPartBrowser.ViewModels
{
    public class RouteFillSettingsViewModel : ViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The Revit colours are the values that get saved; the string and brush properties below
        /// are derived from them for display and must be refreshed whenever one changes.
        /// </summary>
        public Autodesk.Revit.DB.Color PlanColor { get; set; }
        public Autodesk.Revit.DB.Color TowardsColor { get; set; }
        public Autodesk.Revit.DB.Color AwayColor { get; set; }

        /// <summary>
        /// The label text shown on a colour button, in the form built by GetButtonColorString; the
        /// setter raises PropertyChanged only when the text actually differs.
        /// </summary>
        private string m_planColorString;
        public string PlanColorString
        {
            get
            {
                return m_planColorString;
            }
            set
            {
                if (m_planColorString != value)
                {
                    m_planColorString = value;
                    NotifyPropertyChanged("PlanColorString");
                }
            }
        }

        private string m_towardsColorString;
        public string TowardsColorString
        {
            get
            {
                return m_towardsColorString;
            }
            set
            {
                if (m_towardsColorString != value)
                {
                    m_towardsColorString = value;
                    NotifyPropertyChanged("TowardsColorString");
                }
            }
        }

        private string m_awayColorString;
        public string AwayColorString
        {
            get
            {
                return m_awayColorString;
            }
            set
            {
                if (m_awayColorString != value)
                {
                    m_awayColorString = value;
                    NotifyPropertyChanged("AwayColorString");
                }
            }
        }

        //Set color to preview color

        private SolidColorBrush m_planBrush;
        /// <summary>
        /// Preview brushes are compared by reference, and GetPreviewColor builds a new brush on
        /// every call, so each assignment from it raises PropertyChanged even when the colour is
        /// unchanged.
        /// </summary>
        public SolidColorBrush PlanBrush
        {
            get
            {
                return m_planBrush;
            }
            set
            {
                if (m_planBrush != value)
                {
                    m_planBrush = value;
                    NotifyPropertyChanged("PlanBrush");
                }
            }
        }

        private SolidColorBrush m_awayBrush;
        public SolidColorBrush AwayBrush {
            get
            {
                return m_awayBrush;
            }
            set
            {
                if (m_awayBrush != value)
                {
                    m_awayBrush = value;
                    NotifyPropertyChanged("AwayBrush");
                }
            }
        }

        private SolidColorBrush m_towardsBrush;
        public SolidColorBrush TowardsBrush
        {
            get
            {
                return m_towardsBrush;
            }
            set
            {
                if (m_towardsBrush != value)
                {
                    m_towardsBrush = value;
                    NotifyPropertyChanged("TowardsBrush");
                }
            }
        }

        /// <summary>
        /// Bound to the three colour buttons; each is wired in the constructor to the matching
        /// handler, and the handler ignores the command parameter.
        /// </summary>
        public ICommand ClickPlanCommand { get; }
        public ICommand ClickTowardsCommand { get; }
        public ICommand ClickAwayCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public RouteFillSettingsViewModel()
        {
            ClickPlanCommand = new DelegateCommand(param => ClickPlanCommandHandler(param));
            ClickTowardsCommand = new DelegateCommand(param => ClickTowardsCommandHandler(param));
            ClickAwayCommand = new DelegateCommand(param => ClickAwayCommandHandler(param));
        }

        /// <summary>
        /// Follows the same pattern as the towards and away handlers, applied to the plan colour.
        /// </summary>
        public void ClickPlanCommandHandler(object param)
        {
            ColorSelectionDialog dialog = new ColorSelectionDialog();

            if (dialog != null)
            {
                dialog.OriginalColor = this.PlanColor;
                // Show blocks until the dialog closes; any result other than Confirmed leaves the
                // colour, label and brush untouched.
                ItemSelectionDialogResult result = dialog.Show();
                if (result == ItemSelectionDialogResult.Confirmed)
                {
                    // The colour is set first because the label and brush on the next two lines
                    // are computed from it.
                    this.PlanColor = dialog.SelectedColor;
                    PlanColorString = GetButtonColorString(this.PlanColor);
                    PlanBrush = GetPreviewColor(this.PlanColor);

                }
            }
        }

        public void ClickTowardsCommandHandler(object param)
        {
            ColorSelectionDialog dialog = new ColorSelectionDialog();

            if (dialog != null)
            {
                dialog.OriginalColor = this.TowardsColor;
                ItemSelectionDialogResult result = dialog.Show();
                if (result == ItemSelectionDialogResult.Confirmed)
                {
                    this.TowardsColor = dialog.SelectedColor;
                    this.TowardsColorString = GetButtonColorString(this.TowardsColor);
                    TowardsBrush = GetPreviewColor(this.TowardsColor);
                }
            }
        }

        public void ClickAwayCommandHandler(object param)
        {
            ColorSelectionDialog dialog = new ColorSelectionDialog();

            if (dialog != null)
            {
                dialog.OriginalColor = this.AwayColor;
                ItemSelectionDialogResult result = dialog.Show();
                if (result == ItemSelectionDialogResult.Confirmed)
                {
                    this.AwayColor = dialog.SelectedColor;
                    this.AwayColorString = GetButtonColorString(this.AwayColor);
                    AwayBrush = GetPreviewColor(this.AwayColor);
                }
            }
        }

        //Get initial values
        public void InitControls()
        {
            // These reads replace any unsaved picks, so calling this again discards changes the
            // user has not confirmed with OK.
            PlanColor = UIFabricationUtils.GetOpenConnectorIndicatorPlanColor();
            TowardsColor = UIFabricationUtils.GetOpenConnectorIndicatorTowardsColor();
            AwayColor = UIFabricationUtils.GetOpenConnectorIndicatorAwayColor();

            PlanColorString = GetButtonColorString(PlanColor);
            AwayColorString = GetButtonColorString(AwayColor);
            TowardsColorString = GetButtonColorString(TowardsColor);

            PlanBrush = GetPreviewColor(PlanColor);
            TowardsBrush = GetPreviewColor(TowardsColor);
            AwayBrush = GetPreviewColor(AwayColor);
        }

        //Clicked Ok
        public void ClickedOK()
        {
            // Persists only the three colours; the labels and brushes are display-only and are not
            // written back.
            UIFabricationUtils.SetOpenConnectorIndicatorPlanColor(PlanColor);
            UIFabricationUtils.SetOpenConnectorIndicatorTowardsColor(TowardsColor);
            UIFabricationUtils.SetOpenConnectorIndicatorAwayColor(AwayColor);
        }

        /// <summary>
        /// Zero-pads each channel to three digits so every label has the same width: for example,
        /// red 5, green 42 and blue 200 give "RGB 005-042-200", and black gives "RGB 000-000-000".
        /// </summary>
        private string GetButtonColorString(Autodesk.Revit.DB.Color color)
        {
            string R_Text;
            // Zero is handled on its own branch because it is below 10 and would otherwise be
            // padded to "000" through the next branch anyway; both paths produce the same text.
            if (color.Red == 0)
            {
                R_Text = "000";
            }
            else if (color.Red < 10)
            {
                R_Text = "00" + color.Red.ToString();
            }
            else if (color.Red < 100)
            {
                R_Text = "0" + color.Red.ToString();
            }
            else
            {
                R_Text = color.Red.ToString();
            }
            string G_Text;
            if (color.Green == 0)
            {
                G_Text = "000";
            }
            else if (color.Green < 10)
            {
                G_Text = "00" + color.Green.ToString();
            }
            else if (color.Green < 100)
            {
                G_Text = "0" + color.Green.ToString();
            }
            else
            {
                G_Text = color.Green.ToString();
            }
            string B_Text;
            if (color.Blue == 0)
            {
                B_Text = "000";
            }
            else if (color.Blue < 10)
            {
                B_Text = "00" + color.Blue.ToString();
            }
            else if (color.Blue < 100)
            {
                B_Text = "0" + color.Blue.ToString();
            }
            else
            {
                B_Text = color.Blue.ToString();
            }
            // The three padded channels are joined with hyphens after an "RGB " prefix.
            return "RGB " + R_Text + "-" + G_Text + "-" + B_Text;
        }

        //Create a preview brush from the color
        private SolidColorBrush GetPreviewColor(Autodesk.Revit.DB.Color color)
        {
            // The brush colour is fully opaque, because FromRgb sets alpha to 255.
            Brush brush = new SolidColorBrush(AssignColorFrom(color));
            return brush as SolidColorBrush;
        }

        private System.Windows.Media.Color AssignColorFrom(Autodesk.Revit.DB.Color fromColor)
        {
            // Maps the Revit channels one to one onto a WPF colour; both use 0 to 255 per channel,
            // so no scaling is needed.
            return System.Windows.Media.Color.FromRgb(fromColor.Red, fromColor.Green,
              fromColor.Blue);
        }

    }
}
