/*
 * Drives the add-in's pipe server from the client side. Each test builds a server for version
 * "2027" over a new UIApplication and disposes it afterwards, so every test connects to a new
 * listener. Send writes one text line per request through a client pipe, then runs pending
 * external events on the test thread until a reply line arrives. The assertions pin the exact
 * reply strings for the version, readiness, a cloud-model open with nobody signed in, and an
 * unrecognised command.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Addin.FormaOpenIn;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using Xunit;

/// <summary>Requests a launcher sends over the add-in's named pipe, answered by running the add-in's external events.</summary>
public class PipeServerTests : IDisposable
{
    private readonly UIApplication m_uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
    private readonly RevitIpcServer m_server;

    public PipeServerTests() => m_server = new RevitIpcServer("2027", m_uiApp);

    public void Dispose() => m_server.Dispose();

    // One request over the pipe; the host's idle loop runs pending external events until the answer comes.
    private string Send(string message)
    {
        // The pipe name ends with the current process id, so the client reaches the server created
        // in this same test process.
        using var client = new NamedPipeClientStream(".", "revit5c6548f7-ebdc-4ee3-9fd5-d8547bfa7cb0_" + Process.GetCurrentProcess().Id, PipeDirection.InOut);
        client.Connect(5000);
        // Passing leaveOpen true keeps the pipe open when the writer is disposed, so the reader
        // created below can still use it.
        using var writer = new StreamWriter(client, Encoding.UTF8, 4096, true);
        writer.WriteLine(message);
        writer.Flush();
        // The read starts before the events are run because the reply is written only after the
        // server's external event runs, and that happens on this thread in the loop below.
        Task<string> answer = new StreamReader(client, Encoding.UTF8, false, 4096, true).ReadLineAsync();
        DateTime deadline = DateTime.UtcNow.AddSeconds(20);
        // The loop runs pending events every 20 ms for up to 20 seconds; on timeout the assertion
        // below fails rather than blocking on Result.
        while (!answer.IsCompleted && DateTime.UtcNow < deadline)
        {
            ExternalEvent.RunPending(m_uiApp);
            Thread.Sleep(20);
        }
        Assert.True(answer.IsCompleted, "no answer over the pipe");
        return answer.Result;
    }

    [Fact]
    public void ReadyForCommandsIsAnsweredOnceThePingEventRan()
    {
        // The version is asked first, then readiness, over two separate connections in that order.
        Assert.Equal("2027", Send("ApplicationVersion"));
        Assert.Equal("Ready", Send("ReadyForCommands"));
    }

    [Fact]
    public void OpenCloudModelEventAsksForSignInWhenNobodyIsSignedIn()
    {
        var model = new CloudModelIdentity("scenario-1", "urn:scenario", "US", "b.1f0c6a3e-2d4b-4c8a-9e71-5a3b2c1d0e9f",
            "urn:adsk.wipprod:dm.lineage:7d2e4f60-1a3b-4c5d-8e9f-0a1b2c3d4e5f");
        // The payload is the model as JSON, UTF-8 encoded and then Base64, appended after the
        // "OpenCloudModel:" prefix.
        string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(model)));

        Assert.Equal("User authentication required. Please sign in to open cloud models.", Send("OpenCloudModel:" + encoded));
        Assert.Equal("Unknown command", Send("Shutdown"));
    }
}
