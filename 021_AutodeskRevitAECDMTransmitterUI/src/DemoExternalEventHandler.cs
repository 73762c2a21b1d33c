/*
 * Moves requests onto Revit's API context. A caller stores an (event type, payload, message) tuple
 * in Result and raises the external event, and Revit then calls Execute, which dispatches to the
 * matching PublishCommand method. Result is read and written under a lock, so it can be set from
 * another thread. Execute does not clear it, so raising the event again repeats the last request
 * until it is replaced.
 */
using System;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.AECDMTransmitter.UI;

public class DemoExternalEventHandler : IExternalEventHandler
{
    public enum EventType
    {
        RebuildServiceProvider,
        LoadParameters,
        RegisterParameters,
        AfterRegisterParameters,
        GeneratePayload,
        AfterUploadPayloadToAecds,
    }

    /// <summary>
    /// Item1 selects the action. Item2 holds a success flag as text for the "After" events or the
    /// argument for GeneratePayload, and Item3 holds a message.
    /// </summary>
    private Tuple<EventType, string, string> _result;
    private readonly PublishCommand _publishCommand;

    public Tuple<EventType, string, string> Result
    {
        get { lock (_lockObject) { return _result; } }
        set { lock (_lockObject) { _result = value; } }
    }
    private readonly object _lockObject = new();

    public DemoExternalEventHandler(PublishCommand pc)
    {
        _publishCommand = pc;
    }

    public void Execute(UIApplication app)
    {
        // Until a request has been stored, raising the event does nothing.
        if (Result == null)
        {
            return;
        }

        switch (Result.Item1)
        {
            case EventType.AfterUploadPayloadToAecds:
                _publishCommand.ShowUploadResult(
                    ParseResultBool(Result.Item2),
                    Result.Item3);
                break;

            case EventType.LoadParameters:
                _publishCommand.ExecuteLoadParameters();
                break;

            case EventType.RegisterParameters:
                _publishCommand.ExecuteRegisterParameters();
                break;

            case EventType.AfterRegisterParameters:
                _publishCommand.HandleAfterRegisterParameters(
                    ParseResultBool(Result.Item2),
                    Result.Item3);
                break;

            case EventType.RebuildServiceProvider:
                _publishCommand.ExecuteRebuildServiceProvider();
                break;

            case EventType.GeneratePayload:
                _publishCommand.ExecuteGeneratePayload(Result.Item2);
                break;

            default:
                throw new InvalidOperationException("Unknown event type.");
        }
    }

    public string GetName()
    {
        return "DemoExternalEventHandler";
    }

    /// <summary>
    /// Any value that does not parse counts as false, including null or "yes"; parsing ignores
    /// case, so "True" gives true.
    /// </summary>
    private static bool ParseResultBool(string value)
    {
        return bool.TryParse(value, out var parsed) && parsed;
    }
}
