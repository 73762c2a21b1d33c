using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Dynamo.Models;
using DynamoPlayer;

namespace DynamoPlayerForRevit
{
    /// <summary>
    /// Base of the add-ins that start an outside player app from a host command: keeps the
    /// player server the app talks to, runs the server's actions when the host is idle, and ends
    /// the app when the host closes.
    /// </summary>
    public abstract class RevitPlayerApplication : IExternalApplication
    {
        protected UIControlledApplication uiControlledApp;
        protected PlayerServer _playerServer;

        protected abstract PlayerAppProcess GetPlayerAppProcess();

        protected abstract void StartPlayListApp(string docName, RevitCommandId commandId);

        public virtual Result OnStartup(UIControlledApplication uiApp)
        {
            uiControlledApp = uiApp;
            return Result.Succeeded;
        }

        public virtual Result OnShutdown(UIControlledApplication uiApp)
        {
            uiControlledApp = null;
            return Result.Succeeded;
        }

        /// <summary>
        /// Makes the server (the host's side of the player API), starts it and gives its port to
        /// the app process, which passes it to the app it starts.
        /// </summary>
        protected void InitServer(DynamoModel dynamoModel, PlayerServer.Owner owner)
        {
            var host = new PlayerHostRevit(dynamoModel, new DynamoPlayerLogger<PlayerHostRevit>()) { AppProcess = GetPlayerAppProcess() };
            var workflows = new DynamoModelWorkflows(host, new DynamoPlayerLogger<DynamoModelWorkflows>());
            var controller = new DynamoController(new DynamoControllerImplementation(host, workflows, new DynamoPlayerLogger<DynamoControllerImplementation>()));
            DynamoPlayerLogger.Initialize(host);
            _playerServer = new PlayerServer(host, new DynamoPlayerLogger<PlayerServer>(), controller);
            _playerServer.Start(owner);
            GetPlayerAppProcess().Port = _playerServer.Port;
        }

        /// <summary>The app process the server's host is bound to, or null without a server.</summary>
        protected PlayerAppProcess GetPlayerAppProcessFromHost()
        {
            return (_playerServer?.PlayerHost as PlayerHostDynamo)?.AppProcess;
        }

        /// <summary>The commands run on an open document only.</summary>
        protected void CanExecute(object sender, CanExecuteEventArgs e)
        {
            e.CanExecute = e.ActiveDocument != null;
        }

        protected void Executed(object sender, ExecutedEventArgs e)
        {
            StartPlayListApp(e.ActiveDocument?.Title, e.CommandId);
        }

        /// <summary>An app the host started does not outlive the host.</summary>
        protected void OnRevitClosed(object sender, ApplicationClosingEventArgs e)
        {
            var appProcess = GetPlayerAppProcess();
            if (appProcess != null && appProcess.State == PlayerAppProcess.AppState.Started)
            {
                appProcess.Terminate();
            }
        }

        /// <summary>The server's actions run on the host's thread, when it is idle.</summary>
        protected void OnRevitIdle(object sender, IdlingEventArgs e)
        {
            (_playerServer?.PlayerHost as PlayerHostRevit)?.RunPendingAction();
        }
    }
}
