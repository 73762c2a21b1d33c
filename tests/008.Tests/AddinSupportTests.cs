/*
 * Drives the add-in under test through the host's own UI classes. Each test builds a Session,
 * which starts the add-in, puts it in the host's list of loaded applications and opens a small
 * model described in JSON. The test then works on services, commands, availability checks or the
 * event queue, and calls Shutdown. The static constructor writes three settings files and adds
 * them to TestAddin.SettingsFiles before this class makes any session, so every startup sees the
 * same layers. External events queued by the add-in run only when RunPendingUntil pumps them, much
 * as the host does when idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using UI = Autodesk.Revit.UI;

// The framework's add-in started, run and stopped the way the host does it, with the host's own UI classes.
public class AddinSupportTests
{
    static AddinSupportTests()
    {
        // The GUID in N format (32 hex digits, no dashes) gives each run its own folder, so
        // separate runs do not share settings files.
        string folder = Path.Combine(Path.GetTempPath(), $"008-tests-{Guid.NewGuid():N}");
        Directory.CreateDirectory(folder);
        // Writes the JSON under the given name in that folder and returns the full path, which is
        // the value SettingsFiles stores.
        string Write(string name, string json)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, json);
            return path;
        }
        // Layers in the order registered: a later layer overrides an earlier one, key by key.
        TestAddin.SettingsFiles.Add(("Other", Write("other.json", "{\"Tool\": {\"Name\": \"other\"}}")));
        // A null key puts this layer in the default configuration, the one the adapter's options
        // read. The Other layer sits under its own key, so its Name does not reach the startup
        // line. The startup line shows this Label with the year in place of the placeholder.
        TestAddin.SettingsFiles.Add((null, Write("first.json", "{\"Tool\": {\"Name\": \"first\", \"Colour\": \"red\", \"Label\": \"for {REVITYEAR}\"}}")));
        // This layer sets only Colour, so the default configuration reads Name first, Colour blue
        // and Label from first.json. The startup line is then "first, blue, for 2027".
        TestAddin.SettingsFiles.Add((null, Write("second.json", "{\"Tool\": {\"Colour\": \"blue\"}}")));
    }

    /// <summary>A host session: the add-in started and loaded, a model open.</summary>
    private sealed class Session : IDisposable
    {
        public readonly Application Application = new Application();
        public readonly UI.UIApplication UIApplication;
        public readonly TestAddin Addin = new TestAddin();
        /// <summary>
        /// The result of OnStartup, kept so a test can check that startup succeeded.
        /// </summary>
        public readonly UI.Result StartResult;

        /// <summary>
        /// With loaded false the add-in stays out of the host's loaded list, and
        /// Command_OfAnAddinTheHostHasNotLoadedFails relies on that.
        /// </summary>
        public Session(bool loaded = true)
        {
            UIApplication = new UI.UIApplication(Application);
            // The recorder is static and shared by every session, so it is emptied before startup;
            // otherwise Lines[0] and Lines[1] could hold an earlier session's output.
            TestAddin.Recorder.Lines.Clear();
            TestAddin.Recorder.Dispatched.Clear();
            // Startup runs before the add-in joins the loaded list, which is the order the host
            // uses.
            StartResult = Addin.OnStartup(new UI.UIControlledApplication(Application));
            if (loaded)
                LoadedApplications().Add(Addin);
            // The model's title is Support, and it holds a wall with id 101 and a plan view with
            // id 200; the availability test selects 101.
            string path = Path.Combine(Path.GetTempPath(), $"008-tests-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, "{\"title\": \"Support\", \"elements\": [" +
                "{\"id\": 101, \"category\": \"OST_Walls\", \"name\": \"Wall A\"}, {\"id\": 200, \"class\": \"ViewPlan\", \"name\": \"Level 1\"}]}");
            // Opening makes this the active UI document, whose title the command and event tests
            // expect to be Support.
            UIApplication.OpenAndActivateDocument(path);
        }

        /// <summary>
        /// Tests call this themselves before the session is disposed, because Dispose only takes
        /// the add-in out of the loaded list and does not shut it down.
        /// </summary>
        public UI.Result Shutdown() => Addin.OnShutdown(new UI.UIControlledApplication(Application));

        /// <summary>
        /// Removing the add-in keeps the process-wide list from carrying this session into later
        /// tests.
        /// </summary>
        public void Dispose() => LoadedApplications().Remove(Addin);

        /// <summary>The host's list of started applications, which it fills after each OnStartup.</summary>
        private static ArrayList LoadedApplications()
        {
            // Reads a static field of the host's type through reflection; the true argument makes
            // GetType throw if the type cannot be found, instead of returning null.
            var field = typeof(UI.UIApplication).Assembly.GetType("APIExternalApplications", true).GetField("g_ExternalApplications");
            // The field stays null until something fills it, so an empty list is installed first,
            // and every caller then gets that same list.
            if (field.GetValue(null) == null)
                field.SetValue(null, new ArrayList());
            return (ArrayList)field.GetValue(null);
        }
    }

    /// <summary>Runs the host's pending external events until the task ends, as the host does when idle.</summary>
    private static T RunPendingUntil<T>(UI.UIApplication uiApplication, Task<T> task)
    {
        // Allows the task ten seconds of pumping; each round runs the pending external events and
        // then sleeps 5 ms.
        DateTime until = DateTime.UtcNow.AddSeconds(10);
        while (!task.IsCompleted && DateTime.UtcNow < until)
        {
            UI.ExternalEvent.RunPending(uiApplication);
            Thread.Sleep(5);
        }
        // WaitAsync gives one more second for a task that finished after the last check. A task
        // still running throws TimeoutException, and GetResult rethrows a faulted task's own
        // exception.
        return task.WaitAsync(TimeSpan.FromSeconds(1)).GetAwaiter().GetResult();
    }

    /// <summary>The command data the host hands a command it runs (its constructor is the host's own).</summary>
    private static UI.ExternalCommandData CommandData(Session session, IDictionary<string, string> journal)
    {
        // ExternalCommandData has no public constructor, so Activator creates it through the
        // non-public one; the test then sets the application and the journal dictionary that the
        // command reads and writes.
        var data = (UI.ExternalCommandData)Activator.CreateInstance(typeof(UI.ExternalCommandData), true);
        data.Application = session.UIApplication;
        data.JournalData = journal;
        return data;
    }

    [Fact]
    public void Application_StartsUnderTheHostAndStopsItsQueueOnShutdown()
    {
        using var session = new Session();

        Assert.Equal(UI.Result.Succeeded, session.StartResult);
        Assert.Equal("initialised", TestAddin.Recorder.Lines[0]);
        // The second line comes from the adapter's OnStartup and starts with the year that the
        // version provider reports.
        Assert.StartsWith("started on 2027:", TestAddin.Recorder.Lines[1]);
        // Two resolutions give the same instance, so the add-in's provider holds the queue as a
        // singleton.
        Assert.Same(session.Addin.Services.GetRequiredService<IRevitEventQueue>(), session.Addin.Services.GetRequiredService<IRevitEventQueue>());

        Assert.Equal(UI.Result.Succeeded, session.Shutdown());
        // Lines[^1] is the last line, which the adapter records only after it has stopped the
        // queue.
        Assert.Equal("shut down", TestAddin.Recorder.Lines[^1]);
    }

    [Fact]
    public void Queue_DropsWorkPostedAfterItsShutdown()
    {
        using var session = new Session();
        var queue = session.Addin.Services.GetRequiredService<IRevitEventQueue>();
        // The queue is stopped first, so the Post that follows is expected to be dropped rather
        // than run.
        queue.Shutdown();

        queue.Post((app, ct) => TestAddin.Recorder.Lines.Add("ran"));

        session.Shutdown();
        Assert.DoesNotContain("ran", TestAddin.Recorder.Lines);
    }

    [Fact]
    public void Settings_LaterLayersOverrideEarlierOnesAndKeysKeepTheirOwn()
    {
        using var session = new Session();
        var merger = session.Addin.Services.GetRequiredService<IConfigurationMerger>();

        Assert.Equal("started on 2027: first, blue, for 2027", TestAddin.Recorder.Lines[1]);
        // The Other key builds a configuration from its own layer alone: Name is other, and Colour
        // is null even though the default layers set one.
        IConfigurationRoot other = merger.BuildConfiguration("Other");
        Assert.Equal("other", other["Tool:Name"]);
        Assert.Null(other["Tool:Colour"]);
        Assert.Equal("first", merger.BuildConfiguration(ConfigureBuilderWithJsonOptionsSource.DefaultConfigurationKey)["Tool:Name"]);
        session.Shutdown();
    }

    [Fact]
    public void Settings_KeysAreFoundWhateverTheirCase()
    {
        using var session = new Session();
        var merger = session.Addin.Services.GetRequiredService<IConfigurationMerger>();

        // Configuration keys match without regard to case, so "tool:name" finds the value written
        // under Tool and Name.
        Assert.Equal("other", merger.BuildConfiguration("Other")["tool:name"]);
        session.Shutdown();
    }

    [Fact]
    public void Command_RunsInAScopeAndCarriesItsJournalState()
    {
        using var session = new Session();
        // This journal entry holds the previous run count, 4. The command reads it as its input,
        // adds one and writes 5 back.
        UI.ExternalCommandData data = CommandData(session, new Dictionary<string, string> { ["CommandJournalCounting"] = "4" });
        string message = "";

        UI.Result result = new CountingCommandEntry().Execute(data, ref message, new ElementSet());

        Assert.Equal(UI.Result.Succeeded, result);
        // The message is the string the command returns: the run number and then the title of the
        // active document.
        Assert.Equal("run 5 on Support", message);
        Assert.Equal("5", data.JournalData["CommandJournalCounting"]);
        // The probe is registered as scoped, so Disposed being true shows the command was built in
        // a scope that ended after Execute.
        Assert.True(CountingCommand.LastProbe.Disposed);
        session.Shutdown();
    }

    [Fact]
    public void Command_ThatThrowsStillKeepsItsJournalState()
    {
        using var session = new Session();
        UI.ExternalCommandData data = CommandData(session, new Dictionary<string, string>());
        string message = "";
        // Throw is static, so it is reset in finally; a value left at true would make the later
        // command tests throw.
        CountingCommand.Throw = true;
        try
        {
            Assert.Throws<InvalidOperationException>(() => new CountingCommandEntry().Execute(data, ref message, new ElementSet()));
        }
        finally
        {
            CountingCommand.Throw = false;
        }

        // There was no earlier entry, so the run is 1. The command appended it before throwing,
        // and it still reaches the journal data.
        Assert.Equal("1", data.JournalData["CommandJournalCounting"]);
        Assert.True(CountingCommand.LastProbe.Disposed);
        session.Shutdown();
    }

    [Fact]
    public void Command_OfAnAddinTheHostHasNotLoadedFails()
    {
        using var session = new Session(loaded: false);
        UI.ExternalCommandData data = CommandData(session, new Dictionary<string, string>());
        string message = "";

        // Because the add-in is missing from the loaded list, the entry returns Failed and writes
        // nothing to the journal.
        Assert.Equal(UI.Result.Failed, new CountingCommandEntry().Execute(data, ref message, new ElementSet()));
        Assert.Empty(data.JournalData);
        session.Shutdown();
    }

    [Fact]
    public void Availability_FollowsTheSelection()
    {
        using var session = new Session();
        var availability = new NeedsSelectionAvailability();

        // Nothing is selected yet. The category set is empty, and the add-in's availability check
        // does not use it.
        Assert.False(availability.IsCommandAvailable(session.UIApplication, new CategorySet()));
        // Selecting the wall, id 101, gives the selection one element, which makes the command
        // available.
        session.UIApplication.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { new ElementId(101L) });
        Assert.True(availability.IsCommandAvailable(session.UIApplication, new CategorySet()));
        session.Shutdown();
    }

    [Fact]
    public void EventQueue_RunsWorkWhenTheHostRunsPendingExternalEvents()
    {
        using var session = new Session();
        var queue = session.Addin.Services.GetRequiredService<IScopedRevitEventQueue>();

        // The event is queued and does not run until external events are pumped.
        Task<string> title = queue.ExecuteAsync<TitleEvent, string>(CancellationToken.None);
        // The 50 ms pause shows that, without pumping, the task is still pending.
        Thread.Sleep(50);
        Assert.False(title.IsCompleted);

        Assert.Equal("Support", RunPendingUntil(session.UIApplication, title));
        session.Shutdown();
    }

    [Fact]
    public void EventQueue_HandsAFailureOfPostedWorkToTheDispatcher()
    {
        using var session = new Session();
        var queue = session.Addin.Services.GetRequiredService<IRevitEventQueue>();

        // This work throws on the host's thread, and the failure is expected to go to the
        // registered dispatcher rather than to the caller.
        queue.Post((app, ct) => throw new InvalidOperationException("posted work failed"));
        // A second request is queued and pumped until it completes, and that pumping also runs the
        // failing work.
        RunPendingUntil(session.UIApplication, queue.ExecuteAsync((app, ct) => app.ActiveUIDocument.Document.Title, CancellationToken.None));

        // Exactly one exception reached RecordingExceptionDispatcher, and it is the one thrown
        // above.
        Assert.Equal("posted work failed", Assert.Single(TestAddin.Recorder.Dispatched).Message);
        session.Shutdown();
    }
}
