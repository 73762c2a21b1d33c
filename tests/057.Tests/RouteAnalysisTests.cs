/*
 * Covers the route-analysis add-in end to end. Start-up binds its commands and shows which
 * handlers each command gets. The spatial-grid availability handler is then called with a
 * reflected CanExecuteEventArgs and flips when the document becomes a family. The settings binding
 * lists the model's categories and writes the ignored ones back into RouteAnalysisSettings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using RouteAnalysisUI;
using RouteAnalysisUI.Settings;
using Xunit;

// The add-in's start-up, the availability rule of its route-analysis commands, and the settings the settings
// dialog edits (the dialogs themselves are desktop windows, which do not load here).
public class RouteAnalysisTests
{
    /// <summary>
    /// Walls and doors are plain categories, while door tags do not appear in the settings list
    /// below.
    /// </summary>
    private const string Model = @"{""elements"": [
        {""id"": 10, ""category"": ""OST_Walls"", ""name"": ""Wall""},
        {""id"": 11, ""category"": ""OST_Doors"", ""name"": ""Door""},
        {""id"": 12, ""category"": ""OST_DoorTags"", ""name"": ""Tag""}]}";

    private static UIDocument Open(UIApplication uiApplication)
    {
        // Each call writes its own uniquely named temporary file, so documents from different
        // tests never share a path.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        return uiApplication.OpenAndActivateDocument(path);
    }

    [Fact]
    public void ASpatialGridCommandRunsInAProjectButNotInAFamily()
    {
        var application = new Application();
        Assert.Equal(Result.Succeeded, new RouteAnalysisUIApplication().OnStartup(new UIControlledApplication(application)));
        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        // Start-up binds six commands under this prefix.
        Assert.Equal(6, session.BoundCommands.Count(c => c.StartsWith("ID_ROUTE_ANALYSIS_")));
        // The spatial-grid command has nothing in handler set 1, and its availability handler is
        // taken from set 2 below; the settings command does have a set-1 handler.
        Assert.Empty(session.GetCommandHandlers("ID_ROUTE_ANALYSIS_SPATIAL_GRID", 1));
        Assert.Single(session.GetCommandHandlers("ID_ROUTE_ANALYSIS_SETTINGS", 1));

        var uiApplication = new UIApplication(application);
        Document document = Open(uiApplication).Document;
        var canExecute = (EventHandler<CanExecuteEventArgs>)session.GetCommandHandlers("ID_ROUTE_ANALYSIS_SPATIAL_GRID", 2).Single();
        bool CanExecute()
        {
            // CanExecuteEventArgs has no public constructor, so it is built by reflection around a
            // proxy that carries the active document.
            var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new CanExecuteEventArgsProxy { ActiveDocument = document } }, null);
            canExecute(uiApplication, args);
            return args.CanExecute;
        }

        Assert.True(CanExecute());
        // The same document and handler now answer no, only because the document is marked as a
        // family.
        document.IsFamilyDocument = true;
        Assert.False(CanExecute());
    }

    [Fact]
    public void SettingsListTheModelCategoriesAndSaveTheIgnoredOnes()
    {
        Document document = Open(new UIApplication(new Application())).Document;
        var settings = new RouteAnalysisSettingsBinding(document);

        // Besides the model's wall and door categories the list holds an Imports entry.
        Assert.Equal(new[] { "Imports", "OST_Doors", "OST_Walls" }, settings.Categories.Select(c => c.Name));
        settings.Categories.Single(c => c.Name == "OST_Walls").IsIgnoredByPathOfTravel = true;
        settings.Categories.Single(c => c.Name == "Imports").IsIgnoredByPathOfTravel = true;
        settings.EnableIgnoredCategoryIds = true;
        settings.SaveChanges();

        RouteAnalysisSettings stored = RouteAnalysisSettings.GetRouteAnalysisSettings(document);
        // Imports is not stored as a category id. It becomes the separate IgnoreImports flag, so
        // only the wall id is listed.
        Assert.Equal(new[] { new ElementId(BuiltInCategory.OST_Walls) }, stored.GetIgnoredCategoryIds());
        Assert.True(stored.IgnoreImports);
        Assert.True(stored.EnableIgnoredCategoryIds);
    }
}
