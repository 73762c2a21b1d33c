/*
 * Builds the route-fill settings panel, then has the shared route-fill view model initialise its
 * controls.
 */
using FabricationPartBrowser.ViewModels;
using System.Windows.Controls;

namespace FabSettings
{
  public partial class FabPartRouteFillSettingsUserControl : UserControl
  {
    public FabPartRouteFillSettingsUserControl()
    {
      InitializeComponent();

      ViewModelStore.Instance.RouteFillSettingsViewModel.InitControls();
    }
  }
}
