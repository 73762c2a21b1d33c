/*
 * Contract for placing, showing, hiding and removing site-analysis controls in a WPF Grid,
 * checking status, reloading and signalling scenario changes.
 */
namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
    internal interface ISiteAnalysisConnection
    {
        void InitControls(System.Windows.Controls.Grid parent);
        void RemoveControls(System.Windows.Controls.Grid parent);
        void ShowControls();
        void HideControls();
        void CalculateStatus();
        void ReloadIfNeeded();
        void FireScenarioChangedEvent();
    }
}
