/*
 * Presents a multi-tab WPF window that collects model, credential and folder settings. It hands
 * the actual work of listing and registering parameters, generating payload files, uploading them
 * and validating the group to the PublishCommand given to the constructor. The constructor
 * registers the window with that command, which reports back through the public Update and Refresh
 * methods and the exposed controls. Buttons disable themselves when they start a command
 * operation, and those callbacks or their own error paths re-enable them. Two bound collections
 * hold display state: parameters, shown through a search-filtered copy, and payload files with
 * their generation and upload statuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Net.Http;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Windows.Navigation;
using System.Diagnostics;

namespace Autodesk.Revit.AECDMTransmitter.UI
{
    public partial class PublishDialog : Window
    {
        #region Fields and Properties

        /// <summary>
        /// Supplies the initial field values and performs every long-running operation. It receives
        /// this window through SetCurrentDialog so it can report back.
        /// </summary>
        private readonly PublishCommand _publishCommand;
        /// <summary>
        /// Full parameter list loaded from the command. The list view never binds to it directly,
        /// only to the filtered collection derived from it.
        /// </summary>
        private ObservableCollection<ParameterInfo> _parameters;
        /// <summary>
        /// Bound to ParametersListView. FilterParameters rebuilds it from _parameters whenever the
        /// search text or the full list changes.
        /// </summary>
        private ObservableCollection<ParameterInfo> _filteredParameters;
        /// <summary>
        /// Bound to PayloadFilesListView. RefreshPayloadFilesList rebuilds it from the command's
        /// last generated file paths, and the upload handlers advance each row's UploadStatus.
        /// </summary>
        private ObservableCollection<PayloadFileInfo> _payloadFiles;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. Controls exist only after InitializeComponent, and the collections
        /// must be created before they become ItemsSource. The command learns about this window
        /// before InitializeData reads its properties, so any callback it issues can already reach
        /// the dialog.
        /// </summary>
        public PublishDialog(PublishCommand publishCommand)
        {
            InitializeComponent();
            _publishCommand = publishCommand;
            _parameters = new ObservableCollection<ParameterInfo>();
            _filteredParameters = new ObservableCollection<ParameterInfo>();
            _payloadFiles = new ObservableCollection<PayloadFileInfo>();
            
            SetDialogVersion();
            
            ParametersListView.ItemsSource = _filteredParameters;
            PayloadFilesListView.ItemsSource = _payloadFiles;
            _publishCommand.SetCurrentDialog(this);

            // Subscribe to tab selection changes
            MainTabControl.SelectionChanged += MainTabControl_SelectionChanged;
            InitializeData();
        }

        /// <summary>
        /// Copies the command's current values into the text boxes, showing null as empty text,
        /// then sets the starting status messages. Any exception goes to the model status line
        /// instead of escaping the constructor.
        /// </summary>
        private void InitializeData()
        {
            try
            {
                // Load data from PublishCommand
                UserIdTextBox.Text = _publishCommand.UserId ?? "";
                EnvironmentTextBox.Text = _publishCommand.EnvironmentName ?? "";
                ModelNameTextBox.Text = _publishCommand.ModelName ?? "";
                
                // Load model data
                HubIdTextBox.Text = _publishCommand.HubId ?? "";
                GroupIdTextBox.Text = _publishCommand.GroupId ?? "";
                // The URN box is filled from the command's LineageUrn. Edits flow back through
                // UpdateLineageUrn in OnTextBoxChanged when the box is not read-only.
                ModelUrnTextBox.Text = _publishCommand.LineageUrn ?? "";
                // Unchecked means GetLegacyMode returns false until the user ticks the box.
                LegacyCheckBox.IsChecked = false; // Default to V2
                
                // Initialize OAuth2 credentials from environment variables automatically
                InitializeOAuth2Credentials();
                
                // Initialize AddOn folder path display
                InitializeAddOnFolderPath();

                ModelStatusTextBlock.Text = "Ready to configure model settings.";
                ParametersStatusTextBlock.Text = "Click 'List All Parameters' to load parameters.";
                UploadStatusTextBlock.Text = "Configure model and parameters first.";
                // The agent reminder starts hidden. Only a later call with true shows it, and that
                // call then builds the message.
                SetAecdmAgentQueryVisible(false);
            }
            catch (Exception ex)
            {
                // Catches errors from any step above, so a failure partway leaves the later fields
                // and status lines unset by this method.
                ModelStatusTextBlock.Text = $"Error initializing: {ex.Message}";
            }
        }

        /// <summary>
        /// For cloud model publish only: shows the AECDM Agent reminder block with the model GUID.
        /// </summary>
        public void SetAecdmAgentQueryVisible(bool isCloudModel)
        {
            // Collapsed removes the panel from layout entirely, so it takes no space while hidden.
            AecdmAgentQueryPanel.Visibility = isCloudModel ? Visibility.Visible : Visibility.Collapsed;
            // The text is rebuilt only when showing, because RefreshAecdmAgentQueryText does
            // nothing while the panel is collapsed.
            if (isCloudModel)
                RefreshAecdmAgentQueryText();
        }

        /// <summary>
        /// Rebuilds the COPY-ready AECDM Agent message from the current dialog fields
        /// (Model GUID, Model URN, Hub ID, Environment). Cloud publish only.
        /// </summary>
        public void RefreshAecdmAgentQueryText()
        {
            // This guard makes the frequent calls from OnTextBoxChanged return at once while the
            // panel is hidden. The text can go stale then, and showing the panel rebuilds it.
            if (AecdmAgentQueryPanel.Visibility != Visibility.Visible)
                return;
            var modelGuid = C4RModelGuidTextBox.Text?.Trim() ?? "";
            var modelUrn = ModelUrnTextBox.Text?.Trim() ?? "";
            var hubId = HubIdTextBox.Text?.Trim() ?? "";
            var env = EnvironmentTextBox.Text?.Trim() ?? "";
            // Example: with GUID "g1", URN "u1", hub "h1" and environment "e1", the box ends
            // "...for the model g1, urn is u1 under hub: h1, env is e1". Blank fields simply leave
            // empty slots in the sentence.
            AecdmAgentQueryTextBox.Text = $"@AECDM Agent, please check failed reason for the model {modelGuid}, urn is {modelUrn} under hub: {hubId}, env is {env}";
        }

        private void AecdmAgentChannelHyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute true lets the shell open the link's address with its default
            // handler. With it false, Process.Start would treat the address as an executable path.
            Process.Start(new ProcessStartInfo { FileName = e.Uri.AbsoluteUri, UseShellExecute = true });
            // Marking the event handled stops the routed event from travelling further up the
            // element tree.
            e.Handled = true;
        }

        private void CopyAecdmAgentQueryButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty message is not copied, so the clipboard keeps whatever it already held.
                if (string.IsNullOrWhiteSpace(AecdmAgentQueryTextBox.Text))
                    return;
                // Clipboard access can throw when another process holds the clipboard open; the
                // catch turns that into a warning box.
                System.Windows.Clipboard.SetText(AecdmAgentQueryTextBox.Text);
                // The tooltip is the only confirmation, and it stays "Copied!" afterwards because
                // nothing here resets it.
                CopyAecdmAgentQueryButton.ToolTip = "Copied!";
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Failed to copy: {ex.Message}", "Copy", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Fills the credential boxes from two process environment variables at startup. An unset
        /// variable yields an empty box, so values can still be typed by hand; GetOAuth2Key and
        /// GetOAuth2Secret read them later.
        /// </summary>
        private void InitializeOAuth2Credentials()
        {
            try
            {
                // Automatically load OAuth2 credentials from Windows environment variables on initialization
                string? oauth2Key = Environment.GetEnvironmentVariable("rvt_aecdm_key");
                string? oauth2Secret = Environment.GetEnvironmentVariable("rvt_aecdm_secret");

                // Always set the text boxes with environment variable values, or set to empty if not found
                OAuth2KeyTextBox.Text = oauth2Key ?? "";
                // The PasswordBox masks the secret on screen. GetOAuth2Secret reads it back
                // through the Password property.
                OAuth2SecretPasswordBox.Password = oauth2Secret ?? "";
            }
            catch (Exception ex)
            {
                // A failure here only warns; the dialog still opens with the credential boxes left
                // as they were.
                ModelStatusTextBlock.Text = $"Warning: Could not load OAuth2 credentials from environment variables: {ex.Message}";
            }
        }

        /// <summary>
        /// GetFileName on the assembly location yields the assembly's file name, not a folder. For
        /// example, a location ending in "\Bin\Plugin.dll" gives "Plugin.dll", and the message
        /// tells the user to copy components beside that file.
        /// </summary>
        private void InitializeAddOnFolderPath()
        {
            try
            {
                // Get the AddOn folder path from the current assembly location
                var currentAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                var addonFolderName = System.IO.Path.GetFileName(currentAssemblyLocation);
                
                // Update the instruction text with dynamic folder path
                var dynamicInstruction = $"(Copy your components to {addonFolderName} located folder and restart this AddOn to load your components.)";
                LoadedComponentsInstructionTextBlock.Text = dynamicInstruction;
            }
            catch (Exception)
            {
                // Fallback to generic text if path detection fails
                LoadedComponentsInstructionTextBlock.Text = "(Copy your components to the AddOn located folder and restart this AddOn to load your components.)";
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposes the full unfiltered list. It is the same instance UpdateParametersList clears
        /// and refills, so a held reference sees each reload.
        /// </summary>
        public ObservableCollection<ParameterInfo> Parameters => _parameters;

        #endregion

        #region Event Handlers

        /// <summary>
        /// OpenFileDialog has no folder mode, so the dialog is given a placeholder file name with
        /// the existence check off. The folder part of whatever path is accepted becomes the
        /// choice.
        /// </summary>
        private void SelectFolderButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Use OpenFileDialog trick to select folder
                var folderDialog = new OpenFileDialog
                {
                    Title = "Select folder to save payload files",
                    CheckFileExists = false,
                    CheckPathExists = true,
                    FileName = "Select Folder",
                    Filter = "Folders|no.files",
                    ValidateNames = false
                };

                // ShowDialog returns bool?, so comparing to true treats both cancel (false) and
                // null as no selection.
                if (folderDialog.ShowDialog() == true)
                {
                    // Example: browsing into D:\Out and pressing Open returns "D:\Out\Select
                    // Folder", and GetDirectoryName yields "D:\Out". If the user types another
                    // name instead, the folder containing that name is used.
                    string selectedPath = Path.GetDirectoryName(folderDialog.FileName);
                    PayloadFolderTextBox.Text = selectedPath;
                    // The refresh that follows reads the command's last generated paths, not this
                    // folder's contents. The rows therefore change only if that list has.
                    ModelStatusTextBlock.Text = $"Payload folder selected: {selectedPath}";
                    
                    // Refresh payload files list with new folder
                    RefreshPayloadFilesList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error selecting folder: {ex.Message}", "Error", 
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Loading runs on the command side. This handler only disables the button, clears the full
        /// list and starts the load; UpdateParametersList later fills the rows and
        /// UpdateParameterStatus re-enables the button.
        /// </summary>
        private void ListParametersButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disable the button to prevent multiple simultaneous calls
                ListParametersButton.IsEnabled = false;
                ParametersStatusTextBlock.Text = "Loading data, please wait...";

                // Clear existing parameters
                _parameters.Clear();

                // Start the parameter loading process
                _publishCommand.StartParameterLoading(this);
            }
            catch (Exception ex)
            {
                // If the load fails to start, the handler re-enables the button itself and reports
                // the error both in the status text and in a message box.
                ParametersStatusTextBlock.Text = $"Error starting parameter load: {ex.Message}";
                MessageBox.Show($"Error starting parameter load: {ex.Message}", "Error", 
                    MessageBoxButton.OK, MessageBoxImage.Error);
                ListParametersButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Only entries whose Status is exactly "Not Registered" are sent. The comparison is
        /// ordinal and case-sensitive, so any other wording is skipped.
        /// </summary>
        private void RegisterParametersButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disable the button to prevent multiple clicks
                RegisterParametersButton.IsEnabled = false;
                ParametersStatusTextBlock.Text = "Registering parameters...";

                // Get parameters that need registration
                var parametersToRegister = _parameters.Where(p => p.Status == "Not Registered").ToList();
                
                // With nothing to register, the button is restored at once and the command is
                // never called.
                if (!parametersToRegister.Any())
                {
                    ParametersStatusTextBlock.Text = "No parameters need registration.";
                    RegisterParametersButton.IsEnabled = true;
                    return;
                }

                // Update status to show registration in progress for all parameters
                foreach (var param in parametersToRegister)
                {
                    // Because ParameterInfo raises PropertyChanged, each affected row shows
                    // "Registering..." immediately. These rows keep that text until
                    // UpdateParametersList replaces the entries with new objects.
                    param.Status = "Registering...";
                }

                // Start the parameter registration process
                _publishCommand.StartParameterRegistration(this);
            }
            catch (Exception ex)
            {
                ParametersStatusTextBlock.Text = $"Error starting parameter registration: {ex.Message}";
                // Unlike a failed load, a failed registration start is reported only in the status
                // text, without a message box.
                RegisterParametersButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// An empty folder box is first filled from the command's current model folder, so the box
        /// shows which folder generation uses.
        /// </summary>
        private void GeneratePayloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(PayloadFolderTextBox.Text))
                {
                    // Try to get folder path from PublishCommand if TextBox is empty
                    PayloadFolderTextBox.Text = _publishCommand.GetCurrentModelPayloadFolder();
                }

                // This handler does not restore the button or the spinning bar after a successful
                // start. GeneratePayloadButtonControl and UploadProgressBarControl expose them to
                // other code for that.
                GeneratePayloadButton.IsEnabled = false;
                UploadProgressBar.Visibility = Visibility.Visible;
                UploadProgressBar.IsIndeterminate = true;
                UploadStatusTextBlock.Text = "Starting payload generation...";

                // Start payload generation
                string folderPath = PayloadFolderTextBox.Text;
                _publishCommand.StartGeneratePayload(this, folderPath);
            }
            catch (Exception ex)
            {
                // On a failure to start, every UI change made above is undone so the user can
                // retry.
                UploadStatusTextBlock.Text = $"Error starting payload generation: {ex.Message}";
                GeneratePayloadButton.IsEnabled = true;
                UploadProgressBar.Visibility = Visibility.Collapsed;
                UploadProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Being async void, the handler lets exceptions thrown inside Task.Run resurface at the
        /// await and land in the catch below.
        /// </summary>
        private async void UploadPayloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every row added by RefreshPayloadFilesList has Status "Generated", so this picks
                // all listed files, including the non-JSON display-only ones.
                var generatedFiles = _payloadFiles.Where(f => f.Status == "Generated").ToList();

                UploadPayloadButton.IsEnabled = false;
                UploadProgressBar.Visibility = Visibility.Visible;
                UploadProgressBar.IsIndeterminate = true;
                UploadStatusTextBlock.Text = "Uploading payload...";

                // Update file upload status
                foreach (var file in generatedFiles)
                {
                    // Non-JSON rows are marked Uploading too. UpdateUploadStatus maps them back to
                    // their display-only text on success.
                    file.UploadStatus = "Uploading";
                }

                // Upload the generated files in the background
                await Task.Run(() =>
                {
                    // Runs on a thread-pool thread and passes the command's LastGeneratedFiles
                    // paths, not the rows in this list. Paths that RefreshPayloadFilesList skipped
                    // because the file was missing are therefore still passed.
                    var payloadFiles = _publishCommand.LastGeneratedFiles; // Use the generated files
                    _publishCommand.UploadPayload(payloadFiles);
                });

                // UpdateUploadStatus later reports the result of the bulk jobs, re-enables the
                // button and hides the progress bar. Until then, both stay as set above.
                UploadStatusTextBlock.Text = "Bulk Jobs started. Waiting for result...";
            }
            catch (Exception ex)
            {
                UploadStatusTextBlock.Text = $"Error uploading payload: {ex.Message}";
                
                // Only rows still marked Uploading are failed, which after the loop above means
                // every generated row.
                var filesWithError = _payloadFiles.Where(f => f.UploadStatus == "Uploading").ToList();
                foreach (var file in filesWithError)
                {
                    file.UploadStatus = "Upload Failed";
                }
                
                UploadPayloadButton.IsEnabled = true;
                UploadProgressBar.Visibility = Visibility.Collapsed;
                UploadProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Rebuilds the file rows from the command's last generated paths. An empty path list
        /// produces a prompt instead of rows.
        /// </summary>
        private void RefreshPayloadFilesList()
        {
            try
            {
                _payloadFiles.Clear();

                // Get the actual generated files from PublishCommand
                var generatedFiles = _publishCommand.LastGeneratedFiles;

                if (generatedFiles.Any())
                {
                    // Add the actual generated files with JSON-only upload eligibility
                    foreach (var filePath in generatedFiles)
                    {
                        // Missing files are skipped without notice, so the count below covers only
                        // files still on disk. For example, three paths with one file deleted
                        // report "Found 2".
                        if (File.Exists(filePath))
                        {
                            var fileInfo = new FileInfo(filePath);
                            // Lower-casing makes ".JSON" and ".Json" count as JSON in the check
                            // below.
                            var extension = fileInfo.Extension.ToLowerInvariant();
                            
                            // Only JSON files are uploaded; other files are display-only
                            var uploadStatus = extension == ".json" ? "Not Uploaded" : "Not Uploaded (Display Only)";
                            
                            // Created is the file system creation time in local time, formatted
                            // with a 24-hour clock.
                            _payloadFiles.Add(new PayloadFileInfo
                            {
                                FileName = fileInfo.Name,
                                Created = fileInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                Status = "Generated",
                                UploadStatus = uploadStatus
                            });
                        }
                    }

                    UploadStatusTextBlock.Text = $"Found {_payloadFiles.Count} newly generated payload files.";
                }
                else
                {
                    UploadStatusTextBlock.Text = "No payload files generated yet. Please generate payload first.";
                }
            }
            catch (Exception ex)
            {
                UploadStatusTextBlock.Text = $"Error refreshing file list: {ex.Message}";
            }
        }

        /// <summary>
        /// Close raises OnClosing, which detaches the tab handler.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rebuilds the command's service provider lazily. It happens only when the user moves to
        /// the Parameters or Upload tab and the command reports that a rebuild is needed.
        /// </summary>
        private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Check if this is for the main tab control
                if (e.Source == MainTabControl)
                {
                    // SelectionChanged is a routed event, so selection changes in list views
                    // inside the tabs bubble up here too. The Source check keeps those from being
                    // treated as tab switches.
                    var selectedTabItem = MainTabControl.SelectedItem as TabItem;
                    
                    // Check if ServiceProvider needs to be rebuilt when switching to Parameters or Upload tabs
                    if (selectedTabItem?.Name == "ParametersTab" || selectedTabItem?.Name == "UploadTab")
                    {
                        // Tabs are matched by their Name, so a TabItem with a different Name never
                        // triggers the rebuild.
                        if (_publishCommand.ServiceProviderNeedsRebuild)
                        {
                            _publishCommand.StartRebuildServiceProvider(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModelStatusTextBlock.Text = $"Error switching tabs: {ex.Message}";
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Unsubscribe from events
            if (MainTabControl != null)
            {
                // Removes the handler added in the constructor before the base class processes the
                // close. The null check covers a close before the control exists.
                MainTabControl.SelectionChanged -= MainTabControl_SelectionChanged;
            }
            
            base.OnClosing(e);
        }

        #endregion

        #region UI Update Methods

        /// <summary>
        /// Gets the current Hub ID from the dialog
        /// </summary>
        public string GetHubId() => HubIdTextBox.Text;

        /// <summary>
        /// Gets the current Group ID from the dialog
        /// </summary>
        public string GetGroupId() => GroupIdTextBox.Text;

        /// <summary>
        /// Gets the current Model URN from the dialog
        /// </summary>
        public string GetModelUrn() => ModelUrnTextBox.Text;

        /// <summary>
        /// Gets the current Payload Folder path from the dialog
        /// </summary>
        public string GetPayloadFolder() => PayloadFolderTextBox.Text;

        /// <summary>
        /// Gets the current OAuth2 Key from the dialog
        /// </summary>
        public string GetOAuth2Key() => OAuth2KeyTextBox.Text;

        /// <summary>
        /// Gets the current OAuth2 Secret from the dialog
        /// </summary>
        public string GetOAuth2Secret() => OAuth2SecretPasswordBox.Password;

        /// <summary>
        /// Gets the current Legacy mode setting from the dialog
        /// </summary>
        public bool GetLegacyMode() => LegacyCheckBox.IsChecked ?? false;

        /// <summary>
        /// Gets the GeneratePayload button for external control
        /// </summary>
        public Button GeneratePayloadButtonControl => GeneratePayloadButton;

        /// <summary>
        /// Gets the UploadProgressBar for external control
        /// </summary>
        public ProgressBar UploadProgressBarControl => UploadProgressBar;

        /// <summary>
        /// Gets the UploadStatusTextBlock for external control
        /// </summary>
        public TextBlock UploadStatusTextBlockControl => UploadStatusTextBlock;

        /// <summary>
        /// Refresh the payload files list - called externally after payload generation
        /// </summary>
        public void RefreshPayloadFiles()
        {
            // Public wrapper that lets the command refresh the rows after generation. The call
            // must come on the UI thread, because changing a bound ObservableCollection from
            // another thread throws.
            RefreshPayloadFilesList();
        }

        /// <summary>
        /// Update the parameters list with loaded data (called from PublishCommand)
        /// </summary>
        public void UpdateParametersList(List<ParameterInfo> parameters)
        {
            // Entries are copied into new ParameterInfo objects. Later dialog edits, such as
            // setting "Registering...", therefore leave the caller's objects untouched.
            _parameters.Clear();
            foreach (var param in parameters)
            {
                _parameters.Add(new ParameterInfo
                {
                    Name = param.Name,
                    Type = param.Type,
                    Group = param.Group,
                    Status = param.Status,
                    Description = param.Description,
                    SchemaJson = param.SchemaJson
                });
            }
            // The list view is bound to the filtered copy, so without this call the visible rows
            // would not change.
            FilterParameters(); // Update filtered list
        }

        /// <summary>
        /// Update parameter processing status (called from PublishCommand)
        /// </summary>
        public void UpdateParameterStatus(string status)
        {
            // This one callback ends both loading and registration, so it re-enables both buttons
            // whichever operation finished.
            ParametersStatusTextBlock.Text = status;
            ListParametersButton.IsEnabled = true;
            
            // Re-enable register button if it was disabled
            RegisterParametersButton.IsEnabled = true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only a model box that is not read-only pushes its value to the command. Any sender
        /// rebuilds the agent message, which returns at once while the panel is hidden.
        /// </summary>
        private void OnTextBoxChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Update PublishCommand when text changes
                if (sender == HubIdTextBox && !HubIdTextBox.IsReadOnly)
                {
                    _publishCommand.UpdateHubId(HubIdTextBox.Text);
                }
                else if (sender == GroupIdTextBox && !GroupIdTextBox.IsReadOnly)
                {
                    _publishCommand.UpdateGroupId(GroupIdTextBox.Text);
                }
                else if (sender == ModelUrnTextBox && !ModelUrnTextBox.IsReadOnly)
                {
                    _publishCommand.UpdateLineageUrn(ModelUrnTextBox.Text);
                }
                RefreshAecdmAgentQueryText();
            }
            catch (Exception ex)
            {
                ModelStatusTextBlock.Text = $"Error updating model information: {ex.Message}";
            }
        }

        /// <summary>
        /// Passes this window so the command can write the active document's values into it. Errors
        /// appear both in the status line and in a message box.
        /// </summary>
        private void RefreshModelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refresh the dialog from the active document
                _publishCommand.RefreshDialogWithActiveDocument(this);
            }
            catch (Exception ex)
            {
                ModelStatusTextBlock.Text = $"Error refreshing model info: {ex.Message}";
                MessageBox.Show($"Error refreshing model information: {ex.Message}", "Error", 
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The command resolves and opens the typed path. On success, the resolved path, which may
        /// differ from the typed text, replaces the box contents.
        /// </summary>
        private void OpenPayloadFolderButton_Click(object sender, RoutedEventArgs e)
        {
            if (_publishCommand.TryOpenPayloadFolderForDialog(PayloadFolderTextBox.Text, out var resolvedPath, out var error))
            {
                PayloadFolderTextBox.Text = resolvedPath;
                ModelStatusTextBlock.Text = $"Opened payload folder: {resolvedPath}";
                // The colour is set back to black because an earlier error may have left it red.
                ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Black;
            }
            else
            {
                ModelStatusTextBlock.Text = $"Error opening payload folder: {error}";
                ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
            }
        }

        /// <summary>
        /// Checks the required fields locally, then asks the command to validate the hub and group.
        /// </summary>
        private async void ValidateButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidateButton.IsEnabled = false;
                ValidateButton.Content = "Validating...";

                // Get current values from dialog
                var hubId = HubIdTextBox.Text?.Trim();
                var groupId = GroupIdTextBox.Text?.Trim();
                var oauth2Key = OAuth2KeyTextBox.Text?.Trim();
                // Each value is trimmed, so surrounding spaces do not count. A null Text or
                // Password stays null and is rejected by the IsNullOrEmpty checks below.
                var oauth2Secret = OAuth2SecretPasswordBox.Password?.Trim();

                // Validate inputs
                if (string.IsNullOrEmpty(hubId))
                {
                    ModelStatusTextBlock.Text = "Hub ID is required for validation.";
                    ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    // Each early return still passes through finally, which restores the button.
                    return;
                }

                if (string.IsNullOrEmpty(groupId))
                {
                    ModelStatusTextBlock.Text = "Group ID is required for validation.";
                    ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    return;
                }

                // The credentials are only checked for presence here. ValidateGroupIdAsync
                // receives just the hub and group IDs.
                if (string.IsNullOrEmpty(oauth2Key) || string.IsNullOrEmpty(oauth2Secret))
                {
                    ModelStatusTextBlock.Text = "OAuth2 credentials are required for validation.";
                    ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    return;
                }

                // Call PublishCommand validation method
                ModelStatusTextBlock.Text = "Validating Group ID...";
                ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Black;

                // The await resumes on the UI thread's context, so the status controls can be
                // updated directly afterwards.
                var result = await _publishCommand.ValidateGroupIdAsync(hubId, groupId);

                if (result.IsValid)
                {
                    ModelStatusTextBlock.Text = $"✓ Group ID is valid. Group ID: {result.GroupId}";
                    ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Black;
                }
                else
                {
                    ModelStatusTextBlock.Text = $"✗ Validation failed: {result.ErrorMessage}";
                    ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
            catch (Exception ex)
            {
                ModelStatusTextBlock.Text = $"Validation error: {ex.Message}";
                ModelStatusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
            }
            finally
            {
                // finally runs on success, failure and early return alike, so the button never
                // stays disabled or labelled "Validating...".
                ValidateButton.IsEnabled = true;
                ValidateButton.Content = "Validate";
            }
        }

        /// <summary>
        /// Shows the selected parameter's schema, pretty-printed. A null selection or an empty
        /// schema shows the placeholder text instead.
        /// </summary>
        private void ParametersListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var selectedParameter = ParametersListView.SelectedItem as ParameterInfo;
                if (selectedParameter != null && !string.IsNullOrEmpty(selectedParameter.SchemaJson))
                {
                    // Format JSON for better readability
                    SchemaJsonTextBox.Text = FormatJsonString(selectedParameter.SchemaJson);
                }
                else
                {
                    SchemaJsonTextBox.Text = "No schema available for selected parameter.";
                }
            }
            catch (Exception ex)
            {
                SchemaJsonTextBox.Text = $"Error displaying schema: {ex.Message}";
            }
        }

        /// <summary>
        /// JObject.Parse accepts only a JSON object, so an array, a bare value or malformed text
        /// falls to the catch and is shown unchanged. For example, {"a":1} becomes an indented
        /// multi-line object.
        /// </summary>
        private string FormatJsonString(string jsonString)
        {
            try
            {
                if (string.IsNullOrEmpty(jsonString))
                    return "No schema data available.";

                // Parse and format JSON with indentation
                var jsonObject = JObject.Parse(jsonString);
                return jsonObject.ToString(Newtonsoft.Json.Formatting.Indented);
            }
            catch
            {
                // If JSON parsing fails, return original string
                return jsonString;
            }
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterParameters();
        }

        private void FilterParameters()
        {
            try
            {
                // The filtered copy is rebuilt from scratch each time, so the list view's
                // selection is lost with the old entries.
                _filteredParameters.Clear();

                // Lower-casing both sides gives a case-insensitive match under the current
                // culture. The null-conditional covers calls made before the search box exists.
                var searchText = SearchTextBox?.Text?.Trim().ToLower() ?? "";

                // If empty, show all parameters
                if (string.IsNullOrEmpty(searchText))
                {
                    foreach (var param in _parameters)
                    {
                        _filteredParameters.Add(param);
                    }
                }
                else
                {
                    // Filter by description containing search text
                    foreach (var param in _parameters)
                    {
                        // Only Description is searched, not Name, and entries with no description
                        // never match a non-empty search. For example, "length" matches "Overall
                        // Length".
                        if (!string.IsNullOrEmpty(param.Description) && 
                            param.Description.ToLower().Contains(searchText))
                        {
                            _filteredParameters.Add(param);
                        }
                    }
                }

                // Clear schema display when filtering
                SchemaJsonTextBox.Text = "Select a parameter from the filtered list to view its schema...";
            }
            catch (Exception ex)
            {
                SchemaJsonTextBox.Text = $"Error filtering parameters: {ex.Message}";
            }
        }

        /// <summary>
        /// Appends a month-day.hour-minute stamp taken from the local clock when the dialog is
        /// constructed, so the title changes with each opening. If formatting throws, the fixed
        /// prefix is used alone.
        /// </summary>
        private void SetDialogVersion()
        {
            try
            {
                // Format: MMdd.HHmm (month/day.hour/minute)
                var buildVersion = DateTime.Now.ToString("MMdd.HHmm");
                
                // Add version to dialog title
                Title = $"AEC Data Model Publisher v1.0.0.3.{buildVersion}";
            }
            catch (Exception)
            {
                // Fallback in case of any error
                Title = "AEC Data Model Publisher v1.0.0.3";
            }
        }

        /// <summary>
        /// Update upload result status in GUI (called from PublishCommand)
        /// </summary>
        /// <param name="success">True if upload succeeded, false if failed</param>
        /// <param name="errorMessage">Error message if upload failed</param>
        public void UpdateUploadStatus(bool success, string errorMessage)
        {
            // Closes out an upload started by UploadPayloadButton_Click: rows still marked
            // Uploading get their final status. Both branches then restore the button and the
            // progress bar.
            try
            {
                if (success)
                {
                    // Mark uploading files as uploaded
                    var uploadingFiles = _payloadFiles.Where(f => f.UploadStatus == "Uploading").ToList();
                    foreach (var file in uploadingFiles)
                    {
                        // Keep display-only distinction for non-JSON files
                        var extension = System.IO.Path.GetExtension(file.FileName).ToLowerInvariant();
                        // On success, non-JSON rows return to their display-only text, so only
                        // JSON rows read "Uploaded".
                        file.UploadStatus = extension == ".json" ? "Uploaded" : "Not Uploaded (Display Only)";
                    }
                    
                    // Counts the rows that were uploading, filtered to .json. For example, two
                    // JSON files and one log file report "Successfully uploaded 2 JSON files."
                    var uploadedCount = uploadingFiles.Count(f => System.IO.Path.GetExtension(f.FileName).ToLowerInvariant() == ".json");
                    UploadStatusTextBlock.Text = $"Successfully uploaded {uploadedCount} JSON files.";
                }
                else
                {
                    // Mark uploading files as failed
                    var uploadingFiles = _payloadFiles.Where(f => f.UploadStatus == "Uploading").ToList();
                    foreach (var file in uploadingFiles)
                    {
                        // On failure, every uploading row, JSON or not, reads "Upload Failed".
                        file.UploadStatus = "Upload Failed";
                    }
                    
                    // A null or empty message falls back to a pointer to the logs.
                    var errorStatus = string.IsNullOrEmpty(errorMessage) ? "Upload failed. Check logs for details." : $"Upload failed: {errorMessage}";
                    UploadStatusTextBlock.Text = errorStatus;
                }
                
                // This reset ends the busy state that a successful start in
                // UploadPayloadButton_Click leaves in place.
                UploadPayloadButton.IsEnabled = true;
                UploadProgressBar.Visibility = Visibility.Collapsed;
                UploadProgressBar.IsIndeterminate = false;
            }
            catch (Exception ex)
            {
                UploadStatusTextBlock.Text = $"Error updating upload status: {ex.Message}";
            }
        }

        #endregion

        #region Supporting Classes

        /// <summary>
        /// Row model for one parameter. Every setter raises PropertyChanged, with the name filled
        /// in by CallerMemberName, even when the value is unchanged, so bound cells such as Status
        /// update as soon as a handler assigns them.
        /// </summary>
        public class ParameterInfo : INotifyPropertyChanged
        {
            private string _name;
            private string _type;
            private string _group;
            private string _status;
            private string _description;
            private string _schemaJson;

            public string Name
            {
                get => _name;
                set
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }

            public string Type
            {
                get => _type;
                set
                {
                    _type = value;
                    OnPropertyChanged();
                }
            }

            public string Group
            {
                get => _group;
                set
                {
                    _group = value;
                    OnPropertyChanged();
                }
            }

            public string Status
            {
                get => _status;
                set
                {
                    _status = value;
                    OnPropertyChanged();
                }
            }

            public string Description
            {
                get => _description;
                set
                {
                    _description = value;
                    OnPropertyChanged();
                }
            }

            public string SchemaJson
            {
                get => _schemaJson;
                set
                {
                    _schemaJson = value;
                    OnPropertyChanged();
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // The null-conditional invoke skips raising the event when nothing has subscribed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Row model for one payload file. Status records generation, and UploadStatus moves
        /// through values such as "Not Uploaded", "Uploading", "Uploaded" and "Upload Failed" as
        /// the handlers set them; each change refreshes the bound row.
        /// </summary>
        public class PayloadFileInfo : INotifyPropertyChanged
        {
            private string _fileName;
            private string _created;
            private string _status;
            private string _uploadStatus;

            public string FileName
            {
                get => _fileName;
                set
                {
                    _fileName = value;
                    OnPropertyChanged();
                }
            }

            public string Created
            {
                get => _created;
                set
                {
                    _created = value;
                    OnPropertyChanged();
                }
            }

            public string Status
            {
                get => _status;
                set
                {
                    _status = value;
                    OnPropertyChanged();
                }
            }

            public string UploadStatus
            {
                get => _uploadStatus;
                set
                {
                    _uploadStatus = value;
                    OnPropertyChanged();
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        #endregion
    }
}
