using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace ModelBrowser
{
    /// <summary>
    /// The browser of the save-as-cloud-model dialog, by which the dialog helpers find their window.
    /// </summary>
    public class SaveAsCloudModelBrowser : WebBrowserControl
    {
    }
}
