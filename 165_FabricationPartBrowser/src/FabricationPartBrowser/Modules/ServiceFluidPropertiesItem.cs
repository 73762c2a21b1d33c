/*
 * Holds one row of fluid settings for a service as bindable properties: service and fluid
 * identity, a temperature with its enabled flag and choices, density and viscosity. Each setter
 * stores its value and raises PropertyChanged with the property's name, and the constructor fills
 * every field through those setters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using FabricationPartBrowser;

namespace FabricationPartBrowser.Modules
{
    public class ServiceFluidPropertiesItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Notices raised while this runs reach no one, since no handler can be attached before
        /// construction finishes. The temperature list is kept by reference.
        /// </summary>
        public ServiceFluidPropertiesItem(
            int id, 
            int serviceId, 
            string serviceName, 
            ElementId fluidId,
            string fluidName,
            string temperature,
            bool temperatureIsEnabled,
            List<string> temperatureDisplayValues,
            string density,
            string viscosity )
        {
            Id = id;
            ServiceId = serviceId;
            ServiceName = serviceName;
            FluidId = fluidId;
            FluidName = fluidName;
            Temperature = temperature;
            TemperatureIsEnabled = temperatureIsEnabled;
            TemperatureDisplayValues = temperatureDisplayValues;
            Density = density;
            Viscosity = viscosity;
        }

        public override string ToString()
        {
            // Wherever the item is turned into text, it shows as its service name.
            return this.ServiceName;
        }

        private int id;

        public int Id
        {
            get { return id; }
            // Every setter raises its notice on each assignment, even when the value is unchanged.
            set { id = value; OnPropertyChanged("Id"); }
        }

        private int serviceId;

        public int ServiceId
        {
            get { return serviceId; }
            set { serviceId = value; OnPropertyChanged("ServiceId"); }
        }

        private string serviceName;

        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; OnPropertyChanged("ServiceName"); }
        }

        private ElementId fluidId;

        public ElementId FluidId
        {
            get { return fluidId; }
            set { fluidId = value; OnPropertyChanged("FluidId"); }
        }

        private string fluidName;

        public string FluidName
        {
            get { return fluidName; }
            set { fluidName = value; OnPropertyChanged("FluidName"); }
        }

        private string temperature;

        public string Temperature
        {
            get { return temperature; }
            set { temperature = value; OnPropertyChanged("Temperature"); }
        }

        private bool temperatureIsEnabled;

        public bool TemperatureIsEnabled
        {
            get { return temperatureIsEnabled; }
            set { temperatureIsEnabled = value; OnPropertyChanged("TemperatureIsEnabled"); }
        }

        private List<string> temperatureDisplayValues;

        public List<string> TemperatureDisplayValues
        {
            get { return temperatureDisplayValues; }
            // Replacing the list raises a notice; changing its contents in place doesn't, since
            // List<string> raises no change events.
            set { temperatureDisplayValues = value; OnPropertyChanged("TemperatureDisplayValues"); }
        }

        private string density;

        public string Density
        {
            get { return density; }
            set { density = value; OnPropertyChanged("Density"); }
        }

        private string viscosity;

        public string Viscosity
        {
            get { return viscosity; }
            set { viscosity = value; OnPropertyChanged("Viscosity"); }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the null check and the call can't cause a call through null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
