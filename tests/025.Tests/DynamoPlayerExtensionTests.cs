/*
 * Checks that the player extension starts its local HTTP player server only when the model runs in
 * command-line mode, and that Shutdown stops it. The command-line Ready runs on a separate thread
 * that then pumps a WPF dispatcher, standing in for a host UI thread. The test waits on an event
 * until that thread has stored its dispatcher.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Windows.Threading;
using Dynamo.Extensions;
using Dynamo.Models;
using DynamoPlayer;
using DynamoPlayer.Extension;
using Xunit;

namespace DynamoPlayer.Extension.Tests
{
    public class DynamoPlayerExtensionTests
    {
        [Fact]
        public void ReadyStartsThePlayerServerInCommandLineModeOnlyAndShutdownDismissesIt()
        {
            var extension = new DynamoPlayerExtension();
            extension.Ready(new ReadyParams(new DynamoModel { CLIMode = false }));
            // With CLIMode false, Ready stores no server.
            Assert.Null(PlayerServer.Stored);

            // The host's thread: Ready runs on it, then it serves the player's actions.
            Dispatcher dispatcher = null;
            Exception failure = null;
            var ready = new ManualResetEventSlim();
            var hostThread = new Thread(() =>
            {
                try
                {
                    extension.Ready(new ReadyParams(new DynamoModel { CLIMode = true }));
                }
                catch (Exception e)
                {
                    // The exception is kept and asserted on the test thread, because an exception
                    // thrown here would not fail the test.
                    failure = e;
                }
                dispatcher = Dispatcher.CurrentDispatcher;
                // The event is set before Dispatcher.Run, which blocks until the dispatcher shuts
                // down, so dispatcher is never null in the finally block.
                ready.Set();
                Dispatcher.Run();
            });
            hostThread.Start();
            ready.Wait();
            try
            {
                Assert.Null(failure);
                var server = PlayerServer.Stored;
                Assert.Equal(PlayerServer.Owner.CLI, server.StartedBy);
                // The health endpoint is reached on loopback at the port the server reports.
                var health = new HttpClient().GetStringAsync($"http://127.0.0.1:{server.Port}/v1/health").Result;
                Assert.Equal("{\"state\":\"Running\"}", health);

                extension.Shutdown();
                Assert.Null(PlayerServer.Stored);
                // Shutdown clears both the stored server and the owner recorded on it.
                Assert.Null(server.StartedBy);
            }
            finally
            {
                // InvokeShutdown ends Dispatcher.Run on the host thread, so Join can return.
                dispatcher.InvokeShutdown();
                hostThread.Join();
            }
        }
    }
}
