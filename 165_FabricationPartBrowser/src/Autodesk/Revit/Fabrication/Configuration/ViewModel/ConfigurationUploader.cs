/*
 * Publishes a local Fabrication configuration to the cloud in three server steps on a background
 * task: create an empty configuration record, upload the local folder into it, then notify the
 * server that it is available. Progress and errors reach this object as an observer of the
 * client's events. The outcome goes to the view's FinishUpload on the calling thread's
 * synchronization context. A record that was created but never got past the notify step is deleted
 * again, so a failed or cancelled upload tries to remove its half-filled copy.
 */
using System;
using System.Threading.Tasks;
using FabSettings;
using Autodesk.Fabrication.Common.Entities.Config;
using System.Threading;
using System.IO;
using FabricationPartBrowser.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.Fabrication.Cloud.Configuration.Client;
using Autodesk.Revit.Fabrication.Configuration.Services;
using Autodesk.Fabrication.Common.Entities.Config.Request;
using Autodesk.Http.JsonApi;
using System.Net;
using FabricationConfigurationInfo = Autodesk.Revit.DB.FabricationConfigurationInfo;

namespace Autodesk.Revit.Fabrication.Configuration.ViewModel
{
    public class ConfigurationUploader : IObserver<FabricationConfigurationOperationStatus>, IDisposable
    {
        FabricationConfigurationInfo _selectedConfig;
        FabricationConfigurationUserControl m_view;
        CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Set only after the notify step succeeds; a null or blank value at the end means the
        /// upload did not complete and triggers the cleanup delete.
        /// </summary>
        string _uploadedCloudId;
        /// <summary>
        /// Message passed to the view; it stays null when record creation is rejected with an HTTP
        /// status other than Forbidden or Conflict.
        /// </summary>
        string _errorMsg;
        /// <summary>
        /// Set by OnError and checked after the upload and again after the notify call, because the
        /// client can report an error while either step runs.
        /// </summary>
        bool m_bFailure = false;
        bool m_bUserCancelled = false;
        IFabricationCloudConfigurationClient _cloudConfigClient;

        public int TotalFiles
        {
            get
            {
                if (View == null)
                    return 1;
                else
                    return View.MaxProgressValue;
            }
            set
            {
                if (View != null)
                    View.MaxProgressValue = value;
            }
        }
        public int CurrentFile
        {
            get
            {
                if (View == null)
                    return 0;
                else
                    return View.CurrentProgressValue;
            }
            set
            {
                if (View != null)
                    View.CurrentProgressValue = value;
            }
        }

        internal FabricationConfigurationInfo SelectedConfig
        {
            get { return _selectedConfig; }
            set { _selectedConfig = value; }
        }

        internal FabricationConfigurationUserControl View
        {
            get { return m_view; }
            set { m_view = value; }
        }

        internal string UploadedCloudId
        {
            get { return _uploadedCloudId; }
            set { _uploadedCloudId = value; }
        }

        /// <summary>
        /// Only the upload call receives this token; creating the record, notifying and the cleanup
        /// delete do not observe it.
        /// </summary>
        internal void CancelUpload(bool userCancelled)
        {
            m_bUserCancelled = userCancelled;
            if (_cancellationToken != null)
                _cancellationToken.Cancel();
        }

        public ConfigurationUploader( IClientManagerService clientManagerService)
        {
            _cloudConfigClient = clientManagerService.CloudConfigClient;
        }

        /// <summary>
        /// Returns at once; FinishUpload runs later on the synchronization context captured here,
        /// which must exist because TaskScheduler.FromCurrentSynchronizationContext throws without
        /// one. State from any earlier upload is reset first.
        /// </summary>
        public void Upload(FabricationConfigurationUserControl view, FabricationConfigurationInfo config)
        {
            m_bUserCancelled = false;
            _errorMsg = null;
            UploadedCloudId = null;
            m_bFailure = false;
            View = view;

            if (_cancellationToken != null)
                _cancellationToken.Dispose();

            _cancellationToken = new CancellationTokenSource();

            SelectedConfig = config;

            // Without a configuration or a cloud client, the view is answered at once with no id
            // and no error.
            if ((SelectedConfig == null) || (_cloudConfigClient == null))
            {
                View.FinishUpload(null, null, false);
                return;
            }

            // Upload the configuration.
            Task.Run(async () =>
            {
                string configName = SelectedConfig.Name;
                string configPath = SelectedConfig.Path;
                // Only trailing DirectorySeparatorChar characters are trimmed, so C:\Configs\Main\
                // becomes C:\Configs\Main.
                configPath = configPath.TrimEnd(System.IO.Path.DirectorySeparatorChar);

                Autodesk.Fabrication.Common.Entities.Config.Request.UploadConfigRequest uploadRequest = null;
                Autodesk.Fabrication.Common.Entities.Config.FabricationConfigurationInfo newConfig = null;

                try
                {
                    // Create a new configuration record.
                    newConfig = await _cloudConfigClient.CreateConfiguration(new Autodesk.Fabrication.Common.Entities.Config.Request.CreateConfigRequest(configName, SelectedConfig.Description)).ConfigureAwait(false);

                    if (newConfig != null)
                    {
                        // Create our upload request.
                        uploadRequest = new Autodesk.Fabrication.Common.Entities.Config.Request.UploadConfigRequest(newConfig.Id, newConfig.MappingFileObjectId, configName, configPath);
                    }
                }
                catch (JsonApiException e)
                {
                    // Forbidden and Conflict get specific messages, and other status codes are
                    // only logged; in every case uploadRequest stays null, so the upload step is
                    // skipped.
                    switch(e.Response.StatusCode)
                    {
                        case HttpStatusCode.Forbidden:
                            _errorMsg = FabricationPartBrowser.Properties.Resources.StringUnableUploadMoreConfigurations + "\n\n" + FabricationPartBrowser.Properties.Resources.StringCheckUploadLimit;
                            break;
                        case HttpStatusCode.Conflict:
                            _errorMsg = FabricationPartBrowser.Properties.Resources.StringUnableToCreateRemoteConfiguration + " " + configName + "\n\n" + FabricationPartBrowser.Properties.Resources.StringPleaseCheckConfigurationNotAlreadyExist;
                            break;
                    }

                    System.Console.WriteLine(e.Message);
                }
                catch (Exception ex)
                {
                    _errorMsg = ex.Message;
                    System.Console.WriteLine(ex.Message);
                }

                if (uploadRequest != null)
                {
                    System.IDisposable uploadSubscription = null;

                    try
                    {
                        // Subscribe to upload operation status updates.
                        uploadSubscription =  _cloudConfigClient.SubscribeToConfigClientEvents(this);

                        // Start uploading the config.
                        bool success = await _cloudConfigClient.UploadFabricationConfiguration(uploadRequest, _cancellationToken.Token).ConfigureAwait(false);

                        // A true result still counts as failed if OnError fired during the upload
                        // or if the token was cancelled.
                        if (success && m_bFailure == false)
                        {
                            // make sure we are not canceled
                            if (_cancellationToken.Token.IsCancellationRequested == false)
                            {
                                // If the uploaded succeeded, notify the server that the config has changed.
                                Autodesk.Fabrication.Common.Entities.Config.Request.NotifyConfigAvailableRequest notifyCfgAvailRequest = new Autodesk.Fabrication.Common.Entities.Config.Request.NotifyConfigAvailableRequest(newConfig.Id);
                                Autodesk.Fabrication.Common.Entities.Config.FabricationConfigurationInfo notifiedConfig = await _cloudConfigClient.NotifyFabricationConfigurationAvailable(notifyCfgAvailRequest).ConfigureAwait(false);

                                // If the notify succeeded, store our latest create response, which include a cloudId but is missing the
                                // storage URL.
                                if (m_bFailure == false)
                                {
                                    UploadedCloudId = notifiedConfig.Id;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _errorMsg = ex.Message;
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Always dispose of subscriptions.
                        if (uploadSubscription != null)
                        {
                            uploadSubscription.Dispose();
                        }
                    }
                }

                // Any path that created a record but did not set UploadedCloudId, whether through
                // an error, a cancel or OnError, deletes the record; the delete result is ignored
                // and its failure is only logged.
                if ((newConfig != null) && (string.IsNullOrWhiteSpace(newConfig.Id) == false) && (string.IsNullOrWhiteSpace(UploadedCloudId)))
                {
                    // we created a new server copy, but failed to finish so we need to remove it
                    try
                    {
                        bool success = await _cloudConfigClient.DeleteConfiguration(newConfig.Id).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }
                }
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {
                // Runs after every outcome, including a faulted task, and passes a null id unless
                // the notify step completed.
                View.FinishUpload(UploadedCloudId, _errorMsg, m_bUserCancelled);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        public void Dispose()
        {
            if (_cancellationToken != null)
            {
                _cancellationToken.Dispose();
            }
        }
        public void OnNext(FabricationConfigurationOperationStatus value)
        {
            TotalFiles = (int)value.TotalFiles;
            CurrentFile = value.CurrentFile;
        }

        /// <summary>
        /// Reusing m_bUserCancelled keeps whatever the user chose, while cancelling the token stops
        /// the upload and the flag marks the whole operation as failed.
        /// </summary>
        public void OnError(Exception error)
        {
            CancelUpload(m_bUserCancelled);

            m_bFailure = true;
        }

        public void OnCompleted()
        {
            // Do nothing.
        }
    }
}
