using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>
    /// The browser's service palette control: the document's loaded services, the one shown, and the buttons of
    /// its palettes. Service buttons resolve their live host buttons against m_fabServices.
    /// </summary>
    public class FabServicesUserControl : UserControl
    {
        public List<FabricationService> m_fabServices;

        public int CurrentServiceId { get; private set; } = -1;

        public ObservableCollection<ServiceButtonBase> Buttons { get; } = new ObservableCollection<ServiceButtonBase>();

        public FabServicesUserControl()
        {
            FabPartUtility.FabUserControl = this;
        }

        /// <summary>Reads the document's loaded services, by name, and shows the given one (or the first).</summary>
        public void InitServices(Document doc, int serviceId)
        {
            FabricationConfiguration config = doc == null ? null : FabricationConfiguration.GetFabricationConfiguration(doc);
            m_fabServices = config == null ? new List<FabricationService>() : config.GetAllLoadedServices().OrderBy(x => x.Name).ToList();
            ShowService(m_fabServices.Any(x => x.ServiceId == serviceId) ? serviceId : (m_fabServices.FirstOrDefault()?.ServiceId ?? -1));
        }

        /// <summary>Lists the shown service's buttons, palette by palette; excluded palettes are left out.</summary>
        public void ShowService(int serviceId)
        {
            CurrentServiceId = serviceId;
            Buttons.Clear();
            FabricationService service = GetCurrentService();
            if (service == null)
                return;
            for (int palette = 0; palette < service.PaletteCount; ++palette)
            {
                if (service.IsPaletteExcluded(palette))
                    continue;
                for (int button = 0; button < service.GetButtonCount(palette); ++button)
                    Buttons.Add(new ServiceButton(serviceId, palette, button));
            }
        }

        public FabricationService GetCurrentService()
        {
            return m_fabServices?.FirstOrDefault(x => x.ServiceId == CurrentServiceId);
        }

        public void UpdateButtonTakeoffDependencies()
        {
            foreach (ServiceButtonBase button in Buttons)
                button.UpdateTakeoffDependencies();
        }
    }
}
