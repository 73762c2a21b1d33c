using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.UI
{
    /// <summary>
    /// The host application a panel's work runs against.
    /// </summary>
    internal sealed class RevitExecutionContext
    {
        public RevitExecutionContext(UIApplication uiApplication)
        {
            UIApplication = uiApplication;
        }

        public UIApplication UIApplication { get; }
    }
}
