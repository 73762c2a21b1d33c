/*
 * Lets a background caller open a cloud model through OpenCloudModelEventHandler by raising a
 * Revit external event and awaiting the handler's result away from the caller's thread. The event
 * is created only when a UIApplication is given; without one, every request answers "Revit not
 * fully initialized".
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.FormaOpenIn;

public class OpenCloudModelHandler : IDisposable
{
    private readonly UIApplication _uiApplication;
    private readonly ExternalEvent _externalEvent;
    private readonly OpenCloudModelEventHandler _eventHandler;

    public OpenCloudModelHandler(UIApplication uiApplication)
    {
        _uiApplication = uiApplication;
        _eventHandler = new OpenCloudModelEventHandler();

        if (uiApplication != null)
        {
            _externalEvent = ExternalEvent.Create(_eventHandler);
        } 
    }

    public void Dispose()
    {
        _externalEvent?.Dispose();
    }

    public async Task<string> OpenCloudModel(CloudModelIdentity cloudModel, CancellationToken ct)
    {
        string result = await Task.Run(async () =>
        {
            if (_externalEvent == null)
                return "Revit not fully initialized";

            // The target is stored before raising so the handler sees it when Revit runs Execute.
            _eventHandler.SetCloudModel(cloudModel);

            // Retry a few times if Revit is busy
            const int maxRetries = 5;
            int retryDelayMs = 1000;
            ExternalEventRequest request = ExternalEventRequest.Denied;

            // Makes up to six Raise attempts with doubling waits of 1, 2, 4, 8 and 16 seconds
            // between them, about 31 seconds in all; cancelling ct during a wait throws instead of
            // retrying.
            for (int i = 0; i <= maxRetries; i++)
            {
                request = _externalEvent.Raise();
                if (request == ExternalEventRequest.Accepted)
                    break;

                if (i < maxRetries)
                {
                    await Task.Delay(retryDelayMs, ct);
                    retryDelayMs *= 2;
                }
            }

            if (request == ExternalEventRequest.Accepted)
            {
                // Blocks a thread-pool thread for up to 120 seconds; "Triggered" means Revit
                // accepted the request but had not finished within that time.
                bool completed = _eventHandler.WaitForCompletion(TimeSpan.FromSeconds(120));
                if (completed)
                    return _eventHandler.GetResult();
                return "Triggered";
            }

            return "Request denied";
        }, ct);

        return result;
    }
}
