/*
 * Hosts the fluid settings panel for one Revit document; once the panel is initialised, the shared
 * fluid view model fills its controls from that document.
 */
using Autodesk.Revit.DB;
using FabricationPartBrowser;
using FabricationPartBrowser.ViewModels;
using System.Windows.Controls;

namespace FabSettings
{
  /// <summary>
  /// Interaction logic for FabServicesFluidSettingsUserControl.xaml
  /// </summary>
  public partial class FabServicesFluidSettingsUserControl : UserControl
  {
    private Document m_doc = null;
    private FabSettingsDialog m_settingsDialog = null;

    public FabServicesFluidSettingsUserControl(Document doc, FabSettingsDialog dlg)
    {
      // The fields are set before InitializeComponent so the document is already present if the
      // Initialized handler runs while the XAML loads.
      m_doc = doc;
      m_settingsDialog = dlg;

      InitializeComponent();
    }

    void UI_Initialized(object sender, System.EventArgs e)
    {
      FabricationConfiguration fabConfig = FabricationConfiguration.GetFabricationConfiguration(m_doc);
      ViewModelStore.Instance.FabServicesFluidSettingsViewModel.InitControls(m_doc);
    }
  }
}
