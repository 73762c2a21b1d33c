using System;
using System.IO;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using DynamoPlayer;
using DynamoPlayerForRevit;
using UIFrameworkServices;

namespace GenerativeDesignForRevit
{
    /// <summary>
    /// Add-in entry point that binds the create study and explore outcomes commands to one shared
    /// app process, so both start the same external app.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class GenerativeDesignForRevitApplication : RevitPlayerApplication
    {
        private readonly GenerativeDesignForRevitAppProcess _appProcess = new();
        private readonly string _hostProductName = "RVT";
        string _language = "";
        string _country = "";
        string _versionNumber = "";
        string _versionBuild = "";

        /// <summary>
        /// Gets the plugin main application process
        /// </summary>
        protected override PlayerAppProcess GetPlayerAppProcess()
        {
            return _appProcess;
        }

        public override Result OnStartup(UIControlledApplication uiApp)
        {
            // Run base.OnStartup before further processing to ensure everything is set up correctly
            base.OnStartup(uiApp);
            // These defaults stay in place unless the conversion below replaces them, so the
            // samples folder and language argument always have a value.
            _language = "en";
            _country = "US";
            RevitPlayerUtils.ConvertRevitLanguageToISOcodes(uiApp, ref _language, ref _country);
            _versionNumber = uiApp.ControlledApplication.VersionNumber;
            _versionBuild = uiApp.ControlledApplication.VersionBuild;
            // log if the expected gd application is missing
            if (!File.Exists(RevitPlayerUtils.GetAppPath()))
            {
                JournalService.outputComment(
                    $"Missing Generative Design Application expected at : {RevitPlayerUtils.GetAppPath()}");
                // Returning early leaves both commands unbound, the server uninitialised and no
                // closing or idling handlers subscribed, yet startup still reports success.
                return Result.Succeeded;
            }

            // The samples folder depends on the language pair, for example "fr" and "FR" give
            // Samples/fr-FR/Revit/GD under the install folder.
            _appProcess.SamplesPath = Path.Combine(AppContext.BaseDirectory, $"AddIns/DynamoForRevit/Samples/{_language}-{_country}/Revit/GD");
            //log if the expected samples path is missing
            if (!Directory.Exists(_appProcess.SamplesPath))
            {
                // A missing samples folder is only logged, because the app can still start without
                // samples.
                DynamoPlayerLogger.Default?.LogError("Generative Design samples not found at : " + _appProcess.SamplesPath);
            }

            var commandEO = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES");
            // A missing command id is logged and skipped, so the other command can still be bound.
            if (commandEO == null)
            {
                DynamoPlayerLogger.Default?.LogError($"Explore outcomes command not found");
            }
            else
            {
                var executeCommandBindingEO = uiControlledApp.CreateAddInCommandBinding(commandEO);
                // Both commands share one CanExecute handler and differ only in the Executed
                // handler, which sets the start mode.
                executeCommandBindingEO.CanExecute += CanExecute;
                executeCommandBindingEO.Executed += ExecutedExploreOutcomes;
            }

            var commandCS = RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_CREATE_STUDY");
            if (commandCS == null)
            {
                DynamoPlayerLogger.Default?.LogError($"Create study command not found");
            }
            else
            {
                var executeCommandBindingCS = uiControlledApp.CreateAddInCommandBinding(commandCS);
                executeCommandBindingCS.CanExecute += CanExecute;
                executeCommandBindingCS.Executed += ExecutedCreateStudy;
            }
            // subscribe to the app closing event
            uiControlledApp.ApplicationClosing += OnRevitClosed;

            // subscribe to the app idling event
            uiControlledApp.Idling += OnRevitIdle;

            // init the server object that send messages to the app
            InitServer(null, PlayerServer.Owner.Revit);

            // store the server for exposure to external processes (especially useful for debugging)
            PlayerServer.Store(_playerServer);

            return Result.Succeeded;
        }

        public override Result OnShutdown(UIControlledApplication uiApp)
        {
            // The server is dismissed before the base shutdown runs; a start-up that returned early made none.
            if (_playerServer != null)
                PlayerServer.Dismiss(_playerServer);
            return base.OnShutdown(uiApp);
        }

        protected override void StartPlayListApp(string docName, RevitCommandId commandId)
        {
            // The host may hold a process from another player app; ours is attached only when the
            // host has none or its process is closed.
            if (GetPlayerAppProcessFromHost() != _appProcess)
            {
                if (GetPlayerAppProcessFromHost() == null ||
                    GetPlayerAppProcessFromHost().State == PlayerAppProcess.AppState.Closed)
                {
                    if (_playerServer?.PlayerHost is PlayerHostDynamo playerHost)
                    {
                        playerHost.AppProcess = _appProcess;
                    }
                }
                else
                {
                    // Another app process is bound to the host.
                    // We do not set the AppProcess value 
                    return;
                }
            }

            var adpSessionId = ADPInformation.SessionId();
            _appProcess?.StartPlaylistApp(docName, _language, _country, _versionNumber,
                    adpSessionId, _versionBuild, _hostProductName);
        }

        private void ExecutedCreateStudy(object sender, ExecutedEventArgs e)
        {
            // The flag must be set before Executed runs, because it picks the start mode argument
            // when the app launches.
            _appProcess.CreateStudy = true;
            Executed(sender, e);
        }
        private void ExecutedExploreOutcomes(object sender, ExecutedEventArgs e)
        {
            _appProcess.CreateStudy = false;
            Executed(sender, e);
        }
    }
}
