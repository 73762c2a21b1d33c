using System.Linq;

namespace Autodesk.Revit.WebUI
{
   /// <summary>
   /// Revit custom implementation of the WebUI configuration service locator.
   /// Gets Web UI HTML resource locations from the app.config file.
   /// </summary>
   public class RevitWebUIConfigurationProvider : IWebUIConfigurationProvider
   {
      public RevitWebUIConfigurationProvider()
      {
      }

      public virtual string GetBaseUri()
      {
         // Null when the host config was not loaded or the key is missing.
         var baseuri = ConfigurationHelper.Instance.Settings?["WebUIBaseUri"]?.Value;
         return baseuri;
      }
   }
}
