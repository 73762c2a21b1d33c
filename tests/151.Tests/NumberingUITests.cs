/*
 * Starts the numbering add-in against a host application once for the whole class, then checks
 * what it registers and how its helpers behave on a small door model. Session creates the
 * Application, the UI proxy and the UIApplication, and runs OnStartup; xUnit shares that one
 * instance with every test through IClassFixture. Each test that needs a model calls Open, which
 * writes the JSON model to its own temp file and activates it, so tests never share a document.
 * CanExecute reaches the command handlers that startup bound through the proxy and returns the
 * availability they leave.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.NumberingUI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Xunit;

// The add-in as the host starts it: OnStartup binds the host's two numbering commands and registers its dialog
// callback as the numbering UI service's server. A command takes one binding a process, so it starts once.
public class NumberingUITests : IClassFixture<NumberingUITests.Session>
{
    /// <summary>
    /// Built once for the class by xUnit; its constructor is the only place OnStartup runs.
    /// </summary>
    public sealed class Session
    {
        public readonly Application Application = new Application();
        /// <summary>
        /// CanExecute reads the handlers bound to each command through this proxy.
        /// </summary>
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            // The startup result is asserted inside the fixture, so a failed startup fails every
            // test in the class before any of them runs.
            Assert.Equal(Result.Succeeded, new NumberingUIApp().OnStartup(new UIControlledApplication(Application)));
        }
    }

    // Doors 11 and 12 in room 101, door 13 in room 102, window 14 numbered by no template.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 11, ""category"": ""OST_Doors"", ""name"": ""D1"", ""parameters"": {""ROOM_NUMBER"": ""101""}},
        {""id"": 12, ""category"": ""OST_Doors"", ""name"": ""D2"", ""parameters"": {""ROOM_NUMBER"": ""101""}},
        {""id"": 13, ""category"": ""OST_Doors"", ""name"": ""D3"", ""parameters"": {""ROOM_NUMBER"": ""102""}},
        {""id"": 14, ""category"": ""OST_Windows"", ""name"": ""W1""},
        {""id"": 40, ""class"": ""NumberingSchema"", ""name"": ""Doors by room"",
         ""properties"": {""CategoryNames"": [""OST_Doors""], ""OutputParameter"": ""ALL_MODEL_MARK"", ""PartitioningParameters"": [""ROOM_NUMBER""]}}]}";

    private readonly Session m_session;

    public NumberingUITests(Session session) => m_session = session;

    /// <summary>
    /// Returns a newly opened document whose active view is the "Level 1" plan.
    /// </summary>
    private Document Open()
    {
        // A fresh GUID name per call keeps each test's model file and document apart from the
        // others.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = m_session.UIApplication.OpenAndActivateDocument(path).Document;
        // Element 1 is the ViewPlan in the model, so the cast holds; the command checks receive
        // this document as their active document.
        document.ActiveView = (View)document.GetElement(new ElementId(1));
        return document;
    }

    private bool CanExecute(string command, Document document)
    {
        // The CanExecuteEventArgs constructor is not public, so reflection with NonPublic |
        // Instance builds it around a proxy that carries the document under test.
        var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
            new object[] { new CanExecuteEventArgsProxy { ActiveDocument = document } }, null);
        // Every handler gets the same args object, so the returned flag is whatever the last
        // handler to set it left.
        foreach (EventHandler<CanExecuteEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 2))
            handler(m_session.UIApplication, args);
        return args.CanExecute;
    }

    /// <summary>
    /// Wraps each listed id's element in a Reference, keeping the order of the ids.
    /// </summary>
    private static Reference[] References(Document document, params long[] ids) =>
        ids.Select(id => new Reference(document.GetElement(new ElementId(id)))).ToArray();

    [Fact]
    public void StartUpRegistersTheDialogCallbackAsTheNumberingUIServer()
    {
        // The numbering UI service holds a single server, and its active one must be the add-in's
        // callback.
        var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.NumberingUIService);

        Assert.Equal("NumberingUI", service.GetServer(service.GetActiveServerId()).GetName());
        Assert.IsType<Callback>(service.GetServer(service.GetActiveServerId()));
    }

    [Fact]
    public void NumberingOptionsOpenOnlyOnceTheDoorsHoldTheirNumbers()
    {
        Document document = Open();
        // Before any numbering has run, the options command is refused while the partition options
        // command is already available.
        Assert.False(CanExecute("ID_NUMBERING_OPTIONS", document));
        Assert.True(CanExecute("ID_NUMBERING_PARTITION_OPTIONS", document));

        using (var transaction = new Transaction(document, "Number"))
        {
            transaction.Start();
            // Reads every advanced numbering setting and writes the same settings back inside a
            // transaction, which runs the numbering; the test depends on that to fill
            // ALL_MODEL_MARK.
            NumberingSchema.SetAllAdvancedNumberingSchemaSettingsForADocument(document, NumberingSchema.GetAllAdvancedNumberingSchemaSettingsForADocument(document));
            transaction.Commit();
        }

        // The schema partitions by ROOM_NUMBER, so doors 11 and 12 in room 101 get 1 and 2, and
        // door 13 in room 102 starts again at 1.
        Assert.Equal("1 2 1", string.Join(" ", new[] { 11, 12, 13 }.Select(id => document.GetElement(new ElementId(id)).get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString())));
        // Once the marks hold numbers, the options command becomes available.
        Assert.True(CanExecute("ID_NUMBERING_OPTIONS", document));
    }

    [Fact]
    public void SelectedDoorsSharingASequenceAreListedOnce()
    {
        Document document = Open();

        // Window 14 is included although no schema covers its category.
        var infos = Utilities.GetFilteredReferencesInfos(document, References(document, 11, 12, 13, 14));

        // One entry per partition: both doors of room 101 give a single "101" entry, door 13 gives
        // "102", and the window gives none.
        Assert.Equal(new[] { "101", "102" }, infos.Select(i => i.PartitionName));
        // Every remaining entry points to schema 40, the "Doors by room" template.
        Assert.All(infos, i => Assert.Equal(new ElementId(40), i.NumberingSchemaId));
    }

    [Fact]
    public void AwaitModeIsRestoredWhenTheActionThrows()
    {
        // Captures the flag as the action sees it, inside the enforced scope.
        bool seen = false;
        Assert.Throws<InvalidOperationException>(() => Utilities.ExecuteWithEnforcedAwaitMode(() =>
        {
            seen = NumberingSchema.EnforceAwaitMode;
            throw new InvalidOperationException();
        }));

        // Await mode was on while the action ran, and it is off again after the exception has
        // propagated.
        Assert.True(seen);
        Assert.False(NumberingSchema.EnforceAwaitMode);
    }

    [Fact]
    public void ALabelCarriesItsSourcePrefixAndACustomParameterNone()
    {
        Document document = Open();
        var mark = new ElementId(BuiltInParameter.ROOM_NUMBER);

        // A FromRoom parameter is labelled with the "From Room: " prefix, while a Custom one shows
        // only the parameter name.
        Assert.Equal("From Room: ROOM_NUMBER", new NumberingParameter(mark, NumberingParameterType.FromRoom).ParameterToString(document));
        Assert.Equal("ROOM_NUMBER", new NumberingParameter(mark, NumberingParameterType.Custom).ParameterToString(document));
    }
}
