/*
 * Serves a named pipe, one per Revit process, over which an outside program sends single-line text
 * commands and gets one line back: the application version, a readiness check, or a request to
 * open a cloud model. A background loop owns the pipe; requests that need Revit's API run as
 * external events while the loop waits for their results. DebugIniReader reads debug.ini values,
 * using the UIApplication that RevitIpcServer's constructor stores in it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.FormaOpenIn;

public static class DebugIniReader
{
    internal static UIApplication _staticUIApp = null;

    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Auto)]
    private static extern int GetPrivateProfileString(
        string section,
        string key,
        string defaultValue,
        StringBuilder result,
        int size,
        string fileName);

    /// <summary>
    /// Looks for debug.ini beside the recording journal first and otherwise beside the running
    /// executable; a missing file or any exception yields defaultValue.
    /// </summary>
    public static string GetValue(string section, string key, string defaultValue = "")
    {
        try
        {
            string iniPath = null;
            if (_staticUIApp?.Application != null)
            {
                string journalFilePath = _staticUIApp.Application.RecordingJournalFilename;
                if (!string.IsNullOrEmpty(journalFilePath))
                {
                    iniPath = Path.Combine(Path.GetDirectoryName(journalFilePath), "debug.ini");
                    if (File.Exists(iniPath))
                    {
                        return ReadFromIni(iniPath, section, key, defaultValue);
                    }
                }
            }

            string modulePath = Process.GetCurrentProcess().MainModule.FileName;
            iniPath = Path.GetDirectoryName(modulePath) + Path.DirectorySeparatorChar + "debug.ini";

            if (!File.Exists(iniPath))
                return defaultValue;

            return ReadFromIni(iniPath, section, key, defaultValue);
        }
        catch
        {
            return defaultValue;
        }
    }

    private static string ReadFromIni(string iniPath, string section, string key, string defaultValue)
    {
        // Values longer than the 255-character buffer come back truncated; when the key is absent
        // GetPrivateProfileString copies defaultValue.
        int size = 255;
        StringBuilder result = new StringBuilder(size);
        GetPrivateProfileString(section, key, defaultValue, result, size, iniPath);
        return result.ToString();
    }
}

public class RevitIpcServer : IDisposable
{
    private readonly Task _serverTask;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly string _revitVersion;
    private readonly OpenCloudModelHandler _openCloudModelHandler;
    private readonly PingEventHandler _pingEventHandler;
    private readonly ExternalEvent _pingExternalEvent;
    private const string PipePrefix = "revit5c6548f7-ebdc-4ee3-9fd5-d8547bfa7cb0_";
    private const string ApplicationVersion = "ApplicationVersion";
    private const string OpenCloudModel = "OpenCloudModel";
    private const string ReadyForCommands = "ReadyForCommands";
    private const int MessageReadTimeoutSeconds = 30;

    public RevitIpcServer(string revitVersion, UIApplication uiApplication)
    {
        _revitVersion = revitVersion;
        _openCloudModelHandler = new OpenCloudModelHandler(uiApplication);
        _pingEventHandler = new PingEventHandler();

        // Without a UIApplication no ping event exists, and CheckReadyForCommands answers
        // "NotReady".
        if (uiApplication != null)
        {
            _pingExternalEvent = ExternalEvent.Create(_pingEventHandler);
        }
        
        _cancellationTokenSource = new CancellationTokenSource();

        // set ui application for ini reader
        DebugIniReader._staticUIApp = uiApplication;

        // The loop starts on the thread pool, so construction returns while the pipe waits for
        // clients.
        _serverTask = Task.Run(ServerLoop);
    }

    /// <summary>
    /// Cancels the loop and waits at most five seconds for it to stop before releasing the token
    /// source and the external events.
    /// </summary>
    public void Dispose()
    {
        _cancellationTokenSource?.Cancel();

        try
        {
            _serverTask?.Wait(TimeSpan.FromSeconds(5));
        }
        catch { }

        _cancellationTokenSource?.Dispose();
        _openCloudModelHandler?.Dispose();
        _pingExternalEvent?.Dispose();
    }

    private async Task ServerLoop()
    {
        // Adding the process ID to the name gives each Revit process its own pipe, so a client
        // addresses one instance.
        string pipeName = PipePrefix + Process.GetCurrentProcess().Id;
        var ct = _cancellationTokenSource.Token;

        while (!ct.IsCancellationRequested)
        {
            try
            {
                using var pipe = new NamedPipeServerStream(
                    pipeName,
                    PipeDirection.InOut,
                    1,
                    PipeTransmissionMode.Byte,
                    PipeOptions.Asynchronous);

                // Cancellation here throws OperationCanceledException, which ends the loop; other
                // errors are swallowed and a fresh pipe is created on the next pass.
                await pipe.WaitForConnectionAsync(ct);

                string message = null;
                // The reader and writer leave the pipe open (last argument true), so disposing
                // them does not close it before the response is written and Disconnect runs.
                using (var reader = new StreamReader(pipe, Encoding.UTF8, false, 4096, true))
                {
                    var readTask = reader.ReadLineAsync();
                    // A client that sends no full line within 30 seconds gets no reply and is
                    // disconnected.
                    var timeoutTask = Task.Delay(TimeSpan.FromSeconds(MessageReadTimeoutSeconds), ct);

                    var completedTask = await Task.WhenAny(readTask, timeoutTask);
                    if (completedTask == readTask)
                    {
                        message = await readTask;
                    }
                }

                if (message != null)
                {
                    string response = await HandleMessage(message, ct);

                    using (var writer = new StreamWriter(pipe, Encoding.UTF8, 4096, true))
                    {
                        await writer.WriteLineAsync(response);
                        await writer.FlushAsync();
                    }

                    // Waits until the client has read the response before disconnecting.
                    pipe.WaitForPipeDrain();
                }

                pipe.Disconnect();
            }
            catch (OperationCanceledException)
            {
                break;
            }
            catch (Exception)
            {
                // Continue serving on error
            }
        }
    }

    private async Task<string> HandleMessage(string message, CancellationToken ct)
    {
        try
        {
            // Commands are matched exactly and case-sensitively; only OpenCloudModel carries a
            // payload, after a colon.
            if (message == ApplicationVersion)
            {
                return _revitVersion;
            }
            else if (message == ReadyForCommands)
            {
                return CheckReadyForCommands();
            }
            else if (message.StartsWith($"{OpenCloudModel}:"))
            {
                // Skips the command name and its colon, e.g. "OpenCloudModel:abc" passes "abc" to
                // CloudModelIdentity.Deserialize.
                string serializedModel = message.Substring(OpenCloudModel.Length + 1);
                var cloudModel = CloudModelIdentity.Deserialize(serializedModel);
                string result = await _openCloudModelHandler.OpenCloudModel(cloudModel, ct);
                return result;
            }

            return "Unknown command";
        }
        catch (Exception ex)
        {
            // Any failure, including a bad payload, becomes an "Error: ..." reply instead of
            // ending the server loop.
            return $"Error: {ex.Message}";
        }
    }

    private string CheckReadyForCommands()
    {
        if (_pingExternalEvent == null)
            return "NotReady";

        // Resetting first keeps an earlier ping's signal from being mistaken for this one.
        _pingEventHandler.Reset();

        var request = _pingExternalEvent.Raise();
        if (request == ExternalEventRequest.Accepted)
        {
            // Answers "Ready" only when Revit runs the ping within 10 seconds; a refused Raise or
            // a timeout both report "Busy".
            bool completed = _pingEventHandler.WaitForCompletion(TimeSpan.FromSeconds(10));
            if (!completed)
            {
                return "Busy";
            }
            return "Ready";
        }

        return "Busy";
    }
}
