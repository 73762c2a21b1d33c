/*
 * Dialog for editing the separation distance used for multiple paths. The window is its own
 * DataContext, so the text box binds to SeparationValue. Typing only re-runs validation, and the
 * text is pushed into the property and checked when OK is pressed. OK closes with DialogResult
 * true only when the binding has no validation error and the value is above the minimum, and
 * Cancel closes with false.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using RouteAnalysisUI.Converters;

namespace RouteAnalysisUI.Settings
{
    public partial class MultiplePathsSettingsDialog : SettingsDialog, INotifyPropertyChanged
    {
        private double _separationValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public double SeparationValue
        {
            get => _separationValue;
            set
            {
                // The notification is raised only on a real change, so the binding is not
                // refreshed for equal values.
                if (value != _separationValue)
                {
                    _separationValue = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("SeparationValue"));
                    }
                }
            }
        }

        public MultiplePathsSettingsDialog(Document doc, double separation) : base(doc)
        {            
            InitializeComponent();
            UIApplication uiApplication = new UIApplication(doc.Application);
            SetParent(uiApplication.MainWindowHandle);

            SeparationValue = separation;

            // The initial value is set first, so the binding reads it as soon as the context is
            // attached.
            this.DataContext = this;
        }

        private bool CheckSeparationValue()
        {
            System.Windows.Data.BindingExpression bindingExpression = pft_multiplePathsSeparationValueTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (bindingExpression == null)
            {
                return false;
            }

            // Pushing the text into SeparationValue makes the validation rules run, so the
            // comparison below uses what was typed.
            bindingExpression.UpdateSource();
            if (bindingExpression.HasValidationError)
            {
                var error = bindingExpression.ValidationError;
                var errorMsg = (string)error.ErrorContent;
                Utils.TaskDialogShow(Properties.Resources.MultiplePathsTitle, errorMsg);
                pft_multiplePathsSeparationValueTextBox.Focus();
                return false;
            }

            // Values at or below this bound are rejected, so 1.23 itself fails, and the message
            // shows the bound formatted through LengthUnitConverter.
            var minSeparation = 1.23;
            if (SeparationValue <= minSeparation)
            {
                LengthUnitConverter converter = new LengthUnitConverter();
                var minSeparationValue = converter.FormatValue(minSeparation);
                Utils.TaskDialogShow(Properties.Resources.MultiplePathsTitle, String.Format(Properties.Resources.MultiplePathsSeparationError, minSeparationValue));
                return false;
            }

            return true;
        }

        private void SeparationValueTextBox_TextChanged(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)sender;
            System.Windows.Data.BindingExpression bindingExpression = textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (bindingExpression != null)
            {
                // This only validates the text, so a half-typed value never reaches
                // SeparationValue before OK.
                bindingExpression.ValidateWithoutUpdate();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSeparationValue())
            {
                DialogResult = true;
                Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
