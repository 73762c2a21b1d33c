/*
 * Code-behind for the validation step. Wheel scrolling over the spaces tree is redirected to an
 * enclosing ScrollViewer so the page scrolls instead of the tree. Selecting a tree node asks the
 * shared MainPageViewModel to select the matching elements: one id for a leaf, or the ids of a
 * group's direct children.
 */
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.Weave.Wpf;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TreeViewItem = Autodesk.EnergyModelGuide.Application.Models.TreeViewItem;

namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

/// <summary>
/// Interaction logic for ValidatePage.xaml
/// </summary>
public partial class ValidatePage : Page
{
    #region constructor
    /// <summary
    /// 
    /// 
    /// >
    /// Constructor
    /// </summary>
    /// 
    /// 
    /// <
    public ValidatePage()
    {
        InitializeComponent();
    }
    #endregion

    #region methods for public properties

    #endregion
    #region methods

    #endregion

    #region Validate methods


    #endregion
    #region event handlers
    private void TvSpaces_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // mark as handled so inner control doesn't process it
        e.Handled = true;

        // find parent scrollviewer
        var parentScrollViewer = FindParent<ScrollViewer>(sender as DependencyObject);
        if (parentScrollViewer != null)
        {
            // create and route a new MouseWheelEventArgs to the parent
            var newEventArgs = new MouseWheelEventArgs(
                e.MouseDevice,
                e.Timestamp,
                e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };

            // The new event carries the original delta; if no parent ScrollViewer is found, the
            // wheel input is simply consumed.
            parentScrollViewer.RaiseEvent(newEventArgs);
        }
    }

    private void TvSpaces_TreeViewItemSelected(object sender, RoutedEventArgs e)
    {
        var selectedTreeValue = (sender as TreeView)?.SelectedItem as TreeViewItem;
        // Nodes that are not TreeViewItem models or are flagged as not selectable are ignored.
        if (selectedTreeValue is null || !selectedTreeValue.CanBeSelected)
            return;

        var vm = this.DataContext as MainPageViewModel;
        if (vm is null)
            return;

        // A leaf with a non-zero Id selects just that element; a leaf with Id 0 selects nothing.
        if (selectedTreeValue.Children is not null && selectedTreeValue.Children.Count == 0 && selectedTreeValue.Id != 0)
        {
            vm?.SelectElement([selectedTreeValue.Id]);
            return;
        }

        // A group selects only its direct children's ids, including any that are 0; deeper
        // descendants are not collected, and null Children selects nothing.
        if (selectedTreeValue.Children is not null && selectedTreeValue.Children.Count > 0)
        {
            var ids = selectedTreeValue.Children.Select(x => x.Id).ToList();
            vm?.SelectElement(ids);
        }
    }

    #endregion
}
