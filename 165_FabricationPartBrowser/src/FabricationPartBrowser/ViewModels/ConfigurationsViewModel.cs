/*
 * Fills the configuration choices and the loaded and unloaded service lists from a document, then
 * lets Add and Remove move services between the two lists. InitControls starts by calling CleanUp,
 * so it can be called again for a new document. Entry zero of AllConfigurations is always a blank
 * entry, which acts as the fallback when the model has no configuration. Service rows carry a Used
 * flag, and Move reads it to refuse unloading a service that is in use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.WPFFramework;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.ViewModels
{
    /// <summary>
    /// The settings dialog's configuration tab: the configurations this machine can reach (the model's own first
    /// found, else shown as not found), and the model's services split into loaded and unloaded lists that the
    /// Add and Remove buttons move services between. The lists are applied when the dialog is confirmed.
    /// </summary>
    public class ConfigurationsViewModel : ViewModel, INotifyPropertyChanged
    {
        private Document m_doc;
        private ConfigurationEntry m_selectedConfig;

        /// <summary>
        /// Entries are disposed in CleanUp, so this list owns them.
        /// </summary>
        public ObservableCollection<ConfigurationEntry> AllConfigurations { get; } = new ObservableCollection<ConfigurationEntry>();
        public ConfigurationEntry CurrentConfig { get; private set; }
        public ObservableCollection<Service> LoadedServices { get; } = new ObservableCollection<Service>();
        public ObservableCollection<Service> UnloadedServices { get; } = new ObservableCollection<Service>();
        public Service SelectedLoadedService { get; set; }
        public Service SelectedUnloadedService { get; set; }

        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }

        public ConfigurationsViewModel()
        {
            // Adding is never blocked; only Remove passes unloading = true, so only Remove checks
            // Used.
            AddCommand = new DelegateCommand(param => Move(SelectedUnloadedService, UnloadedServices, LoadedServices, false));
            RemoveCommand = new DelegateCommand(param => Move(SelectedLoadedService, LoadedServices, UnloadedServices, true));
        }

        public ConfigurationEntry SelectedConfig
        {
            get => m_selectedConfig;
            // Equality here is by reference, and setting the same entry again raises no
            // notification.
            set { if (value == m_selectedConfig) return; m_selectedConfig = value; NotifyPropertyChanged(nameof(SelectedConfig)); }
        }

        public void InitControls(Document doc, FabricationConfiguration fabConfig, Window dialog)
        {
            CleanUp();
            m_doc = doc;
            // The blank entry goes in first, so it sits at index 0, which is the fallback used
            // below.
            AllConfigurations.Add(new ConfigurationEntry());
            // Current is null when the document has no configuration, and then no entry is
            // matched.
            FabricationConfigurationInfo current = fabConfig?.GetFabricationConfigurationInfo();
            foreach (FabricationConfigurationInfo info in FabricationConfiguration.GetAllFabricationConfigurations(doc.Application))
            {
                var entry = new ConfigurationEntry(info);
                AllConfigurations.Add(entry);
                // A match needs both Name and CloudId, and only the first match is kept because
                // CurrentConfig must still be null.
                if (current != null && CurrentConfig == null && info.Name == current.Name && info.CloudId == current.CloudId)
                    CurrentConfig = entry;
            }
            if (current != null && CurrentConfig == null)
            {
                // This entry is built from the name alone, so it stays valid after current is
                // disposed below.
                CurrentConfig = new ConfigurationEntry(current.Name);
                AllConfigurations.Add(CurrentConfig);
            }
            // Reached only when the model has no configuration; the blank entry becomes the
            // current one.
            CurrentConfig ??= AllConfigurations[0];
            current?.Dispose();
            // The selection starts on the model's own configuration.
            SelectedConfig = CurrentConfig;
            ReadServices(fabConfig);
        }

        /// <summary>The model's configuration changed at its source: its services are read again.</summary>
        public void UpdateCurrentConfig()
        {
            if (m_doc == null)
                return;
            ReadServices(FabricationConfiguration.GetFabricationConfiguration(m_doc));
        }

        private void ReadServices(FabricationConfiguration fabConfig)
        {
            LoadedServices.Clear();
            UnloadedServices.Clear();
            if (fabConfig == null)
                return;
            // Loaded ids go into a set so each service's membership is checked in constant time.
            var loaded = new HashSet<int>(fabConfig.GetAllLoadedServices().Select(x => x.ServiceId));
            foreach (FabricationService service in fabConfig.GetAllServices().OrderBy(x => x.Name))
            {
                var item = new Service(service.ServiceId, service.Name, loaded.Contains(service.ServiceId), service.PartTemplateId);
                // The row goes to LoadedServices or UnloadedServices by its Checked value.
                item.Used = fabConfig.IsServiceUsed(service.ServiceId);
                (item.Checked ? LoadedServices : UnloadedServices).Add(item);
            }
        }

        /// <summary>A service the model uses can't be unloaded.</summary>
        private static void Move(Service service, ObservableCollection<Service> from, ObservableCollection<Service> to, bool unloading)
        {
            // A null selection, or a service that is not in the source list, does nothing.
            if (service == null || !from.Contains(service) || (unloading && service.Used))
                return;
            from.Remove(service);
            to.Add(service);
        }

        public void CleanUp()
        {
            // Entries are disposed before the list is cleared, because Clear alone would leave
            // them undisposed.
            foreach (ConfigurationEntry entry in AllConfigurations)
                entry.Dispose();
            AllConfigurations.Clear();
            CurrentConfig = null;
            SelectedConfig = null;
            LoadedServices.Clear();
            UnloadedServices.Clear();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
