/*
 * Launches the external Generative Design app as a separate process for Revit. It first checks
 * that the app executable exists and that no instance is already running in the same app mode. It
 * then builds a command line from the host's language, version, samples folder, player port and
 * Dynamo worker path, and starts the process. CreateStudy and SamplesPath are read only while the
 * arguments are built, so set them before StartPlaylistApp.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.UI;
using DynamoPlayer;
using DynamoPlayerForRevit;
using GenerativeDesignForRevit.Resources;

namespace GenerativeDesignForRevit
{
    class GenerativeDesignForRevitAppProcess : PlayerAppProcess
    {
        /// <summary>
        /// Selects the --startMode argument: true gives "createStudy" and false gives
        /// "exploreResults".
        /// </summary>
        internal bool CreateStudy = false;
        /// <summary>
        /// Passed with the version to GetUserDataPath to pick the app's --user-data-dir folder.
        /// </summary>
        private readonly string gdshortname = "dplayergd";
        internal string SamplesPath { get; set; }
        private string DynamoWorkerPath { get; set; }

        protected override string AppProcessName()
        {
            return "GenerativeDesign";
        }

        protected override bool MultipleInstancesAllowed()
        {
            return false;
        }

        internal void StartPlaylistApp(string docname, string lang, string country, string versionNumber,
            string adpSessionId, string versionBuild, string hostProductName)
        {
            if (!File.Exists(RevitPlayerUtils.GetAppPath()))
            {
                DynamoPlayerLogger.Default?.LogError("Generative Design app not found at : " + RevitPlayerUtils.GetAppPath());
                return;
            }

            // A missing samples folder is only logged, and the launch still goes ahead.
            if (!Directory.Exists(SamplesPath))
            {
                DynamoPlayerLogger.Default?.LogError("Generative Design samples not found at : " + SamplesPath);
            }

            // Uses the same appMode text that the launch arguments below pass as --appMode.
            var runningRestrictSameAppModeArgs = "appMode=\"" + AppProcessName() + "\"";
            if (!TestForMultipleInstancesRestriction(runningRestrictSameAppModeArgs))
            {
                var taskDialog = new TaskDialog(ResourceMain.GenerativeDesignForRevitWindowTitle) {MainIcon = TaskDialogIcon.TaskDialogIconInformation,
                                                                                                  TitleAutoPrefix = false,
                                                                                                  MainContent = ResourceMain.GenerativeDesignForRevitMultipleInstances};
                taskDialog.Show();
                return;
            }


            // Computed on first launch and reused afterwards. For an add-in at …/AddIns/GD/x.dll,
            // addInPath is …/AddIns/GD and the worker is …/AddIns/DynamoForRevit/DynamoWPFCLI.exe.
            // UnescapeDataString turns escapes such as %20 back into plain characters.
            if (string.IsNullOrEmpty(DynamoWorkerPath))
            {
                var currentAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                var uri = new UriBuilder(currentAssemblyLocation);
                var addInPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
                DynamoWorkerPath = Path.Combine(Path.GetDirectoryName(addInPath), 
                                                       "DynamoForRevit",
                                                       "DynamoWPFCLI.exe");
            }

            // Preview releases get "Preview" for --version and the user data folder, while
            // --versionNumber still carries the real number.
            var version = Autodesk.Revit.ApplicationServices.Application.IsPreviewRelease() ? "Preview" : versionNumber;

            var startArgs = $"--port={Port}";
            startArgs = startArgs + $" --appMode=\"{AppProcessName()}\"";
            startArgs = startArgs + $" --docname=\"{docname}\"";
            startArgs = startArgs + $" --entryPoint=\"Revit\"";
            startArgs = startArgs + $" --startMode={(CreateStudy ? "\"createStudy\"" : "\"exploreResults\"")}";
            startArgs = startArgs + $" --lang=" + $"\"{lang}-{country}\"";
            startArgs = startArgs + $" --versionNumber={versionNumber}";
            startArgs = startArgs + $" --versionBuild={versionBuild}";
            startArgs = startArgs + $" --hostProductName={hostProductName}";
            startArgs = startArgs + $" --samples=\"{SamplesPath}\"";
            startArgs = startArgs + $" --version=\"{version}\"";
            startArgs = startArgs + $" --dynamoWorkerPath=\"{DynamoWorkerPath}\"";
            // --hostSessionId is added only when a session id is present.
            if (!string.IsNullOrEmpty(adpSessionId))
            {
                startArgs = startArgs + $" --hostSessionId={adpSessionId}";
            }
            var userDataDir = RevitPlayerUtils.GetUserDataPath(version, gdshortname);
            startArgs = startArgs + $" --user-data-dir=\"{userDataDir}\"";

            StartApp();
            StartNewProcess(RevitPlayerUtils.GetAppPath(), startArgs);

        }
    }
}
