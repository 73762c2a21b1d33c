/*
 * Builds a fixed-size WPF dialog in code: a name box, a list of the folder's item names and an OK
 * button stacked vertically. The OK click checks the trimmed name before accepting, and the caller
 * then reads FolderName, which trims the same way.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autodesk.AdvanceSteel.BuildingStructure;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// A folder's name and the items it holds; OK accepts the name. The name is read-only when the
    /// folder can't be renamed or is checked in to a shared database.
    /// </summary>
    public class FormFolderProperties : Window
    {
        private readonly TextBox nameBox = new TextBox { Margin = new Thickness(5), MinWidth = 180 };

        public FormFolderProperties(FolderCheckOutStatus status, bool lowLevelObject, string folderName, List<string> itemNames, bool canNotBeRenamed)
        {
            Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringNewFolder, "New folder"));
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            nameBox.Text = folderName;
            // The box is editable only when renaming is allowed and the status is kNotConnected or
            // kCheckedOut; any other status disables it even if canNotBeRenamed is false.
            nameBox.IsEnabled = !canNotBeRenamed && (status == FolderCheckOutStatus.kNotConnected || status == FolderCheckOutStatus.kCheckedOut);
            ListBox items = new ListBox { Margin = new Thickness(5), MaxHeight = 200, ItemsSource = itemNames };
            Button ok = new Button { Content = Utils.ReadPrompt(Strings.StringOK, "OK"), IsDefault = true, Margin = new Thickness(5), MinWidth = 75 };
            // A name of "   " trims to "", so DialogResult stays unset and the dialog remains
            // open.
            ok.Click += (s, e) => { if (nameBox.Text.Trim() != "") DialogResult = true; };
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(nameBox);
            panel.Children.Add(items);
            panel.Children.Add(ok);
            Content = panel;
        }

        public string FolderName
        {
            // For " Beams ", this returns "Beams", the same value the OK check tested.
            get { return nameBox.Text.Trim(); }
        }
    }
}
