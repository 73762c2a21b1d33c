using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.ApplicationExtensions
{
  /// <summary>
  /// Application is notified about application events through IExternalDBApplication interface.
  /// See DevGuide: "The Basic Structure of an External Database Server Add-In", "Default Behavior of the Application Class".
  /// </summary>
  internal class ApplicationExtensionsApplication : IExternalDBApplication
  {
    /// <summary>
    /// IExternalDBApplication:OnStartup
    /// </summary>
    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      // Services must be registered in this callback, before any code looks them up.
      application.ExtendedApiToConfigure += ConfigureExtendedApi;
      // Delivery starts only once the application is ready, not during startup.
      application.ApplicationInitialized += HandleApplicationInitialized;

      return ExternalDBApplicationResult.Succeeded;
    }

    /// <summary>
    /// IExternalDBApplication:OnShutdown
    /// </summary>
    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      // The hub was registered during ExtendedApiToConfigure, so it can be looked up here; the
      // cast assumes the registered type is InternalMessageCenter.
      var services = application.GetInternalExtendedApiService<IInternalMessageCenter>();
      var center = services as InternalMessageCenter;
      // Stop needs Start to have run first, because the delivery task is null until
      // ApplicationInitialized fires.
      center.Stop();

      return ExternalDBApplicationResult.Succeeded;
    }

    /// <summary>
    /// ExtendedApiToConfiguire callback
    /// </summary>
    private void ConfigureExtendedApi(object sender, ExtendedApiToConfigureEventArgs args)
    {
      // Fake the true case and return an InternalMessageCenter service
      (sender as Application).AddInternalExtendedApiService<IInternalMessageCenter, InternalMessageCenter>();

      // Fake the true case and return an HttpStatusCodeToExceptionMapper service
      (sender as Application).AddInternalExtendedApiService<IHttpStatusCodeToExceptionMapper, HttpStatusCodeToExceptionMapper>();
    }

    /// <summary>
    /// ApplicationInitialized callback
    /// </summary>
    private void HandleApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
    {
      // The cast to Application assumes the sender is the application that raised the event.
      var services = (sender as Application).GetInternalExtendedApiService<IInternalMessageCenter>();
      var center = services as InternalMessageCenter;
      center.Start();
    }
  }
}
