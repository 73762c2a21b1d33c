/*
 * Binds a Revit command, found by its string id, so that it is enabled only while a document is
 * active and, when run, asks an extended API service to set the geo coordinate system. OnShutDown
 * detaches both handlers.
 */
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI.Geolocation.Commands;

public sealed class GeolocationCommandBinding
{
    private AddInCommandBinding? _commandBinding;

    public GeolocationCommandBinding(UIControlledApplication? application)
    {
        var commandId = RevitCommandId.LookupCommandId(@"ID_CREATE_DRAFT_GEOLOCATION");
        // If the id is unknown, or there is no application or binding, the object stays unbound
        // and OnShutDown returns at once.
        if (commandId is null)
        {
            return;
        }

        _commandBinding = application?.CreateAddInCommandBinding(commandId);
        if (_commandBinding is null)
        {
            return;
        }

        _commandBinding.CanExecute += CanExecute;
        _commandBinding.Executed += Execute;
    }

    internal void OnShutDown()
    {
        if (_commandBinding is null)
        {
            return;
        }

        _commandBinding.CanExecute -= CanExecute;
        _commandBinding.Executed -= Execute;
        _commandBinding = null;
    }

    private void CanExecute(object? sender, CanExecuteEventArgs args)
    {
        args.CanExecute = args.ActiveDocument is not null;
    }

    private void Execute(object? sender, ExecutedEventArgs args)
    {
        if (args.ActiveDocument is null)
        {
            return;
        }

        #pragma warning disable CS4014
        // The service task is started but not awaited, so this handler returns at once.
        ExecuteAsync(args.ActiveDocument);
        #pragma warning restore CS4014
    }
    
    private async Task ExecuteAsync(Document activeDocument)
    {
        var srv = activeDocument.Application.GetInternalExtendedApiService<IGeolocationUIProvider>();
        await srv.SetGeoCoordinateSystemAsync();
    }
}
