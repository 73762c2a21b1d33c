using System.Threading.Tasks;
using Autodesk.Revit.UI;

namespace UserInterfaceUtility.Framework.UIFrameworkServices
{
    /// <summary>
    /// Opens files dropped on an add-in's page as the host would open files dropped on its window.
    /// </summary>
    public static class DragDropService
    {
        /// <summary>
        /// Each file is opened in the API context; the returned task ends when all have opened.
        /// </summary>
        public static Task openFiles(string[] files)
        {
            var opened = new Task[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];
                opened[i] = ApiUtils.EnsureApiContext(app => app.OpenAndActivateDocument(file));
            }
            return Task.WhenAll(opened);
        }
    }
}
