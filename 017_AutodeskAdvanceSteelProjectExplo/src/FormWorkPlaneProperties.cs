/*
 * Builds, in code, a fixed-size dialog with name and altitude boxes, a link-method combo and OK,
 * filled from the arguments. disableName disables both boxes; disableButton disables OK; the combo
 * stays editable. After OK, the caller reads the three properties.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// Shows a work plane's name, altitude and link method; OK accepts the edits. The name and OK can be
    /// disabled, for planes that are shown for information only.
    /// </summary>
    public class FormWorkPlaneProperties : Window
    {
        private readonly TextBox nameBox = new TextBox { Margin = new Thickness(5), MinWidth = 180 };
        private readonly TextBox altitudeBox = new TextBox { Margin = new Thickness(5) };
        private readonly ComboBox linkBox = new ComboBox { Margin = new Thickness(5) };
        private readonly double initialAltitude;

        public FormWorkPlaneProperties(string workPlaneName, double altitude, bool disableName, bool disableButton, LinkMethod linkMethod)
        {
            Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringWorkPlanes, "Work planes"));
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            initialAltitude = altitude;
            nameBox.Text = workPlaneName;
            nameBox.IsEnabled = !disableName;
            // Shown in the current culture, so the same culture parses it back; for example, 2.5
            // appears as "2,5" where the comma is the decimal mark.
            altitudeBox.Text = altitude.ToString(CultureInfo.CurrentCulture);
            altitudeBox.IsEnabled = !disableName;
            linkBox.Items.Add(LinkMethod.kByWcsZAxis);
            linkBox.Items.Add(LinkMethod.kByWcsXOYPlane);
            linkBox.SelectedItem = linkMethod;
            Button ok = new Button { Content = Utils.ReadPrompt(Strings.StringOK, "OK"), IsDefault = true, IsEnabled = !disableButton, Margin = new Thickness(5), MinWidth = 75 };
            // Unlike the group dialog, OK does no check, so any text is accepted, empty included.
            ok.Click += (s, e) => DialogResult = true;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(nameBox);
            panel.Children.Add(altitudeBox);
            panel.Children.Add(linkBox);
            panel.Children.Add(ok);
            Content = panel;
        }

        public string WorkPlaneName
        {
            get { return nameBox.Text; }
        }

        /// <summary>The altitude typed; the one given when the text is not a number.</summary>
        public double WorkPlaneAltitude
        {
            get
            {
                double value;
                // NumberStyles.Float allows a sign, an exponent and surrounding spaces but no
                // thousands separators, so "1e3" gives 1000 while "1,000" under en-US falls back.
                return double.TryParse(altitudeBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : initialAltitude;
            }
        }

        public LinkMethod WorkPlaneLinkMethod
        {
            // With nothing selected, SelectedItem is null and the pattern fails, so kByWcsZAxis is
            // returned.
            get { return linkBox.SelectedItem is LinkMethod m ? m : LinkMethod.kByWcsZAxis; }
        }
    }
}
