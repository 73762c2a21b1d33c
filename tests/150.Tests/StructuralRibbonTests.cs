using System;
using System.IO;
using System.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.StructuralRibbon;
using Autodesk.Windows;
using Xunit;

// The structural ribbon keeps its definitions and first-idling state for the process, as in the host: one session for all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StructuralRibbonTests : IClassFixture<StructuralRibbonTests.Session>
{
    public sealed class Session
    {
        public readonly Application Application = new Application();
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            if (ComponentManager.Ribbon.FindTab("Analyze") == null)
                ComponentManager.Ribbon.Tabs.Add(new RibbonTab { Id = "Analyze", Name = "Analyze", Title = "Analyze" });
            // The host's own tab, which the UI API knows
            UIApplication.RibbonItemDictionary.TryAdd("Analyze", new System.Collections.Generic.Dictionary<string, Autodesk.Revit.UI.RibbonPanel>());
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            Assert.Equal(Result.Succeeded, new Autodesk.Revit.UI.StructuralRibbon.Application().OnStartup(new UIControlledApplication(Application)));
            // What an add-in defines at its start-up (as the results explorer does): a panel on Analyze with a separator between two buttons.
            StructuralRibbonPanel panel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "ignored title", 100);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel.Name, "ResultsExplorer", "Results\nExplorer", 500, "ResultsExplorer.dll", "Explorer.ResultsCmd", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.AddSeparator(Tab.Analyze.ToString(), panel.Name, 450);
            StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel.Name, "AnalyzeInCloud", "Analyze in Cloud", 200, "Cloud.dll", "Cloud.Cmd", imagePath: null, largeImagePath: null);
            StructuralRibbonIntegrator.EnableItem("ResultsExplorer", false);
            Proxy.RaiseIdling(Proxy);
        }
    }

    private readonly Session m_session;

    public StructuralRibbonTests(Session session) => m_session = session;

    private static Autodesk.Windows.RibbonPanel AnalysisPanel() =>
        ComponentManager.Ribbon.FindTab("Analyze").Panels.Single(p => p.Source.Title == "Structural Analysis");

    [Fact]
    public void FirstIdlingBuildsTheAnalyzePanelFromTheDefinitionsInOrder()
    {
        Autodesk.Windows.RibbonPanel panel = AnalysisPanel();

        // Ordered by their order values; the separator between them is kept, the localized title wins.
        Assert.Equal(new[] { "AnalyzeInCloud", "RibbonSeparator", "ResultsExplorer" },
            panel.Source.Items.Select(i => i.Id?.Split('%').Last() ?? i.GetType().Name));
        StructuralRibbonItem explorer = StructuralRibbonIntegrator.GetTabs().FindItem("ResultsExplorer");
        Assert.IsType<PushButton>(explorer.RevitItem);
        Assert.Equal("Explorer.ResultsCmd", ((PushButton)explorer.RevitItem).ClassName);
        // Disabled before the ribbon existed: the stored state is applied when the item is created, with or without a help path.
        Assert.False(explorer.RevitItem.Enabled);

        // A second idling does not build again.
        m_session.Proxy.RaiseIdling(m_session.Proxy);
        Assert.Equal(3, AnalysisPanel().Source.Items.Count);

        StructuralRibbonIntegrator.EnableItem("ResultsExplorer", false);
        Assert.False(explorer.RevitItem.Enabled);
    }

    [Fact]
    public void OptionsDialogHidesTheAnalysisPanelWhenStructuralAnalysisIsOff()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, @"{""elements"": [{""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""}]}");
        m_session.UIApplication.OpenAndActivateDocument(path);
        m_session.Application.IsStructuralAnalysisEnabled = false;
        try
        {
            m_session.Proxy.RaiseEvent("DisplayingOptionsDialog", m_session.Proxy, new DisplayingOptionsDialogEventArgsProxy());
            Assert.True(AnalysisPanel().IsVisible);
            Assert.True(ExternalEvent.RunPending(m_session.UIApplication) >= 1);
            Assert.False(AnalysisPanel().IsVisible);
        }
        finally
        {
            m_session.Application.IsStructuralAnalysisEnabled = true;
        }
    }
}
