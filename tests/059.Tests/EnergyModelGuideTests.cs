/*
 * Exercises the energy model guide through one shared session. Session starts the add-in once and
 * keeps the Application, its proxy and the UIApplication that every test reuses. Open writes the
 * model to a fresh temporary file and makes the plan view active. CanExecute runs every bound
 * availability handler against one args object. The remaining tests call the guide's utilities
 * directly: construction lookup, the glazing limit and the level lookup by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.EnergyModelGuide.Application;
using Autodesk.EnergyModelGuide.Application.Revit;
using Autodesk.EnergyModelGuide.Application.Utils;
using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

// The guide as the host starts it (its command binding and the rule that enables it) and the logic behind its
// wizard's steps: the construction set it reads, the glazing rule, the level lookup.
public class EnergyModelGuideTests : IClassFixture<EnergyModelGuideTests.Session>
{
    /// <summary>
    /// IClassFixture creates one Session for the whole class, so start-up runs once and any change
    /// a test makes to Application is seen by later tests.
    /// </summary>
    public sealed class Session
    {
        public readonly Application Application = new Application();
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            // Start-up must succeed before any test runs, since command handlers exist only after
            // it.
            Assert.Equal(Result.Succeeded, new EnergyModelGuideApplication().OnStartup(new UIControlledApplication(Application)));
        }
    }

    // A construction set offering two exterior walls and one roof.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 2, ""class"": ""Level"", ""name"": ""Level 1""},
        {""id"": 60, ""class"": ""Analysis.MEPBuildingConstruction"", ""name"": ""Building Construction"",
         ""properties"": {""Offered"": {""ExteriorWall"": [""Lightweight"", ""Masonry""], ""Roof"": [""Insulated""]}}}]}";

    private readonly Session m_session;

    public EnergyModelGuideTests(Session session) => m_session = session;

    private Document Open()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = m_session.UIApplication.OpenAndActivateDocument(path).Document;
        // Element 1 is the plan view. It is made the active view so that the guide runs against a
        // view.
        document.ActiveView = (View)document.GetElement(new ElementId(1));
        return document;
    }

    private bool CanExecute(Document document)
    {
        var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
            new object[] { new CanExecuteEventArgsProxy { ActiveDocument = document } }, null);
        // All handlers bound to the command share one args object, so the value read afterwards is
        // whatever the last handler left.
        foreach (EventHandler<CanExecuteEventArgs> handler in m_session.Proxy.GetCommandHandlers("ID_ENERGY_MODEL_GUIDE", 2))
            handler(m_session.UIApplication, args);
        return args.CanExecute;
    }

    [Fact]
    public void TheGuideIsOfferedOnlyWhileEnergyAnalysisIsEnabled()
    {
        Document document = Open();
        Assert.True(CanExecute(document));

        // Energy analysis is switched off on the shared Application.
        m_session.Application.IsEnergyAnalysisEnabled = false;
        try
        {
            Assert.False(CanExecute(document));
        }
        finally
        {
            // It is restored in finally because the Application is shared; otherwise later tests
            // would see the guide disabled.
            m_session.Application.IsEnergyAnalysisEnabled = true;
        }
    }

    [Fact]
    public void SchematicTypesListTheOfferedConstructionsWithTheChosenOne()
    {
        Document document = Open();
        var construction = (MEPBuildingConstruction)document.GetElement(new ElementId(60));
        using (var transaction = new Transaction(document, "choose"))
        {
            transaction.Start();
            // Exterior walls offer Lightweight and Masonry; taking the last makes Masonry current.
            construction.SetBuildingConstruction(ConstructionType.ExteriorWall, construction.GetConstructions(ConstructionType.ExteriorWall).Last());
            transaction.Commit();
        }

        var types = RevitUtils.GetSchematicTypes(document);

        // The offered list keeps both names, while the current one follows the choice made above.
        Assert.Equal(new[] { "Lightweight", "Masonry" }, SchematicTypesUtils.GetSchematicTypesForConstructionType(types, ConstructionType.ExteriorWall));
        Assert.Equal("Masonry", SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(types, ConstructionType.ExteriorWall));
        // The roof offers only Insulated, so Insulated is current without any choice being made.
        Assert.Equal("Insulated", SchematicTypesUtils.GetCurrentSchematicTypeForConstructionType(types, ConstructionType.Roof));
    }

    [Theory]
    [InlineData(95, true)]
    [InlineData(96, false)]
    [InlineData(-1, false)]
    public void GlazingMustStayBetweenNoneAndNinetyFivePercent(int glazing, bool valid)
    {
        // 95 is still valid while 96 and -1 are not, so the upper limit includes 95 and negative
        // values are refused.
        var settings = new FproEnergySettings { ConceptualMassPercentageGlazing = glazing };

        Assert.Equal(valid, settings.IsValid);
    }

    [Fact]
    public void AnUnknownLevelNameIsAnError()
    {
        Document document = Open();

        // The view and the level share the name Level 1, yet the lookup returns the Level element
        // id 2 rather than the view's id 1.
        Assert.Equal(new ElementId(2), EnergySettingsUtils.GetLevelId(document, "Level 1"));
        // A name that matches no level throws rather than returning an empty id.
        Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() => EnergySettingsUtils.GetLevelId(document, "Roof"));
    }
}
