/*
 * Revit add-in entry point that wires up the geolocation UI. OnStartup creates the command binding
 * and the ApiContextAccessor and subscribes to two application events. The ApplicationInitialized
 * handler fills the static UIApplication, and the ExtendedApiToConfigure handler registers
 * GeolocationUIProvider as the service behind IGeolocationUIProvider. The two static properties
 * are the shared state that the provider and the web page host read. UIApplication stays null
 * until initialization has fired, and OnShutdown unsubscribes and clears everything that OnStartup
 * set up.
 */
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Geolocation.Commands;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.UI.Geolocation
{
    [Autodesk.Revit.Attributes.Journaling(JournalingMode.NoCommandData)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class GeolocationUIApplication : IExternalApplication
    {
        private GeolocationCommandBinding _commandBinding;

        /// <summary>
        /// Static so that the provider and the web page host can reach it without a reference to
        /// this add-in instance; null before ApplicationInitialized and after shutdown.
        /// </summary>
        internal static UIApplication UIApplication { get; private set; }
        internal static ApiContextAccessor ApiContextAccessor { get; private set; }

        public Result OnShutdown(UIControlledApplication application)
        {
            application.ControlledApplication.ExtendedApiToConfigure -= OnExtendedApiToConfigure;
            application.ControlledApplication.ApplicationInitialized -= OnApplicationInitialized;
        
            _commandBinding.OnShutDown();
            _commandBinding = null;

            // The null-conditional call lets shutdown proceed even if the accessor was never
            // created.
            ApiContextAccessor?.Destroy();
            ApiContextAccessor = null;

            UIApplication = null;
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            _commandBinding = new GeolocationCommandBinding(application);

            application.ControlledApplication.ExtendedApiToConfigure += OnExtendedApiToConfigure;
            application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;

            // ActiveAddInId ties the accessor to this add-in; it is destroyed and cleared in
            // OnShutdown.
            ApiContextAccessor = new ApiContextAccessor(application.ActiveAddInId);
            return Result.Succeeded;
        }

        /// <summary>
        /// Callers pass the full manifest name of the resource, namespace included, as
        /// GeolocationHost does for its script.
        /// </summary>
        internal static string GetEmbeddedResourceStr(string resourceName)
        {
            var thisExe = typeof(GeolocationUIApplication).Assembly;
            using (Stream stream = thisExe.GetManifestResourceStream(resourceName!))
            {
                // GetManifestResourceStream returns null when no resource has that exact name, so
                // callers receive null rather than an exception.
                if (stream == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // Only a Revit Application sender is used; any other sender leaves UIApplication
            // unchanged.
            if (sender is not Application revitApplication)
            {
                return;
            }

            UIApplication = new UIApplication(revitApplication);
        }

        // Register the extended API provider for the geolocation UI.This allows other addins to make use of
        // internally exposed apis in this addin to make use of the Revit Geolocation UI.
        private void OnExtendedApiToConfigure(object sender, ExtendedApiToConfigureEventArgs e)
        {
            (sender as Application).AddInternalExtendedApiService<IGeolocationUIProvider, GeolocationUIProvider>();
        }
    }
}
