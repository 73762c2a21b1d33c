/*
 * Drives the fabrication settings dialog and keeps every edit made while it is open inside one
 * transaction group and transaction. InitControls opens both. OK runs ClickedOK, which applies
 * colours, service and item-file loads and unloads, and fluid settings, then commits and
 * assimilates the group. Closing without OK goes through HandleDialogClose, which rolls the group
 * back. The pages' data is read from the shared ViewModelStore view models, and CleanUp resets
 * those view models at the end of either path. m_closeHandled makes sure an OK close is not also
 * treated as a cancel.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FabricationPartBrowser.Analytics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.WPFFramework;
namespace FabricationPartBrowser.ViewModels
{
    public class SettingsViewModel : ViewModel, INotifyPropertyChanged
    {
        private Document m_doc;
        /// <summary>
        /// Both are created and started in InitControls; ClickedOK and HandleDialogClose assume
        /// they exist, so InitControls must run before either.
        /// </summary>
        private TransactionGroup m_transactionGroup;
        private Transaction m_transaction;
        /// <summary>
        /// Set once OK has been applied or the close was already processed, so a later
        /// HandleDialogClose call does nothing.
        /// </summary>
        private bool m_closeHandled;
        private bool m_isConnectionIndicatorsTabEnabled = true;
        public bool IsConnectionIndicatorsTabEnabled {
            get
            {
                return m_isConnectionIndicatorsTabEnabled;
            }
            set
            {
                if (value != m_isConnectionIndicatorsTabEnabled)
                {
                    m_isConnectionIndicatorsTabEnabled = value;
                    NotifyPropertyChanged("IsConnectionIndicatorsTabEnabled");
                }
            }
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public SettingsViewModel()
        {
            OkCommand = new DelegateCommand(param => OkCommandHandler(param));
            CancelCommand = new DelegateCommand(param => CancelCommandHandler(param));
        }

        /// <summary>
        /// The window is closed only when ClickedOK returns true; the flag is set before Close so
        /// the close handler does not roll back the work just committed.
        /// </summary>
        private void OkCommandHandler(object param)
        {
            var click_ok = ClickedOK();
            if (click_ok == true)
            {
                m_closeHandled = true;
                ((param as Autodesk.UI.Windows.ChildWindow) as Window)?.Close();
            }
        }

        /// <summary>
        /// Only closes the window; the rollback happens in HandleDialogClose, because
        /// m_closeHandled is still false.
        /// </summary>
        private void CancelCommandHandler(object param)
        {
            ((param as Autodesk.UI.Windows.ChildWindow) as Window)?.Close();
        }

        public void InitControls(Document doc)
        {
            m_doc = doc;
            // Starting the group before the transaction lets HandleDialogClose undo even a
            // committed transaction by rolling back the group.
            m_transactionGroup = new TransactionGroup(doc, Properties.Resources.StringFabricationSettings);
            m_transactionGroup.Start();
            m_transaction = new Transaction(doc, Properties.Resources.StringFabricationSettings);
            m_transaction.Start();

            m_closeHandled = false;

            IsConnectionIndicatorsTabEnabled = true;
        }

        /// <summary>
        /// Applies every settings page to the document and returns true on each path, including the
        /// failure path inside the catch.
        /// </summary>
        private bool ClickedOK()
        {
            // The start time is kept so the reload duration can be recorded in the analytics at
            // the end.
            var start_installedservice_apply_time = DateTimeOffset.UtcNow;
            bool is_cloud_config = false;
            int files_that_failed_to_load = 0;
            // The colours come from the shared route-fill view model, so picks on that page are
            // applied here too.
            UIFabricationUtils.SetOpenConnectorIndicatorPlanColor(ViewModelStore.Instance.RouteFillSettingsViewModel.PlanColor);
            UIFabricationUtils.SetOpenConnectorIndicatorTowardsColor(ViewModelStore.Instance.RouteFillSettingsViewModel.TowardsColor);
            UIFabricationUtils.SetOpenConnectorIndicatorAwayColor(ViewModelStore.Instance.RouteFillSettingsViewModel.AwayColor);

            //Get lists of services and item files to unload/load.
            List<string> itemFileIdsToLoad = new List<string>();
            List<string> itemFileIdsToUnload = new List<string>();
            // Item file changes are gathered only if the item folders page was activated;
            // otherwise both lists stay empty and no item files are loaded or unloaded.
            if (ViewModelStore.Instance.ItemFoldersViewModel.Activated)
            {
                itemFileIdsToUnload = ViewModelStore.Instance.ItemFoldersViewModel.RemovedItemFiles.Select(x => x.Identifier).ToList();
                itemFileIdsToLoad = ViewModelStore.Instance.ItemFoldersViewModel.AddedItemFiles.Select(x => x.Identifier).ToList();
            }

            //Get lists of service ids to unload/load
            var configuration = FabricationConfiguration.GetFabricationConfiguration(m_doc);


            //Get a list of new service ids we want to install
            var newLoadedServices = ViewModelStore.Instance.ConfigurationsViewModel.LoadedServices.Select(x => x.Id).ToList();

            // When the document has no fabrication configuration this is null, and the filter
            // below then yields an empty list.
            var installedSerivceIds = configuration?.GetAllLoadedServices().Select(x => x.ServiceId).ToList();

            // Keeps the services shown as unloaded on the configurations page that are still
            // loaded in the configuration, so it contains only real changes; these ids are passed
            // to UnloadServicesAndItemFiles below.
            var serviceIdsToInstall = ViewModelStore.Instance.ConfigurationsViewModel.UnloadedServices.Where(x => installedSerivceIds != null && installedSerivceIds.Contains(x.Id))
                                                                            .Select(x => x.Id).ToList();

            // Loading and unloading happen only when the configuration is connected to its source
            // and is valid; otherwise only colours and fluid settings are applied.
            var open_fab_stream = UIFabricationUtils.IsFabConfigConnectedToSource(m_doc);
            bool config_reloaded = false;
            if (configuration != null && configuration.HasValidConfiguration())
            {
                if (open_fab_stream)
                {
                    try
                    {
                        // The count of files that failed to load is accumulated by reference
                        // across both load calls and later recorded as a metric.
                        configuration.LoadServicesInternal(newLoadedServices, ref files_that_failed_to_load);
                        //These files need to be loaded first if they are resolving conflicts
                        configuration.LoadItemFilesInternal(itemFileIdsToLoad, ref files_that_failed_to_load);

                        // Unloading runs only after the loads have been finalised without an
                        // exception.
                        configuration.FinaliseConfigurationChanges(true);
                    }
                    catch
                    {
                        // On any load failure the transaction is rolled back with failures
                        // cleared, the configuration changes are discarded, and the pane is told
                        // to refresh.
                        var failureHandlingOptions = m_transaction.GetFailureHandlingOptions();
                        failureHandlingOptions.SetClearAfterRollback(true);
                        m_transaction.SetFailureHandlingOptions(failureHandlingOptions);
                        m_transaction.RollBack();
                        if (open_fab_stream)
                        {
                            configuration.FinaliseConfigurationChanges(false);
                        }
                        //Notify UI that config has changed
                        FabPartBrowserApplication.getFabPartBrowerPane()?.OnFabricationConfigurationChanged(m_doc);

                        // Rolling back the group undoes everything done since InitControls;
                        // CleanUp then resets the pages, and returning true lets the window close.
                        if (m_transactionGroup.HasStarted())
                        {
                            m_transactionGroup.RollBack();
                        }
                        CleanUp();
                        return true;
                    }

                    configuration.UnloadServicesAndItemFiles(serviceIdsToInstall, itemFileIdsToUnload);
                    config_reloaded = true;
                }
            }

            //Apply Service fluid settings
            ViewModelStore.Instance.FabServicesFluidSettingsViewModel.SaveServiceFluidPropertiesGrid(m_doc);

            // If the commit does not succeed, the pending configuration changes are discarded and
            // the pane is refreshed, but the group is still assimilated below.
            if (TransactionStatus.Committed != m_transaction.Commit())
            {
                if (open_fab_stream)
                {
                    configuration.FinaliseConfigurationChanges(false);
                    //Notify UI that config has changed
                    FabPartBrowserApplication.getFabPartBrowerPane()?.OnFabricationConfigurationChanged(m_doc);

                }
            }
            // Assimilate merges the group's transactions into one undo entry in the document.
            if (m_transactionGroup.HasStarted())
            {
                m_transactionGroup.Assimilate();
            }

            CleanUp();
            // Metrics are recorded only when services and item files were actually reloaded.
            if (config_reloaded)
            {
                // The elapsed seconds cover everything from the start of ClickedOK, including the
                // colour and fluid steps.
                var reload_time = (DateTimeOffset.UtcNow.Subtract(start_installedservice_apply_time)).TotalSeconds;
                var fabmepbrowser_metrics = new Dictionary<FabricationPartBrowserMetrics, string>();
                fabmepbrowser_metrics.Add(FabricationPartBrowserMetrics.IsCloudConfig, is_cloud_config.ToString());
                fabmepbrowser_metrics.Add(FabricationPartBrowserMetrics.ReloadConfigTimeS, reload_time.ToString());
                fabmepbrowser_metrics.Add(FabricationPartBrowserMetrics.ReloadFiles, files_that_failed_to_load.ToString());
                FabricationPartBrowserAdpAnalytics.Instance.Record(fabmepbrowser_metrics);
            }
            return true;
        }

        /// <summary>
        /// Runs when the dialog closes; if OK already handled the close it does nothing, otherwise
        /// it discards all changes made since InitControls.
        /// </summary>
        public void HandleDialogClose()
        {
            if (!m_closeHandled)
            {
                // The transaction is committed only so that the group rollback that follows can
                // undo it together with any other work in the group.
                if (m_transaction.HasEnded() == false)
                {
                    m_transaction.Commit();
                }
                if (m_transactionGroup.HasStarted() == true)
                {
                    m_transactionGroup.RollBack();
                }

                //Notify UI that config has changed
                if (UIFabricationUtils.IsFabConfigConnectedToSource(m_doc))
                {
                    // When the configuration is connected to its source, any pending configuration
                    // changes are discarded and the pane is refreshed to match.
                    var configuration = FabricationConfiguration.GetFabricationConfiguration(m_doc);
                    configuration?.FinaliseConfigurationChanges(false);
                    FabPartBrowserApplication.getFabPartBrowerPane()?.OnFabricationConfigurationChanged(m_doc);
                }

                CleanUp();
                m_closeHandled = true;
            }
        }

        /// <summary>
        /// Fills the fluid properties grid each time the tab is shown, so it reflects the current
        /// state.
        /// </summary>
        public void HandleFluidsTabSelected()
        {
            ViewModelStore.Instance.FabServicesFluidSettingsViewModel.FillServiceFluidPropertiesGrid();
        }

        /// <summary>
        /// Saves fluid settings on leaving the tab only if they were changed, keeping edits inside
        /// the open transaction.
        /// </summary>
        public void HandleFluidsTabUnselected()
        {
            ViewModelStore.Instance.FabServicesFluidSettingsViewModel.SaveServicesFluidSettingsIfDirty();
        }

        /// <summary>
        /// Resets the three page view models whose changes ClickedOK applies, so the next session
        /// of the dialog starts from scratch.
        /// </summary>
        private void CleanUp()
        {
            ViewModelStore.Instance.ConfigurationsViewModel.CleanUp();
            ViewModelStore.Instance.ItemFoldersViewModel.CleanUp();
            ViewModelStore.Instance.FabServicesFluidSettingsViewModel.CleanUp();
        }
    }
}
