/*
 * Route analysis settings dialog whose controls bind to a RouteAnalysisSettingsBinding built from
 * the document, alongside a fixed list of obstacle descriptions. OK first makes every bound text
 * box push its text and validate, then requires the top offset to be above the bottom offset, and
 * only then saves and closes. Revit application exceptions raised by saving are shown and the
 * dialog stays open. Cancel just closes, since edits live only in the binding object. The category
 * list offers check all or none, Space toggling a row's check box, and spreading one check change
 * to every selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;

namespace RouteAnalysisUI.Settings
{
    public partial class RouteAnalysisSettingsDialog : SettingsDialog
    {
        private RouteAnalysisSettingsBinding m_settings = null;

        public RouteAnalysisSettingsDialog(Document doc)
            : base(doc)
        {
            InitializeComponent();
            UIApplication uiApplication = new UIApplication(doc.Application);
            SetParent(uiApplication.MainWindowHandle);

            // LengthUnitConverter keeps the document in a static property, which the base
            // constructor also assigns.
            Converters.LengthUnitConverter.Document = doc;

            m_settings = new RouteAnalysisSettingsBinding(doc);
            DataContext = m_settings;

            var obstacleList = new List<Obstacle>();
            obstacleList.Add(new Obstacle { Description = Properties.Resources.StringHiddenElements });
            obstacleList.Add(new Obstacle { Description = Properties.Resources.StringDemolishedElements });
            obstacleList.Add(new Obstacle { Description = Properties.Resources.StringUnderlayElements });
            // These entries are only displayed, and nothing reads them back when saving.
            icDefaultIgnoredObstacles.ItemsSource = obstacleList;
        }

        private void DisplayError(string errorMsg, string msgDetails)
        {
            TaskDialog dialog = new TaskDialog(Properties.Resources.StringRevit);
            dialog.MainInstruction = errorMsg;
            dialog.TitleAutoPrefix = false;
            // Details are optional, and OK_Click passes null for exception messages, so only the
            // main instruction is shown.
            if (!string.IsNullOrEmpty(msgDetails))
            {
                dialog.MainContent = msgDetails;
            }
            dialog.Show();
        }

        /*
        * This method is logically modeled after MFC CDataExchange::Setup.
        * But there's no UpdateData done here, since dataContext
        * already gets updated when values change.
        * 
        * Returns true if successful, false otherwise.
        */
        private bool DoDataExchange()
        {
            // If there are any child TextBox controls with a bound
            // Text property, they need to have their binding source updated.
            // Otherwise, validation errors won't be shown, and values
            // might not be updated in the model.
            foreach (System.Windows.Controls.TextBox textBox in WindowsUtils.FindVisualChildren<System.Windows.Controls.TextBox>(this))
            {
                BindingExpression bindingExpression = textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();

                    if (bindingExpression.HasValidationError)
                    {
                        var error = bindingExpression.ValidationError;
                        var errorMsg = (string)error.ErrorContent;
                        DisplayError(Properties.Resources.StringInvalidZoneSettings, errorMsg);
                        textBox.Focus();
                        return false;
                    }
                }
            }

            // This runs after the text boxes have updated the model, and equal offsets also fail,
            // so top 4 with bottom 4 is rejected.
            if (m_settings.AnalysisZoneTopOffset <= m_settings.AnalysisZoneBottomOffset)
            {
                DisplayError(Properties.Resources.StringInvalidZoneSettings, Properties.Resources.StringInvalidZoneDetails);
                topOffsetTextBox.Focus();
                return false;
            }

            return true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Do final validation and exchange of settings (if changed).
                if (!DoDataExchange())
                {
                    return;
                }

                // SaveChanges writes nothing when no value differs, and Close is reached only
                // after it returns, so a thrown exception keeps the dialog open.
                m_settings.SaveChanges();
                Close();
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                DisplayError(ex.Message, null);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
     
        private void ListViewItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space)
            {
                return;
            }

            // Find the ListViewItem for the source (could be the ListViewItem)
            ListViewItem containerItem = sender as ListViewItem;
            if (containerItem == null)
            {
                return;
            }

            CheckBox checkBox = FindListViewItemCheckbox(containerItem);
            if (checkBox == null)
            {
                return;
            }

            // The current state is flipped, and an indeterminate box becomes unchecked.
            bool isChecked = checkBox.IsChecked.HasValue ? !checkBox.IsChecked.Value : false;
            checkBox.Focus();
            checkBox.IsChecked = isChecked;
            // Marking the event handled stops the list from processing Space further.
            e.Handled = true;
        }

        private CheckBox FindListViewItemCheckbox(ListViewItem item)
        {
            if (item == null)
            {
                return null;
            }

            // The check box is found by its XAML name inside the item's visual tree.
            CheckBox checkBox = FindControl<CheckBox>(item, "CategoryCheckControl");
            return checkBox;
        }

        /// <summary>
        /// A depth-first search of the visual tree returns the first control of type T whose Name
        /// matches. It returns null for a null root, an empty name or no match.
        /// </summary>
        private T FindControl<T>(DependencyObject root, string name) where T : Control
        {
            if (root == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (root is T)
            {
                T control = (T)root;
                if (name.Equals(control.Name))
                {
                    return control;
                }
            }

            int childCount = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                T result = FindControl<T>(child, name);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            if (m_settings?.Categories != null)
            {
                // Each flag change raises PropertyChanged on its row, so the bound check boxes
                // update without rebuilding the list.
                m_settings.Categories.ForEach(catBinding => catBinding.IsIgnoredByPathOfTravel = true);
            }
        }

        private void CheckNone_Click(object sender, RoutedEventArgs e)
        {
            if (m_settings?.Categories != null)
            {
                m_settings.Categories.ForEach(catBinding => catBinding.IsIgnoredByPathOfTravel = false);
            }
        }

        private void CategoryCheckControl_CheckChanged(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox == null)
            {
                return;
            }

            // Toggle all selected items to the same checked value
            if (CategoryList.SelectedItems.Contains(checkBox.DataContext))
            {
                var isChecked = checkBox.IsChecked;
                // An indeterminate box leaves the selected rows unchanged.
                if (isChecked.HasValue)
                {
                    foreach (CategoryBinding catBinding in CategoryList.SelectedItems)
                    {
                        catBinding.IsIgnoredByPathOfTravel = isChecked.Value;
                    }
                }
            }
        }

        private void OffsetTextBox_TextChanged(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)sender;
            BindingExpression bindingExpression = textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            if (bindingExpression != null)
            {
                // This only validates, so errors show while typing, and the model is updated by
                // DoDataExchange when OK is pressed.
                bindingExpression.ValidateWithoutUpdate();
            }
        }
    }
}
