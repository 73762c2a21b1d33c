using System.Windows.Controls;

namespace Autodesk.Revit.Addin.Support.View
{
    public interface IContentControlFactory
    {
        /// <summary>
        /// Both flags default to true.
        /// </summary>
        TContentControl CreatePage<TContentControl>(
            object content,
            bool setContent = true,
            bool setDataContext = true) where TContentControl : Page;

        TContentControl CreateControl<TContentControl>(
            object content,
            bool setContent = true,
            bool setDataContext = true) where TContentControl : ContentControl;
    }
}
