/*
 * Adapter that forwards Revit's startup and shutdown to the add-in's IApplication, passing along
 * the controlled application wrapper. Startup is marked in Revit's journal, and a startup failure
 * is written there too.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management;

[ExcludeFromCodeCoverage]
public class IntermediateApplication : IExternalApplicationAdapter
{
    private readonly IApplication _ourApplication;
    private readonly IUIControlledApplication _controlledApplication;

    public IntermediateApplication(IApplication ourApplication, IUIControlledApplication controlledApplication)
    {
        Check.IsNotNull(ourApplication, nameof(ourApplication));
        Check.IsNotNull(controlledApplication, nameof(controlledApplication));
        _ourApplication = ourApplication;
        _controlledApplication = controlledApplication;
    }

    public Result OnStartup()
    {
        _controlledApplication.ControlledApplication.WriteJournalComment("Revit Issues: Application::OnStartup", true);
        // On failure the message and stack trace go to the journal and the exception is rethrown
        // with its original stack.
        try
        {
            return _ourApplication.OnStartup(_controlledApplication);
        }
        catch (Exception e)
        {
            var msg = e.Message + "\n" + e.StackTrace;
            _controlledApplication.ControlledApplication.WriteJournalComment(msg, true);
            throw;
        }
    }

    public Result OnShutdown()
    {
        // Shutdown runs before Dispose; if OnShutdown throws, Dispose is not reached.
        var result = _ourApplication.OnShutdown(_controlledApplication);
        _ourApplication.Dispose();
        return result;
    }
}
