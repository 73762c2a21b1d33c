using System.Windows.Controls;
using Autodesk.EnergyModelGuide.Application.ViewModels;

namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class SetupLinkedModels : Page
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
    public SetupLinkedModels()
    {
        InitializeComponent();
    }
    #endregion

    // Triggers when a value in the list box is selected (marked with primary UI focus, typically highlighted or slightly darker color scheme)
    private void ListBoxLinkedModels_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The view model command is reached through DataContext, which GetOrCreatePage sets to the
        // shared view model.
        if (DataContext is MainPageViewModel vm && vm.OnLinkedModelSelectionChanged.CanExecute(null))
            vm.OnLinkedModelSelectionChanged.Execute(null);
    }
}
