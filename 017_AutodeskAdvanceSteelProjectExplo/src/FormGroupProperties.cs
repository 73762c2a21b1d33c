/*
 * Builds, in code, a fixed-size dialog that stacks a group-name box, the list of item names and an
 * OK button. When allowEdit is false, the box and OK are both disabled. OK closes the dialog only
 * for a non-blank name, and GroupName returns the trimmed text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>A group's name and the names beside it; OK accepts the name when edits are allowed.</summary>
    public class FormGroupProperties : Window
    {
        private readonly TextBox nameBox = new TextBox { Margin = new Thickness(5), MinWidth = 180 };

        public FormGroupProperties(bool allowEdit, string groupName, List<string> itemNames)
        {
            Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create new group"));
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            nameBox.Text = groupName;
            nameBox.IsEnabled = allowEdit;
            ListBox items = new ListBox { Margin = new Thickness(5), MaxHeight = 200, ItemsSource = itemNames };
            Button ok = new Button { Content = Utils.ReadPrompt(Strings.StringOK, "OK"), IsDefault = true, IsEnabled = allowEdit, Margin = new Thickness(5), MinWidth = 75 };
            // Setting DialogResult closes the dialog. A whitespace-only name such as "  " trims to
            // empty and leaves the dialog open.
            ok.Click += (s, e) => { if (nameBox.Text.Trim() != "") DialogResult = true; };
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(nameBox);
            panel.Children.Add(items);
            panel.Children.Add(ok);
            Content = panel;
        }

        public string GroupName
        {
            get { return nameBox.Text.Trim(); }
        }
    }
}
