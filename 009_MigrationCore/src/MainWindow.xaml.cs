/*
 * Hosts a WPF window that lets the user pick a previously installed version and a set of data
 * categories, then migrates the checked categories and reports the result. The constructor builds
 * a MigrationDataCollection with one MigrationData per available version, each holding its own
 * CategoryItem list, and makes it the window's DataContext. It ends the process when the version
 * keys, previous versions, language match or database engine check fail. OkBtn_Click validates the
 * choice on the UI thread, then starts a background task that calls one BLManager method per
 * checked category ID in list order, collecting LogItem records in a shared list and appending
 * progress text through the dispatcher. After the loop HandleAuthors may add an authors step,
 * LogManager writes the log file, a Confirm window is shown and ModifyPanelsVisibility restores
 * the panels that OkBtn_Click hid.
 */
using ASRepository;
using MigrationCore.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace MigrationCore
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public Action HelpAction;

        public MainWindow()
        {
            // InitializeComponent must run first, because the later lines touch OkBtn and
            // InitDataCategories looks up images with TryFindResource, which needs the resources
            // loaded from the XAML.
            InitializeComponent();

            // Setting MigrationData assigns the DataContext, so bindings in the XAML see the
            // collection and its CurruentMigrationData from here on.
            this.MigrationData = LoadMigrationData();

            // Without the current version keys nothing can proceed: the OK button is hidden, a
            // message is shown, and Kill ends the process at once instead of closing the window
            // through the normal shutdown path.
            if (!VersionManager.DetectCurrentVersionKeys())
            {
                this.OkBtn.Visibility = Visibility.Hidden;
                System.Windows.MessageBox.Show(Resource.installationProblems);
                Process.GetCurrentProcess().Kill();
            }

            // The same call with the same true argument later supplies the folder for the log file
            // in OkBtn_Click's task, so creating it here lets LogManager write there.
            string logDirPath = VersionManager.GetMigrationLogPath(true);
            if (!Directory.Exists(logDirPath))
            {
                Directory.CreateDirectory(logDirPath);
            }

            // An empty list means GetAvailableVersions returned nothing, and LoadMigrationData
            // then left CurruentMigrationData unset; the process is ended because OkBtn_Click
            // would have no version to read.
            if (this.MigrationData.MigrationDataList.Count == 0)
            {
                this.OkBtn.Visibility = Visibility.Hidden;
                System.Windows.MessageBox.Show(Resource.errorNoPreviousVersions);
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                // language becomes true if at least one available version passes IsSameLanguage;
                // the loop does not stop at the first match, but the result is the same.
                bool language = false;

                foreach (Versions version in new VersionManager().GetAvailableVersions())
                {
                    if (VersionManager.IsSameLanguage(version))
                    {
                        language = true;
                    }
                }

                // When no version matches the language, the process ends silently only if
                // IsStartedFromAS is true; otherwise the window stays open and the check in
                // OkBtn_Click reports the mismatch for the chosen version.
                if (!language)
                {
                    if (VersionManager.IsStartedFromAS())
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }
            }

            // The database engine check is skipped when IsStartedFromAS is true; otherwise a false
            // result from CheckDbEngine(true) ends the process.
            if (!VersionManager.IsStartedFromAS())
            {
                if (!DatabaseFactory.CreateDatabase().CheckDbEngine(true))
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        /// <summary>
        /// Builds one MigrationData per version, in the order GetAvailableVersions returns them,
        /// each with its own newly created categories. Example: with two versions A and B the
        /// collection holds two items with separate CategoryItem objects, so checking a box under A
        /// leaves B unchanged, and B becomes the current selection. With zero versions the
        /// collection comes back empty and has no current item.
        /// </summary>
        private MigrationDataCollection LoadMigrationData()
        {
            MigrationDataCollection migrationData = new MigrationDataCollection();

            foreach (Versions version in new VersionManager().GetAvailableVersions())
            {
                MigrationData item = new MigrationData(version.Name);
                // Each item keeps the Versions object itself, which OkBtn_Click later passes to
                // every BLManager call.
                item.VersionItem = version;
                // New CategoryItem instances per version mean both the check states and the
                // AstorAddIn handler wired in InitDataCategories are separate for each version.
                this.InitDataCategories(item);

                migrationData.MigrationDataList.Add(item);
            }

            if (migrationData.MigrationDataList.Count > 0)
            {
                // The last version in the list becomes the preselected one; it is the item
                // OkBtn_Click and the select-all and clear-all buttons act on unless the UI
                // changes the selection.
                migrationData.CurruentMigrationData = migrationData.MigrationDataList.Last();
            }

            return migrationData;
        }

        /// <summary>
        /// Fills data.Categories with twelve items in three groups: CONTENT1, SETTINGS and
        /// CONTENT2. The second argument of each CategoryItem matches a case label in OkBtn_Click's
        /// switch, so a new category needs an entry here and a case there with exactly the same
        /// string, including the spelling CompuondProfiles. The order of the Add calls is also the
        /// order in which checked categories are migrated.
        /// </summary>
        private void InitDataCategories(MigrationData data)
        {
            data.Categories.Add(new CategoryItem(CategoryType.CONTENT1, "Profiles", Resource.UserSection, Resource.ldProfiles, true, true, this.TryFindResource("imgProfiles") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.CONTENT1, "CompuondProfiles", Resource.CompuondProfiles, Resource.ldCompound, true, true, this.TryFindResource("imgCompuondProfiles") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.CONTENT1, "Bolts", Resource.Bolts, Resource.ldBolts, true, true, this.TryFindResource("imgBolts") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.CONTENT1, "Gratings", Resource.Gratings, Resource.ldGratings, true, true, this.TryFindResource("imgGratingsSupportFiles") as ImageSource, false, null));

            data.Categories.Add(new CategoryItem(CategoryType.SETTINGS, "Defaults", Resource.Defaults, Resource.ldDefaults, true, true, this.TryFindResource("imgDefaults") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.SETTINGS, "Joint", Resource.Joint, Resource.ldJoints, true, true, this.TryFindResource("imgJoint") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.SETTINGS, "JointsGUI", Resource.JointsGUI, Resource.ldJointsGui, true, true, this.TryFindResource("imgJointsGUI") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.SETTINGS, "AdvanceDetailing", Resource.AdvanceDetailing, Resource.ldAdvanceDetailing, true, true, this.TryFindResource("imgAdvanceDetailing") as ImageSource, false, null));

            // UICustomization is the only item that passes an image in the last argument as well
            // as the seventh; both come from the same resource key.
            CategoryItem uiCustomization = new CategoryItem(CategoryType.CONTENT2, "UICustomization", Resource.UICustomization, Resource.ldUICustomization, true, true, this.TryFindResource("imgUICustomization") as ImageSource, false, this.TryFindResource("imgUICustomization") as ImageSource);

            CategoryItem astorAddIn = new CategoryItem(CategoryType.CONTENT2, "AstorAddIn", Resource.AstorAddIn, Resource.ldAstorAddIn, true, true, this.TryFindResource("imgAstorAddIn") as ImageSource, false, null);

            // IsChecked is a dependency property on CategoryItem, so change notification is taken
            // from its DependencyPropertyDescriptor rather than from an event on the class.
            DependencyPropertyDescriptor prop = DependencyPropertyDescriptor.FromProperty(CategoryItem.IsCheckedProperty, typeof(CategoryItem));

            // Whenever AstorAddIn's IsChecked changes, UICustomization is enabled or disabled to
            // match. The handler runs only on a change, so it does not set UICustomization's
            // initial IsEnabled; it also runs when the select-all and clear-all buttons set
            // IsChecked on every item.
            prop.AddValueChanged(astorAddIn, (ob, atr) =>
            {
                uiCustomization.IsEnabled = astorAddIn.IsChecked;
            });

            // AstorAddIn is added before UICustomization, so when both are checked the add-in
            // migration runs first in OkBtn_Click's loop.
            data.Categories.Add(astorAddIn);
            data.Categories.Add(uiCustomization);

            data.Categories.Add(new CategoryItem(CategoryType.CONTENT2, "SupportFiles", Resource.SupportFiles, Resource.ldSupportFiles, true, true, this.TryFindResource("imgSupportFiles") as ImageSource, false, null));
            data.Categories.Add(new CategoryItem(CategoryType.CONTENT2, "AstorBaseAttributes", Resource.AstorBaseAttributes, Resource.ldAstorBaseAttributes, true, true, this.TryFindResource("imgAstorBaseAttributes") as ImageSource, false, null));

        }

        /// <summary>
        /// Thin wrapper over DataContext; the getter returns null if DataContext holds anything
        /// other than a MigrationDataCollection.
        /// </summary>
        internal MigrationDataCollection MigrationData
        {
            get { return this.DataContext as MigrationDataCollection; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// DragMove lets the window be moved by dragging the element this handler is attached to;
        /// it throws if the left mouse button is not down when called.
        /// </summary>
        private void DragWindow(object sender, RoutedEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Ends the process immediately, so any running migration task stops with it and no further
        /// log is written.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Starts whatever Resource.HelpUrl names through Process.Start.
        /// </summary>
        private void HelpCommand(object sender, RoutedEventArgs e)
        {
            Process.Start(Resource.HelpUrl);
        }

        /// <summary>
        /// Runs one migration. The UI-thread part checks preconditions and switches to the progress
        /// view; each early return after that switch calls ModifyPanelsVisibility to undo it. The
        /// work itself runs in a background task, and this handler returns as soon as the task is
        /// started.
        /// </summary>
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // Captured by the background task and set by every category except SupportFiles and
            // UICustomization; it decides whether HandleAuthors runs the authors step after the
            // loop.
            bool shouldMigrateAuthors = false;

            // Both singletons are reset at the start of each run; the log file name at the end is
            // formatted from DateTimeHelper.Instance.Datetime.
            DateTimeHelper.Instance.Reset();
            DBCleaner.Instance.Reset();

            // This check comes before any panel change, so returning here needs no restore. It is
            // skipped when IsStartedFromAS is true.
            if (!VersionManager.IsStartedFromAS() && VersionManager.IsACADStarted())
            {
                System.Windows.MessageBox.Show(Resource.acadStartedError);
                return;
            }

            // Switches to the progress view: the three buttons and the main panel are hidden, the
            // second panel and progress area shown. Each Invoke runs the assignment on the
            // control's dispatcher and waits for it; the Func wrapper works because an assignment
            // expression yields the assigned value.
            this.CloseBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.CloseBtn.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.CancelBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.CancelBtn.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.OkBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.OkBtn.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.pnlMain.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.pnlMain.Visibility = System.Windows.Visibility.Collapsed), System.Windows.Threading.DispatcherPriority.Background);
            this.pnlSecond.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.pnlSecond.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.spProgress.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.spProgress.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.tbHelperTopText.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.tbHelperTopText.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);

            // Shared by the loop and HandleAuthors; every step appends to it and LogManager writes
            // it out at the end. After this handler returns, only the background task touches it.
            List<LogItem> logs = new List<LogItem>();
            // Reads the selected version through the button's DataContext, which must be the
            // MigrationDataCollection; any other or null DataContext makes the as casts yield null
            // and this line throws.
            MigrationData data = (((sender as System.Windows.Controls.Button).DataContext as MigrationDataCollection).CurruentMigrationData);
            Versions version = data.VersionItem;

            // IsSameLanguage has three outcomes here: true continues, false shows a warning and
            // cancels, and an exception leads to a Yes/No question where Yes continues and No
            // cancels.
            try
            {
                if (!VersionManager.IsSameLanguage(version))
                {
                    System.Windows.MessageBox.Show(Resource.languageWarning, Resource.languageWarningTitle, System.Windows.MessageBoxButton.OK);
                    // The progress view is already shown at this point, so it is switched back
                    // before returning.
                    this.ModifyPanelsVisibility();
                    return;
                }
            }
            catch (Exception)
            {
                // Reached when IsSameLanguage throws for this version, so the language could not
                // be compared and the user decides.
                if (System.Windows.MessageBox.Show(Resource.languageWarning1, Resource.languageWarningTitle, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                {
                    System.Windows.MessageBox.Show(Resource.operationCancelled);
                    this.ModifyPanelsVisibility();
                    return;
                }
            }

            // Counts checked categories to size the progress bar. Each IsChecked must hold a
            // value, because .Value on a null bool? throws InvalidOperationException. Example:
            // Profiles, Bolts and SupportFiles checked gives 3, so the bar runs from 0 to 3 in
            // steps of one per category.
            int shouldMigrateCnt = 0;

            foreach (CategoryItem item in data.Categories)
            {
                if (item.IsChecked.Value)
                {
                    shouldMigrateCnt++;
                }
            }

            // With nothing checked there is nothing to migrate; the user is told to select
            // something and the panels are restored.
            if (shouldMigrateCnt == 0)
            {
                System.Windows.MessageBox.Show(Resource.mustSelect);
                this.ModifyPanelsVisibility();
                return;
            }
            else
            {
                this.pbStatus.Dispatcher.Invoke(new Func<double>(() => this.pbStatus.Maximum = shouldMigrateCnt), System.Windows.Threading.DispatcherPriority.Background);
            }

            // Value is reset to 0 so a second run in the same window starts from an empty bar.
            this.pbStatus.Dispatcher.Invoke(new Func<double>(() => this.pbStatus.Value = 0), System.Windows.Threading.DispatcherPriority.Background);

            // The IDs are copied into an array on the UI thread before the task starts, so
            // checkbox changes during the run do not alter what is migrated. The array keeps the
            // order of data.Categories.
            string[] allItems = data.Categories.Where(ci => ci.IsChecked.Value).Select(ci => ci.CategoryID).ToArray();

            // Runs the migration off the UI thread so the window can repaint; each UI change
            // inside goes through Dispatcher.Invoke, which waits for the UI thread to apply it
            // before the loop continues.
            Task.Factory.StartNew(() =>
            {
                // The visual log is cleared at the start of each run; every later line is prefixed
                // with a newline, so the text begins with an empty line.
                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = ""), System.Windows.Threading.DispatcherPriority.Background);

                foreach (string item in allItems)
                {
                    // Each case follows one pattern: write a Started line, call one BLManager
                    // method with the chosen version and add its log items, on an exception add a
                    // failed Subtitle entry and show the formatted error, then write a Finished
                    // line. An ID with no case is skipped silently but still advances the progress
                    // bar.
                    switch (item)
                    {
                        // SupportFiles does not set shouldMigrateAuthors, so selecting only it
                        // skips the authors step.
                        case "SupportFiles":
                            {
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.SupportFiles, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);

                                try
                                {
                                    // Exceptions are caught per category, so one failed step does
                                    // not stop the loop; the failure is recorded with Success
                                    // false, which later marks the whole run as failed in the
                                    // Confirm window.
                                    logs.AddRange(BLManager.MoveSupportFiles(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.SupportFilesError, exception.Message);
                                    // The entry combines the category's error text with the
                                    // exception message; Success false makes it count toward
                                    // isFail below.
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.SupportFiles, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        // This and the later authors-related cases set shouldMigrateAuthors before
                        // anything else, so the flag stays set even when their migration throws.
                        case "Profiles":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.ProfilesVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateProfiles(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.ProfilesError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.ProfilesVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "CompuondProfiles":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.CompuondProfilesVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateCompuond(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.CompuondProfilesError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.CompuondProfilesVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "Defaults":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.DefaultsVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateDefaults(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.DefaultsError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.DefaultsVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "AstorAddIn":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AstorAddInVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateAstorAddIn(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.AstorAddInError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AstorAddInVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "Joint":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.JointVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateJoint(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.JointError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.JointVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "JointsGUI":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.JointsGUIVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateJointsGUI(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.JointsGUIError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.JointsGUIVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "Gratings":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.GratingsVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateGratings(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.GratingsError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.GratingsVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        // UICustomization, like SupportFiles, leaves shouldMigrateAuthors
                        // unchanged. allItems was filtered on IsChecked alone, so a checked but
                        // disabled UICustomization item is still migrated.
                        case "UICustomization":
                            {
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.UICustomizationVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateUICustomization(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.UICustomizationError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.UICustomizationVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "Bolts":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.BoltsVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateBolts(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.BoltsError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.BoltsVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "AdvanceDetailing":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AdvanceDetailingVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateAdvanceDetailing(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.AdvanceDetailingError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AdvanceDetailingVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                        case "AstorBaseAttributes":
                            {
                                shouldMigrateAuthors = true;
                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AstorBaseAttributesMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                try
                                {
                                    logs.AddRange(BLManager.MigrateAstorBaseAttributes(version));
                                }
                                catch (Exception exception)
                                {
                                    string message = string.Format(Resource.AstorBaseAttributesError, exception.Message);
                                    logs.Add(new LogItem() { MessageType = LogItemType.Subtitle, Message = message, Success = false, ShouldLog = true });
                                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + Environment.NewLine + message), System.Windows.Threading.DispatcherPriority.Background);
                                }

                                this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AstorBaseAttributesMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                                break;
                            }
                    }

                    // The increment sits after the switch, so it runs once per ID whether the step
                    // succeeded, failed or had no case; with N checked items the bar ends at N,
                    // its Maximum.
                    this.pbStatus.Dispatcher.Invoke(new Func<double>(() => this.pbStatus.Value++), System.Windows.Threading.DispatcherPriority.Background);
                }

                // Runs after all categories, so the authors step happens at most once per run and
                // its log items follow those of the categories.
                this.HandleAuthors(shouldMigrateAuthors, logs, version);

                try
                {
                    // Resource.logName is a format string whose first placeholder receives the
                    // run's date value from DateTimeHelper.
                    string logFileName = string.Format(Resource.logName, DateTimeHelper.Instance.Datetime);
                    string logPath = VersionManager.GetMigrationLogPath(true);

                    // LogManager receives the full path and the bare file name separately.
                    LogManager.BuildLogFile(logs, Path.Combine(logPath, logFileName), logFileName);

                    // The Confirm window must be created on the UI thread, so it is built inside
                    // Application.Current.Dispatcher.Invoke instead of on the task's thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Any single entry with Success false marks the run as failed; an empty
                        // log list counts as success.
                        bool isFail = logs.Any(c => !c.Success);

                        // The path given to Confirm joins folder and file name with a backslash
                        // and names the file just written.
                        Confirm confirm = new Confirm(String.Format("{0}\\{1}", logPath, logFileName), isFail);
                        confirm.Show();
                    }));
                }
                catch (Exception)
                {
                }

                // Reached both after a successful log write and after an exception from it is
                // swallowed, so the main panel and buttons come back in either case.
                this.ModifyPanelsVisibility();
            });
        }

        /// <summary>
        /// Adds the authors migration when any category that needs it was selected. Any exception,
        /// from the migration or the dispatcher calls, is swallowed with no log entry, and the
        /// Finished line is then not written.
        /// </summary>
        private void HandleAuthors(bool shouldMigrateAuthors, List<LogItem> logs, Versions version)
        {
            try
            {
                if (shouldMigrateAuthors)
                {
                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AuthorsTableVisualMessage, Resource.Started, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                    // MigrateAuthors gets the same version as the category steps, and its items
                    // are appended to the shared list.
                    logs.AddRange(BLManager.MigrateAuthors(version));
                    this.tbVisualLog.Dispatcher.Invoke(new Func<string>(() => this.tbVisualLog.Text = this.tbVisualLog.Text + string.Format("{2}{0} {1}", Resource.AuthorsTableVisualMessage, Resource.Finished, Environment.NewLine)), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Undoes the panel switch made by OkBtn_Click so the user can start another run or leave,
        /// and also hides tbStatus and pbStatus. Every change goes through the dispatcher, so it
        /// can be called from the UI thread or from the background task.
        /// </summary>
        private void ModifyPanelsVisibility()
        {
            this.tbStatus.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.tbStatus.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.pbStatus.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.pbStatus.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.CloseBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.CloseBtn.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.CancelBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.CancelBtn.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.OkBtn.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.OkBtn.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.pnlMain.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.pnlMain.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
            this.pnlSecond.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.pnlSecond.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.spProgress.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.spProgress.Visibility = System.Windows.Visibility.Hidden), System.Windows.Threading.DispatcherPriority.Background);
            this.tbHelperTopText.Dispatcher.Invoke(new Func<System.Windows.Visibility>(() => this.tbHelperTopText.Visibility = System.Windows.Visibility.Visible), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Sets pbStatus's Visibility through the window's dispatcher so it can be called from any
        /// thread; the delegate points at pbStatus.SetValue and the object array supplies its two
        /// arguments.
        /// </summary>
        public void ShowHideProgressBar(Visibility value)
        {
            UpdateProgressBarDelegate del = new UpdateProgressBarDelegate(this.pbStatus.SetValue);
            base.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] { System.Windows.UIElement.VisibilityProperty, value });
        }

        /// <summary>
        /// Matches the signature of DependencyObject.SetValue(DependencyProperty, object), which
        /// lets that method be wrapped and passed to Dispatcher.Invoke with an argument array.
        /// </summary>
        public delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);

        /// <summary>
        /// Checks every category of the current version. ToList gives a List so ForEach can be
        /// used; setting AstorAddIn to true also re-enables UICustomization through the
        /// value-changed handler. Like OkBtn_Click, it needs the button's DataContext to be the
        /// MigrationDataCollection.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            ((sender as System.Windows.Controls.Button).DataContext as MigrationDataCollection).CurruentMigrationData.Categories.ToList().ForEach(o => o.IsChecked = true);
        }

        /// <summary>
        /// Clears every category of the current version; unchecking AstorAddIn disables
        /// UICustomization through the handler, and pressing OK afterwards reports that nothing is
        /// selected.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            ((sender as System.Windows.Controls.Button).DataContext as MigrationDataCollection).CurruentMigrationData.Categories.ToList().ForEach(o => o.IsChecked = false);
        }
    }
}
