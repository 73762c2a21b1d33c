/*
 * Declares the contract for tracking micro apps by document and URL. A caller registers a show
 * callback and a close callback for a URL, and later show, close, link-test and unregister calls
 * name the same document and URL pair.
 */
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using UserInterfaceUtility;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.WebUI.MicroAppManagement
{
    public delegate Task<bool> ShowMicroapp(string url);

    public delegate Task CloseMicroapp();

    public interface IMicroAppManagementCollector
    {
        void RegisterMicroApp(Document document, string url, ShowMicroapp showMicroappCallback, CloseMicroapp closeMicroappCallback);

        void UnRegisterMicroApp(Document document, string url);

        Task<bool> ShowMicroApp(Document document, string url);

        bool IsLinkForMicroApp(Document document, string url);

        Task CloseMicroApp(Document document, string url);
    }

    public enum MicroAppDisplayStyle
    {
        Panel,
        Modal
    }
}
