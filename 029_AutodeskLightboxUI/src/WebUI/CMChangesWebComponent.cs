/*
 * Describes the "cmchanges" web component, whose start page is cmchanges.html. Its version string
 * depends on a flag given to the constructor.
 */
using Autodesk.Revit.WebUI;
using Autodesk.Revit.DB;

namespace Autodesk.LightboxUI.WebUI
{
    internal class CMChangesWebComponent : WebUIComponentBase
    {
        private bool UseBetaVersion { get; set; }

        public CMChangesWebComponent(IWebUIConfigurationProvider config, bool bUseBetaVersion = false) : base(config)
        {
            UseBetaVersion = bUseBetaVersion;
        }

        public override string Version
        {
            get
            {
                // Yields "v1-beta" when the constructor flag was true and "v1" otherwise; the flag
                // defaults to false.
                return UseBetaVersion ? "v1-beta" : "v1";
            }
        }

        public override string Name
        {
            get
            {
                return "cmchanges";
            }
        }

        public override string StartPage
        {
            get
            {
                return "cmchanges.html";
            }
        }
    }

}
