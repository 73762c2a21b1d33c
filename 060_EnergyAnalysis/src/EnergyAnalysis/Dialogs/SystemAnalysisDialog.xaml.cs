using System;
using System.Collections.Generic;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.ComponentModel;
using System.Runtime.CompilerServices;

using EnergyAnalysis.Dialogs.EnergySettings.Util;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Analysis;
using Autodesk.UI.Windows;


namespace EnergyAnalysis.Dialogs
{
    /// <summary>
    /// Interaction logic for SystemAnalysisDialog.xaml
    /// </summary>
    public partial class SystemAnalysisDialog : ChildWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// The previous result directory. Used to populate the simulations list.
        /// </summary>
        readonly string m_prevPath;
        /// <summary>
        /// The previous workflow name. Used to set the default selection.
        /// </summary>
        string m_prevName;
        readonly Document m_doc;
        readonly ElementWrapper<EnergyDataSettings> m_settingsWrapper;

        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Remembers the last valid workflow row so a cleared ListView selection can be restored;
        /// -1 means the list has no workflows.
        /// </summary>
        private int m_selectedIndex = -1;

        /// <summary>
        /// Constructor for the dialog.
        /// </summary>
        /// <param name="doc">The document on which the analysis is performed.</param>
        public SystemAnalysisDialog(Document doc)
        {
            InitializeComponent();
            // Settings edits go through this wrapper's transaction batch, which Apply, Run
            // Analysis or Closing later commits or rolls back.
            m_settingsWrapper = new ElementWrapper<EnergyDataSettings>(EnergyDataSettings.GetEnergyDataSettings(doc), "reports path");
            UIApplication uiApp = new UIApplication(doc.Application);

            //make sure the dialog always displays on top of revit
            SetParent(uiApp.MainWindowHandle);

            //retrieve the values of the folders first.
            m_prevPath = doc.Application.SystemsAnalysisWorkfilesRootPath;
            // A saved name that no longer matches any listed workflow falls back to the first row
            // in RefreshSimulationList.
            m_prevName = Properties.Settings.Default.OSWLastName;
            // The list itself comes from the application, so this path only has to exist for
            // RefreshSimulationList to proceed.
            if (!Directory.Exists(m_prevPath))
            {
                //if the path doesn't exist, go to the dll path.
                m_prevPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }

            m_doc = doc;

            //retrieve the simulation list.
            RefreshSimulationList();

            //set the defaults
            ReportName.Text = Properties.Settings.Default.SAReportName;
            // A stored name that is empty or only whitespace counts as unset.
            if (string.IsNullOrEmpty(ReportName.Text.Trim()))
            {
                ReportName.Text = Properties.Resources.StringAnalysisReportDefaultName;
            }

            // Set after the controls are initialised so the ReportsSetting binding resolves
            // against ReportSetting.
            DataContext = this;

            RefreshReportsFolderPath();
        }

        #region Events
        /// <summary>
        /// The path of the reports setting
        /// </summary>
        public string ReportSetting
        {
            get
            {
                return m_settingsWrapper?.Element?.ReportsFolder;
            }
            set
            {
                if (m_settingsWrapper?.Element?.ReportsFolder != value)
                {
                    // The folder is written to the element only while the batch transaction is
                    // open. Otherwise only the parsed-path display and the binding are refreshed.
                    if (m_settingsWrapper?.TransactionBatch?.GetStatus() == TransactionStatus.Started)
                    {
                        m_settingsWrapper?.Element?.SetReportsFolder(value);
                    }
                    RefreshReportsFolderPath();
                    OnPropertyChanged(nameof(ReportSetting));
                }
            }
        }

        /// <summary>
        /// Window rendering actions
        /// Performs a context-specific help display.
        /// </summary>
        /// <returns>True - always handled.</returns>
        protected override bool OnContextHelp()
        {
            ContextualHelp contextHelp = new ContextualHelp(
                ContextualHelpType.ChmFile,
                "HDialog_SystemAnalysis");
            contextHelp.Launch();
            return true;
        }
        #endregion Events

        #region Local Methods

        /// <summary>
        /// Show an error message to the user.
        /// </summary>
        /// <param name="title">The title of the error.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <param name="msgDetails">The detailed error information.</param>
        static void DisplayError(string title, string errorMsg, string msgDetails)
        {
            TaskDialog taskDialog = new TaskDialog(title)
            {
                MainInstruction = errorMsg,
                TitleAutoPrefix = false
            };
            if (!string.IsNullOrEmpty(msgDetails))
            {
                taskDialog.MainContent = msgDetails;
            }
            taskDialog.Show();
        }

#pragma warning disable CA1822
        void RefreshReportsFolderPath()
        {
            EnergyDataSettings settings = EnergyDataSettings.GetEnergyDataSettings(m_doc);
            if(settings != null)
            {
                ReportsFolder.Text = settings.GetReportsFolderParsed();
            }
        }
        /// <summary>
        /// Refresh the simulations list.
        /// Read the simulation result file names from the result directory and populate the dialog.
        /// </summary>
        void RefreshSimulationList()
        {
            if (string.IsNullOrEmpty(m_prevPath))
            {
                DisplayError(Properties.Resources.StringSystemsAnalysis, Properties.Resources.StringInvalidPath, null);
                return;
            }

            // The existing list is reused and cleared, so it always holds exactly the current
            // workflow names.
            List<Simulation> zooSimNames = SimulationList.ItemsSource as List<Simulation>;
            if (zooSimNames == null)
            {
                zooSimNames = new List<Simulation>();
            }

            zooSimNames.Clear();
            // Defaults to the first workflow when the remembered name is not found. With duplicate
            // names, the last match wins.
            int selectedIndex = 0;
            foreach (string wfName in m_doc.Application.GetSystemsAnalysisWorkflowNames())
            {
                Simulation sim = new Simulation(wfName);
                zooSimNames.Add(sim);

                // The comparison ignores case, so the name stored below takes the listed casing.
                // That casing is what the workflow lookup in RunAnalysis_Click uses.
                if (string.Compare(m_prevName, sim.Name, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    selectedIndex = zooSimNames.Count - 1;
                }
            }

            bool acceptButtonEnabled = true;
            if (zooSimNames.Count == 0)
            {
                acceptButtonEnabled = false;
                m_selectedIndex = -1;
            }

            RunAnalysis.IsEnabled = acceptButtonEnabled;
            SimulationList.IsEnabled = acceptButtonEnabled;
            // Clearing ItemsSource first makes the ListView rebind even when the same list
            // instance is assigned again.
            SimulationList.ItemsSource = null;
            SimulationList.ItemsSource = zooSimNames;

            if (acceptButtonEnabled)
            {
                SimulationList.SelectedIndex = selectedIndex;
                m_selectedIndex = selectedIndex;
                m_prevName = zooSimNames[selectedIndex].Name;
            }
        }

        /// <summary>
        /// Creates the temp folder for exporting files and saving the generated report.
        /// </summary>
        /// <returns>The folder path.</returns>
        static string GetOutputFolderPath()
        {
            // One shared folder under the temp path. Any content from an earlier run is deleted
            // before each analysis.
            string folderPath = Path.GetTempPath();
            folderPath = Path.Combine(folderPath, ("RevitSystemsAnalysis"));

            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                else
                {
                    CleanupFolder(folderPath);
                }
            }
            catch (Exception error)
            {
                // Returning an empty string tells the caller to stop. The user has already been
                // shown the error here.
                DisplayError(Properties.Resources.StringAnalysisCancelled, error.Message, null);
                return string.Empty;
            }

            return folderPath;
        }

        private string GetAnalysisReportName()
        {
            return ReportName.Text.Trim();
        }

        /// <summary>
        /// Remove everyhting inside the folder.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        static void CleanupFolder(string folderPath)
        {
            // Deletes the contents but keeps the folder itself. Subfolders are removed
            // recursively.
            if (Directory.Exists(folderPath))
            {
                DirectoryInfo directory = new DirectoryInfo(folderPath);
                foreach (FileInfo file in directory.EnumerateFiles())
                {
                    file.Delete();
                }

                foreach (DirectoryInfo dir in directory.EnumerateDirectories())
                {
                    dir.Delete(true);
                }
            }
        }

        /// <summary>
        /// Gets the absolute path of the weather file according to the weather station.
        /// </summary>
        /// <returns>The weather file path.</returns>
        string GetWeatherFile()
        {
            //setup the folder for weather files.
            string weatherFile = Path.GetTempPath();
            // Weather files are cached per weather station under the temp path and survive between
            // runs.
            weatherFile = Path.Combine(weatherFile, "RevitWeatherFilesCache");
            if (!Directory.Exists(weatherFile))
            {
                Directory.CreateDirectory(weatherFile);
            }

            SiteLocation siteLocation = m_doc.SiteLocation;
            string weatherStation = siteLocation.WeatherStationName;
            weatherFile = Path.Combine(weatherFile, weatherStation);
            // Reuses the first .epw file found for this station. A folder without one is emptied
            // and downloaded into again.
            if (Directory.Exists(weatherFile))
            {
                DirectoryInfo directory = new DirectoryInfo(weatherFile);
                foreach (FileInfo file in directory.EnumerateFiles())
                {
                    if (file.Extension == ".epw")
                    {
                        weatherFile = file.FullName;
                        return weatherFile;
                    }
                }

                CleanupFolder(weatherFile);
            }

            // DownloadWeatherFile needs the target folder to exist. CreateDirectory does nothing
            // if the folder already exists.
            Directory.CreateDirectory(weatherFile);
            try
            {
                siteLocation.DownloadWeatherFile(weatherFile);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException error)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, Properties.Resources.StringNetworkConnectionError, error.Message);
                return string.Empty;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, Properties.Resources.StringDownloadWeatherError, null);
                return string.Empty;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException error)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, error.Message, null);
                return string.Empty;
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(weatherFile);
            foreach (FileInfo file in directoryInfo.EnumerateFiles())
            {
                if (file.Extension == ".epw")
                {
                    weatherFile = file.FullName;
                    return weatherFile;
                }
            }

            // An empty result means the download produced no .epw file, and the caller stops
            // without a further message.
            return string.Empty;
        }

        private bool ValidateSettings()
        {
            // check if report name text box is valid
            var bindingExpression = ReportName.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            // Only applies if the report name box has a binding with validation. Otherwise the
            // settings always pass.
            if (bindingExpression != null && bindingExpression.HasValidationError)
            {
                var validationError = bindingExpression.ValidationError;
                var errorMessage = (string)validationError.ErrorContent;
                DisplayError(Properties.Resources.StringInvalidSetting, errorMessage, null);
                ReportName.Focus();
                return false;
            }

            return true;
        }

        #endregion Local Methods

        #region Events
        /// <summary>
        /// Run analysis by exporting the settings and create a ViewSystemsAnalysisReport.
        /// </summary>
        /// <param name="sender">Run analysis button</param>
        /// <param name="e">Event trigger.</param>
        void RunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateSettings())
            {
                return;
            }

            Properties.Settings.Default.OSWLastName = m_prevName;
            Properties.Settings.Default.SAReportName = GetAnalysisReportName();
            // Pending settings edits are committed before the dialog closes, so the rollback in
            // Dialog_Closing finds nothing to undo.
            if (m_settingsWrapper.TransactionBatch.HasStarted())
            {
                m_settingsWrapper.TransactionBatch.Commit();
            }
            // The dialog closes before the long-running work. Later failures are reported through
            // TaskDialogs, not this window.
            this.DialogResult = true;
            this.Close();

            // Preparing the output folder and the weather file comes before any transaction, so a
            // failure there leaves the document unchanged.
            string outputFolderPath = GetOutputFolderPath();
            if (string.IsNullOrEmpty(outputFolderPath))
            {
                return;
            }

            string weatherFile = GetWeatherFile();
            if (string.IsNullOrEmpty(weatherFile))
            {
                return;
            }

            IDictionary<string, string> osws = m_doc.Application.GetSystemsAnalysisWorkflows();
            if(osws.Count == 0)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, Properties.Resources.StringMissingWorkflows, null);
                return;
            }

            // m_prevName holds the listed workflow name, which matches a key returned by the
            // application.
            string wfFilePath = osws[m_prevName];
            if (string.IsNullOrEmpty(wfFilePath))
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, Properties.Resources.StringMissingWorkflow, null);
                return;
            }

            if (!File.Exists(wfFilePath))
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, Properties.Resources.StringMissingWorkflow, wfFilePath);
                return;
            }

            string reportName = GetAnalysisReportName();

            try
            {
                SystemsAnalysisOptions saOptions = new SystemsAnalysisOptions();
                saOptions.WeatherFile = weatherFile;
                saOptions.WorkflowFile = wfFilePath;
                saOptions.OutputFolder = outputFolderPath;
                TransactionStatus status = TransactionStatus.Pending;
                ElementId reportViewId = ElementId.InvalidElementId;
                // The report view is created and the analysis requested in one transaction. If it
                // rolls back, the view does not remain.
                using (Transaction transaction = new Transaction(m_doc, "Systems analysis"))
                {
                    transaction.Start();

                    ViewSystemsAnalysisReport report = ViewSystemsAnalysisReport.Create(m_doc, reportName);
                  
                    // record for rollback in case the analysis was not configured or the like
                    reportViewId = report.Id;
                    
                    report.RequestSystemsAnalysis(saOptions);

                    status = transaction.Commit();
                }

                // A rolled-back commit after the view was created means the requested analysis
                // must be cancelled explicitly.
                if (status == TransactionStatus.RolledBack && reportViewId != ElementId.InvalidElementId)
                {
                    // redundant for the async analysis that does not depend on the dialog,
                    // but required if the analysis failed and the dialog persisted.
                    ViewSystemsAnalysisReport.CancelSystemsAnalysis(m_doc, reportViewId);
                }

            }
            catch (Autodesk.Revit.Exceptions.ArgumentException error)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, error.Message, null);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException error)
            {
                DisplayError(Properties.Resources.StringAnalysisCancelled, error.Message, null);
            }
        }
        void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Commits the pending settings edits while keeping the dialog open.
            m_settingsWrapper?.BatchCommits();
        }

        /// <summary>
        /// Cancel the operation and close the dialog.
        /// </summary>
        /// <param name="sender">Cancel button</param>
        /// <param name="e">Event trigger.</param>
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Open the folder dialog for system analysis reports directory.
        /// </summary>
        /// <param name="sender">Select analysis reports folder button</param>
        /// <param name="e">Event trigger.</param>
        private void ReportsFolder_Click(object sender, RoutedEventArgs e)
        {
            // The setter commits the chosen folder only while the settings batch is open.
            ReportSetting = ElemAttribDialogUtil.ShowReportsFolderDialog(m_doc, ReportSetting);
        }

        void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any settings edit not yet committed by Apply or Run Analysis is discarded. Cancel,
            // the close box and Run Analysis all pass through here.
            if (m_settingsWrapper.TransactionBatch.HasStarted())
            {
                m_settingsWrapper.TransactionBatch.RollBack();
            }
            // Persists the remembered workflow and report name, whichever way the dialog closes.
            Properties.Settings.Default.Save();
        }

        void SimulationList_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Simply save off the new selection. We can't rely on the ListView to control selection properly because it's unstable while adding items. 
            // First, we allow changing the current selection to an empty selection.
            // Second, we allow changing the current selection without raising an event

            if (SimulationList.SelectedIndex == -1)
            {
                // An empty selection is undone by reselecting the remembered row. This re-enters
                // the handler with a valid index.
                SimulationList.SelectedIndex = m_selectedIndex;
            }
            else
            {
                m_selectedIndex = SimulationList.SelectedIndex;

                if (SimulationList.SelectedItem is Simulation sim)
                {
                    m_prevName = sim.Name;
                }
            }
        }
        #endregion Events
    }
}
