/*
 * Takes a message object, runs it through a new MessageProcessor and posts the handler's result
 * back into the page as a window.postMessage script. The steps run in order: preprocess, build the
 * output element, start the handler, then serialize the element with its result and run the script
 * on the browser's dispatcher.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Assistant.Application.UserInterface.OutputObjects;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Assistant.Application.UserInterface;

public class AdpHost
{
    private WebBrowserControl _browser;
    public AdpHost(WebBrowserControl browser)
    {
        _browser = browser;

    }
    /// <summary>
    ///     Share `telemetry` to the parent.
    /// </summary>
    public Task<object> postMessage(object o)
    {
        var c = new MessageProcessor();
        OutputElement outputMessage;
        object response = string.Empty;
        try
        {
            c.PreprocessMessage(o);
            // Messages in logging mode are not handled and get a fixed reply.
            if(c.LoggingMode)
            {
                return Task.FromResult<object>("Logging not supported");
            }

            outputMessage = c.BuildResponse();
            var task = c.handleMessage();
            // The task returned to the caller resolves to an empty string; the handler's result
            // reaches the page only through the script.
            return task.ContinueWith((task) =>
            {
                outputMessage.returnValue = task.Result;
                var jsonText = JsonSerializer.Serialize(outputMessage);
                var js = "window.postMessage(" + jsonText + ", '*');";
                // The script runs through the browser control's dispatcher.
                _browser.Dispatcher.Invoke(async () => { await _browser.ExecuteJavascript(js); });
                return response;
            });
        }
        catch (ArgumentException ex)
        {
            // An ArgumentException thrown before the continuation is returned as its message text.
            return Task.FromResult<object>(ex.Message);
        }
    }
}
