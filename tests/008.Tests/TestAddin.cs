/*
 * Defines the add-in the tests load. TestAddin registers its services, settings layers and a
 * recording exception dispatcher, and TestAddinAdapter gets its version provider, options, queue
 * and recorder through its constructor. The command, availability and event classes are the
 * add-in's parts, and each entry class ties its adapter to TestAddin. The static Recorder is
 * registered in the container and also read directly by the tests, so everything the parts write
 * lands in one object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Attributes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using UI = Autodesk.Revit.UI;

// The UI session keeps process-wide state (loaded applications, pending external events), as the host does.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the add-in's parts saw, shared by the test and the add-in.</summary>
public sealed class Recorder
{
    /// <summary>
    /// Lines in the order they were written; the tests read them by index, so the order of writes
    /// matters.
    /// </summary>
    public readonly List<string> Lines = new List<string>();
    /// <summary>
    /// Exceptions from posted work, in the order the dispatcher received them.
    /// </summary>
    public readonly List<Exception> Dispatched = new List<Exception>();
}

/// <summary>
/// Bound from the Tool section of the default configuration; a property that no layer sets stays
/// null.
/// </summary>
public sealed class ToolOptions
{
    public string Name { get; set; }
    public string Colour { get; set; }
    public string Label { get; set; }
}

/// <summary>A scoped service: disposed when the scope it was made in ends.</summary>
public sealed class ScopedProbe : IDisposable
{
    public bool Disposed { get; private set; }
    public void Dispose() => Disposed = true;
}

/// <summary>Hands failures of posted work to the recorder instead of the UI thread's dispatcher.</summary>
public sealed class RecordingExceptionDispatcher : IRevitExceptionDispatcher
{
    private readonly Recorder _recorder;
    public RecordingExceptionDispatcher(Recorder recorder) => _recorder = recorder;
    /// <summary>
    /// Keeps only the source exception; the captured dispatch info is not rethrown.
    /// </summary>
    public void DispatchException(ExceptionDispatchInfo e) => _recorder.Dispatched.Add(e.SourceException);
}

/// <summary>An add-in written on the framework, as the host loads it.</summary>
public sealed class TestAddin : RevitApplication<TestAddinAdapter>
{
    /// <summary>
    /// Static so the tests can read what the add-in wrote without going through its provider;
    /// AddServices registers this same instance.
    /// </summary>
    public static readonly Recorder Recorder = new Recorder();
    /// <summary>
    /// The tests fill this before the add-in starts, and every AddServices reads the whole list. A
    /// null Key feeds the default configuration; any other key names a separate one.
    /// </summary>
    public static readonly List<(string Key, string Path)> SettingsFiles = new List<(string, string)>();

    /// <summary>
    /// Layers are added in list order, and that order decides which file wins for a key;
    /// ToolOptions is bound to the Tool section after all the layers.
    /// </summary>
    protected override IServiceCollection AddServices(IServiceCollection services, UI.UIControlledApplication startupApp)
    {
        // Registers the existing static instance, so the container hands out that object instead
        // of making a new one.
        services.AddSingleton(Recorder);
        services.AddSingleton<IRevitExceptionDispatcher, RecordingExceptionDispatcher>();
        // Scoped, so each scope gets its own probe and disposes it when the scope ends.
        services.AddScoped<ScopedProbe>();
        foreach ((string key, string path) in SettingsFiles)
            services.ConfigureOptionsJsonFile(key, path);
        services.BindOptionsToSection<ToolOptions>("Tool");
        return services;
    }

    /// <summary>
    /// Records that the provider is built; the tests expect this as Lines[0], before the adapter's
    /// startup line.
    /// </summary>
    protected override void InitialiseServiceProvider(IServiceProvider serviceProvider) => Recorder.Lines.Add("initialised");

    /// <summary>
    /// Exposes the framework's provider so the tests can resolve services from it.
    /// </summary>
    public IServiceProvider Services => ServiceProvider;
}

public sealed class TestAddinAdapter : IExternalApplicationAdapter
{
    private readonly IUIControlledApplication _application;
    private readonly IRevitVersionProvider _version;
    private readonly IOptions<ToolOptions> _options;
    private readonly IRevitEventQueue _queue;
    private readonly Recorder _recorder;

    public TestAddinAdapter(IUIControlledApplication application, IRevitVersionProvider version, IOptions<ToolOptions> options, IRevitEventQueue queue, Recorder recorder)
    {
        _application = application;
        _version = version;
        _options = options;
        _queue = queue;
        _recorder = recorder;
    }

    public Result OnStartup()
    {
        // Reading Value builds the options from the merged default layers: with the tests' files
        // that gives Name first, Colour blue and the Label with the year.
        ToolOptions options = _options.Value;
        _recorder.Lines.Add($"started on {_version.RevitYear}: {options.Name}, {options.Colour}, {options.Label}");
        return Result.Succeeded;
    }

    public Result OnShutdown()
    {
        // The queue is stopped before the line is written, so "shut down" comes after the queue is
        // stopped.
        _queue.Shutdown();
        _recorder.Lines.Add("shut down");
        return Result.Succeeded;
    }
}

/// <summary>Counts its runs in its journal state and names the active document.</summary>
public sealed class CountingCommand : IRevitCommandAdapter
{
    /// <summary>
    /// Static so a test can reach the probe of the last command built; each new command overwrites
    /// it.
    /// </summary>
    public static ScopedProbe LastProbe;
    /// <summary>
    /// Static switch the tests set to make Execute throw after it has written its journal output.
    /// </summary>
    public static bool Throw;

    private readonly IExternalCommandData _data;

    public CountingCommand(IExternalCommandData data, ScopedProbe probe)
    {
        _data = data;
        LastProbe = probe;
    }

    public (Result result, string returnJson) Execute(string inputJournalInstructions, StringBuilder outputJournalInstructions, IList<IElement> errorElements)
    {
        // Null input, meaning no journal entry, counts as run 0, so the first run is 1; an entry
        // that is not a number makes int.Parse throw.
        int run = (inputJournalInstructions == null ? 0 : int.Parse(inputJournalInstructions)) + 1;
        // Appended before the throw, so the count is in the output even when the run then fails.
        outputJournalInstructions.Append(run);
        if (Throw)
            throw new InvalidOperationException("command failed");
        return (Result.Succeeded, $"run {run} on {_data.Application.ActiveUIDocument.Document.Title}");
    }
}

/// <summary>
/// Manual mode means the host opens no transaction around the command.
/// </summary>
[Transaction(TransactionMode.Manual)]
public sealed class CountingCommandEntry : RevitCommandAdapter<TestAddin, CountingCommand>
{
    /// <summary>
    /// The tests read and write this command's count under the journal key CommandJournalCounting.
    /// </summary>
    protected override string CommandName => "Counting";
}

/// <summary>Available when something is selected in the active document.</summary>
public sealed class NeedsSelection : IRevitCommandAvailabilityAdapter
{
    private readonly IRevitActiveUIDocumentProvider _documents;

    public NeedsSelection(IRevitActiveUIDocumentProvider documents) => _documents = documents;

    /// <summary>
    /// A null Active makes the comparison compare null with 0, which is false, so no active
    /// document means the command is unavailable.
    /// </summary>
    public bool IsCommandAvailable() =>
        _documents.Active?.ToRevit<UI.UIDocument>().Selection.GetElementIds().Count > 0;
}

public sealed class NeedsSelectionAvailability : RevitCommandAvailabilityAdapter<TestAddin, NeedsSelection>
{
}

/// <summary>Work run on the host's thread in its own scope: names the active document.</summary>
public sealed class TitleEvent : IRevitEventWithResult<string>
{
    private readonly IUIDocument _document;

    public TitleEvent(IUIDocument document) => _document = document;

    /// <summary>
    /// Returns the title of the injected document; the tests expect Support, the title of the
    /// active document.
    /// </summary>
    public string Execute(CancellationToken ct) => _document.Document.Title;
}
