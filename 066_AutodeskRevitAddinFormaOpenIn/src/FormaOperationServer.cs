/*
 * Exposes scenario operations for Revit documents through an external service server: it starts
 * scenario syncs, reports whether a document is tied to a scenario, and counts the scenario's
 * other models by category. Both queries check conditions in the same order: the document is
 * cloud-hosted, the client is not disabled, and an IFormaConnectedUIProvider can be obtained from
 * the document's application. Any exception in a query becomes a debug warning and a false result.
 * SyncWithScenario either runs a SyncWithScenarioWorker at once on the calling thread or hands it
 * to ExternalEventsManager.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using UserInterfaceUtility.Framework.APIHandlers;
using Autodesk.Revit.Addin.FormaOpenIn.UI;

namespace Autodesk.Revit.Addin.FormaOpenIn;

internal class FormaOperationServer : IFormaOperationServer
{
    public static Guid ServerId = new Guid("8DA9A684-176B-4784-A7BE-A4E2C816FD97");

    public Guid GetServerId() => ServerId;

    public ExternalServiceId GetServiceId() => ExternalServices.BuiltInExternalServices.FormaOperationService;

    public string GetName() => "Forma Operation Server";

    public string GetVendorId() => "JALRANIX";

    public string GetDescription() => "Built-in Revit server for operation of FCC.";

    /// <summary>
    /// Null arguments only produce a debug warning; nothing runs and nothing is thrown to the
    /// caller.
    /// </summary>
    public void SyncWithScenario(Document document, SyncWithScenarioData data)
    {
        if (document == null || data == null)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid arguments for SyncWithScenario.");
            return;
        }

        var worker = new SyncWithScenarioWorker(document, data);
        // With SyncImmediately the worker runs inline against Application.UIApp, and any exception
        // it throws is logged and swallowed; otherwise it is passed to ExternalEventsManager and
        // this method does not wait for it.
        if (data.SyncImmediately)
        {
            try
            {
                worker.Execute(Application.UIApp);
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Exception happened during SyncWithScenarioWorker execution: {ex.Message}!");
            }
            return;
        }

        ExternalEventsManager.Instance.Execute(worker);
    }

    public bool IsDocumentConnectedToFormaScenario(Document document)
    {
        if (document == null || !document.IsModelInCloud)
            return false;

        if (Utilities.IsFormaConnectedClientDisabled(document.Application))
            return false;

        try
        {
            var provider = document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (provider == null)
                return false;

            ScenarioBasicInfo scenario = provider.GetActiveScenario(document);
            // Connected means an active scenario exists and carries a non-empty scenario file URN.
            return scenario != null && !string.IsNullOrEmpty(scenario.ScenarioFileUrn);
        }
        catch (Exception ex)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Exception happened during IsDocumentConnectedToFormaScenario: {ex.Message}!");
            return false;
        }
    }

    public bool GetScenarioModelCounts(Document document, out IDictionary<string, int> counts)
    {
        // counts is assigned before any early return, so callers always get a non-null dictionary,
        // which is empty on every false result.
        counts = new Dictionary<string, int>();
        if (document == null || !document.IsModelInCloud)
            return false;

        if (Utilities.IsFormaConnectedClientDisabled(document.Application))
            return false;

        try
        {
            var provider = document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (provider == null)
                return false;

            // A true result can still carry an empty dictionary when the scenario has no cached
            // models yet.
            if (!ScenarioModelCountClassifier.TryCollectAdpModelCounts(document, provider, out Dictionary<string, int> result))
                return false;

            counts = result;
            return true;
        }
        catch (Exception ex)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Exception happened during GetScenarioModelCounts: {ex.Message}!");
            return false;
        }
    }
}
