/*
 * Builds an editable grid with one row per loaded service, holding that service's fluid and
 * temperature, and writes edited rows back into the model's fabrication service settings.
 * InitControls must run before FillServiceFluidPropertiesGrid, because every later step reads the
 * stored document. Each row is subscribed to OnRowChanged, which marks the grid dirty and
 * refreshes the row's derived values. SaveServicesFluidSettingsIfDirty writes back only after a
 * fluid or temperature edit since the last fill or save. Temperatures are matched as strings
 * formatted in the document's units, so a row and a fluid temperature match only when they format
 * identically.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.WPFFramework;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser.Forms
{
    /// <summary>
    /// The settings dialog's fluids tab: one row per loaded service with its fluid and temperature (from the model's
    /// fabrication service settings) and the fluid's density and viscosity at that temperature. A row's temperature
    /// is one of its fluid's tabulated temperatures; a service without a fluid can't take one.
    /// </summary>
    public class FabServicesFluidSettingsViewModel : ViewModel
    {
        private Document m_doc;
        private bool m_isDirty;

        public ObservableCollection<ServiceFluidPropertiesItem> ServiceFluidProperties { get; } = new ObservableCollection<ServiceFluidPropertiesItem>();

        public List<FluidType> Fluids { get; private set; } = new List<FluidType>();

        public void InitControls(Document doc)
        {
            m_doc = doc;
            m_isDirty = false;
        }

        public void FillServiceFluidPropertiesGrid()
        {
            ClearRows();
            if (m_doc == null)
                return;
            // Fluids is replaced on every fill, sorted by name, and is filled even when the
            // configuration turns out to be missing below.
            Fluids = new FilteredElementCollector(m_doc).OfClass(typeof(FluidType)).Cast<FluidType>().OrderBy(x => x.Name).ToList();
            FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(m_doc);
            FabricationServiceSettings settings = FabricationServiceSettings.GetFabricationServiceSettings(m_doc);
            // A missing configuration leaves the grid empty, while a missing settings object still
            // gives rows, all without a fluid.
            if (config == null)
                return;
            // Row ids count 0, 1, 2… in service-name order and are unrelated to ServiceId.
            int id = 0;
            foreach (FabricationService service in config.GetAllLoadedServices().OrderBy(x => x.Name))
            {
                // Without a valid fluid setting the row gets an element id that is not a fluid and
                // an empty temperature, so UpdateFluidValues disables its temperature choice.
                bool hasFluid = settings != null && settings.HasValidFluidSetting(service);
                ElementId fluidId = hasFluid ? settings.GetFluidType(service) : ElementId.InvalidElementId;
                string temperature = hasFluid ? FormatTemperature(settings.GetFluidTemperature(service)) : string.Empty;
                var row = new ServiceFluidPropertiesItem(id++, service.ServiceId, service.Name, fluidId, string.Empty, temperature, false, new List<string>(), string.Empty, string.Empty);
                // The derived values are filled before the handler is attached, so a temperature
                // corrected here does not mark the grid dirty.
                UpdateFluidValues(row);
                row.PropertyChanged += OnRowChanged;
                ServiceFluidProperties.Add(row);
            }
            m_isDirty = false;
        }

        private void OnRowChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two edited inputs count; the derived properties that UpdateFluidValues sets
            // are ignored. If it resets Temperature and that raises this event, the second pass
            // finds the temperature matching and stops.
            if (e.PropertyName != nameof(ServiceFluidPropertiesItem.FluidId) && e.PropertyName != nameof(ServiceFluidPropertiesItem.Temperature))
                return;
            m_isDirty = true;
            UpdateFluidValues((ServiceFluidPropertiesItem)sender);
        }

        /// <summary>Fills a row's fluid name, temperature choices, density and viscosity from its fluid; a temperature
        /// the fluid doesn't list falls back to its first one.</summary>
        private void UpdateFluidValues(ServiceFluidPropertiesItem row)
        {
            // Anything that is not a FluidType leaves fluid null, which gives an empty name, no
            // choices, a disabled temperature and blank density and viscosity.
            FluidType fluid = m_doc.GetElement(row.FluidId) as FluidType;
            List<FluidTemperature> temperatures = fluid?.Temperatures.OrderBy(x => x.Temperature).ToList() ?? new List<FluidTemperature>();
            row.FluidName = fluid?.Name ?? string.Empty;
            row.TemperatureIsEnabled = temperatures.Count > 0;
            row.TemperatureDisplayValues = temperatures.Select(x => FormatTemperature(x.Temperature)).ToList();
            // For example, if the fluid lists 40 and 80 and the row holds 60, there is no match,
            // so the lowest entry, 40, is chosen and written back to the row.
            FluidTemperature current = temperatures.FirstOrDefault(x => FormatTemperature(x.Temperature) == row.Temperature) ?? temperatures.FirstOrDefault();
            if (current != null && FormatTemperature(current.Temperature) != row.Temperature)
                row.Temperature = FormatTemperature(current.Temperature);
            // The false argument formats the value for display rather than for editing.
            row.Density = current == null ? string.Empty : UnitFormatUtils.Format(m_doc.GetUnits(), SpecTypeId.PipingDensity, current.Density, false);
            row.Viscosity = current == null ? string.Empty : UnitFormatUtils.Format(m_doc.GetUnits(), SpecTypeId.PipingViscosity, current.Viscosity, false);
        }

        private string FormatTemperature(double temperature)
        {
            return UnitFormatUtils.Format(m_doc.GetUnits(), SpecTypeId.PipingTemperature, temperature, false);
        }

        /// <summary>Writes each row with a fluid into the model's service settings (inside the dialog's transaction).</summary>
        public void SaveServiceFluidPropertiesGrid(Document doc)
        {
            // Reads the document passed in rather than m_doc, so it can be called with any
            // document.
            FabricationServiceSettings settings = FabricationServiceSettings.GetFabricationServiceSettings(doc);
            FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(doc);
            if (settings == null || config == null)
                return;
            foreach (ServiceFluidPropertiesItem row in ServiceFluidProperties)
            {
                FluidType fluid = doc.GetElement(row.FluidId) as FluidType;
                FabricationService service = config.GetService(row.ServiceId);
                // Rows with no fluid, or with a temperature the fluid does not list, are skipped,
                // so saving never clears a service's fluid.
                FluidTemperature temperature = fluid?.Temperatures.FirstOrDefault(x => FormatTemperature(x.Temperature) == row.Temperature);
                if (service != null && temperature != null)
                    settings.SetFluidTypeAndTemperature(service, fluid.Id, temperature.Temperature);
            }
            m_isDirty = false;
        }

        public void SaveServicesFluidSettingsIfDirty()
        {
            if (m_isDirty && m_doc != null)
                SaveServiceFluidPropertiesGrid(m_doc);
        }

        private void ClearRows()
        {
            // Handlers are detached before the rows are dropped, so discarded rows can no longer
            // mark the grid dirty.
            foreach (ServiceFluidPropertiesItem row in ServiceFluidProperties)
                row.PropertyChanged -= OnRowChanged;
            ServiceFluidProperties.Clear();
        }

        public void CleanUp()
        {
            ClearRows();
            // Until InitControls runs again, a fill yields an empty grid and
            // SaveServicesFluidSettingsIfDirty writes nothing.
            m_doc = null;
            m_isDirty = false;
        }
    }
}
