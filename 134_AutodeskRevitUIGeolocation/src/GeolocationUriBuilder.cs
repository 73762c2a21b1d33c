/*
 * Builds the app-specific query string for the geolocation web page. Subclasses set Feature in
 * their constructor because the property is init-only.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.UI.Geolocation
{
    internal class GeolocationUriBuilder : OuiUriBuilder
    {
        protected string Feature { get; init; }

        public GeolocationUriBuilder(string appId, string serviceConfiguration):base(appId, serviceConfiguration)
        {}

        protected override string GetAppQueryParams(Application application)
        {
            const int esri_prod_code = 4;
            // Example: with Feature draft-geolocation and a product other than value 4, the result
            // is feature=draft-geolocation&prodcode=RVT&subscriber=true&esri=true.
            string[] queryParams = {
                $"feature={Feature}",
                $"prodcode={(application.Product == (ProductType)esri_prod_code ? "RVTLT" : "RVT")}",
                $"subscriber=true",
                $"esri=true"
            };
            return string.Join("&", queryParams);
        }
    }
}
