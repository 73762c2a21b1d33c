/*
 * Picks the base URL: the staging host only when a web-services instance exists and reports
 * staging, otherwise production.
 */
namespace Autodesk.Revit.AECDMTransmitter
{
    public static class ForgeEndpoints
    {
        public static string GetForgeBaseUrl()
        {
            var instance = AdWebServicesBase.GetInstance();
            bool isStaging = instance?.IsUsingStagingServer() == true;
            
            return isStaging ? "https://developer-stg.api.autodesk.com" : "https://developer.api.autodesk.com";
        }
    }
}
