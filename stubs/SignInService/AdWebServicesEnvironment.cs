// Stand-in for the host's sign-in service: AdWebServicesEnvironment, which sign-in servers the session talks to.
namespace Autodesk.Revit
{
    public enum AdWebServicesEnvironment
    {
        Production,
        Staging,
        FedRAMP,
        /// <summary>The same environment under the name the collaboration code uses.</summary>
        Fedramp = FedRAMP,
        /// <summary>The same environment under the name the web UI code uses.</summary>
        FedRamp = FedRAMP,
        /// <summary>The same environment under the name the profile add-in uses.</summary>
        PROD_FedRAMP_Cloud = FedRAMP
    }
}
