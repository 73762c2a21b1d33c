/*
 * Declares what a microclimate connection offers its callers: a Disabled flag with Enable and
 * Disable, lifecycle steps from Init to Destroy, cleanup of updaters and results, status and
 * reload checks, and events for scenario, full and circle changes.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.MicroAppManagement;
using Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using FormaMicroAppMetadata = Autodesk.Revit.WebUI.Oui.OuiMetadata.FormaMicroAppMetadata;
using GridRowDefinition = System.Windows.Controls.RowDefinition;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Connections
{
    internal interface IMicroclimateConnection
    {
        bool Disabled { get; }
        void Init();
        void ShowControls();
        void Enable();
        void Disable();
        void RemoveUpdaters();
        void ClearResults();
        void Destroy();
        void CalculateStatus();
        void ReloadIfNeeded();
        void FireScenarioChangedEvent();
        void FireEventAllChanged();
        /// <summary>
        /// The same member list as IMLFormaWindConnection, circle-change event included.
        /// </summary>
        void FireEventCircleChanged();
        /// <summary>
        /// Placing, hiding and removing controls all work against a WPF Grid supplied by the
        /// caller.
        /// </summary>
        void InitControls(System.Windows.Controls.Grid parent);
        void HideControls(System.Windows.Controls.Grid parent);
        void RemoveControls(System.Windows.Controls.Grid parent);
    }
}
