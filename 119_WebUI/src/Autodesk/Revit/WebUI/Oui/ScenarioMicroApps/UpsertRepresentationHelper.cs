/*
 * Builds a JSON upsert payload for the active document, holding its title, cloud model reference
 * and Base64-encoded GLB data for buildings and terrain, or returns null when any prerequisite is
 * missing.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaAnalysis;
using System.Text.Json;
using OuiApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps {

internal sealed class UpsertRepresentationHelper {
    public static string GetUpsertRevitRepresentationsPayload(UIApplication uiApp) {
        if (uiApp?.Application == null) return null;

        Autodesk.Revit.DB.Document doc = null;
        // Reading the active document can throw ArgumentException, and that case is treated the
        // same as having no document.
        try {
            doc = uiApp.ActiveUIDocument?.Document;
        } catch (Autodesk.Revit.Exceptions.ArgumentException) {
            doc = null;
        }

        if (doc == null) return null;

        var formaConnectedService = uiApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
        var activeScenario = formaConnectedService?.GetActiveScenario(doc);
        // A missing service, a missing scenario or an empty scenario file URN all end the method
        // with null.
        if (string.IsNullOrEmpty(activeScenario?.ScenarioFileUrn)) {
            return null;
        }

        var representationProvider = uiApp.Application.GetInternalExtendedApiService<IRevitRepresentationGLBProvider>();
        if (representationProvider == null) {
            OuiApplication.PostInHouseDbgWarn("Revit Representation Provider not found!", "Alex Morgan", "10/20/2025");
            return null;
        }

        var upsertModelPayload = new UpsertModelPayload {
            Name = doc.Title,
            SourceReference = doc.GetCloudModelUrn(),
            Representations = new System.Collections.Generic.List<UpsertRepresentationData>()
        };

        // Both GLB fetches block the calling thread until their task completes, building first and
        // then terrain. GetResult rethrows any task exception unwrapped, and it is not caught
        // here.
        var buildingRepresentationData = representationProvider.GetGLBRepresentationAsync(RepresentationType.Blocking).GetAwaiter().GetResult();
        var buildingRepresentationAsBase64 = Convert.ToBase64String(buildingRepresentationData);

        var terrainRepresentationData = representationProvider.GetGLBRepresentationAsync(RepresentationType.Terrain).GetAwaiter().GetResult();
        var terrainRepresentationAsBase64 = Convert.ToBase64String(terrainRepresentationData);

        // An empty byte array encodes to an empty string, so that representation is left out. A
        // model with no terrain data yields a list holding only the building entry.
        if (!string.IsNullOrEmpty(buildingRepresentationAsBase64)) {
            upsertModelPayload.Representations.Add(new UpsertRepresentationData {
                Type = "buildingRepresentation",
                Binary = buildingRepresentationAsBase64,
            });
        }

        if (!string.IsNullOrEmpty(terrainRepresentationAsBase64)) {
            upsertModelPayload.Representations.Add(new UpsertRepresentationData {
                Type = "terrainRepresentation",
                Binary = terrainRepresentationAsBase64,
            });
        }

        return JsonSerializer.Serialize(upsertModelPayload);
    }
}

}
