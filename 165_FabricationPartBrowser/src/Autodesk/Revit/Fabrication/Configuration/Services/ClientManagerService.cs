/*
 * Connects the part browser to the cloud configuration service and passes its live events on to
 * the objects that asked for them. Initialize runs first in every public entry point. It reads
 * endpoint settings from a JSON file beside the assembly, builds the cloud client through a
 * dependency-injection container and starts listening for the signed-in user's events. It does
 * nothing unless the FabricationCloudConfigs debug mode is set and the user is logged in.
 * StartEventsForConfig and StopEventsForConfig keep owner and cloud-id pairs, and only subscribe
 * or unsubscribe on the server when the first owner for an id arrives or the last one leaves.
 * Incoming events reach the static GetEvent callback, which routes them through the ServiceManager
 * singleton to HandleEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Fabrication.Common.Entities.Config;
using Autodesk.Http;
using Autodesk.Revit.Fabrication.Configuration.Services;

using Microsoft.Extensions.Configuration;
using Autodesk.Revit.Fabrication.Cloud.Configuration.Client;
using Autodesk.Fabrication.Common.Entities.Events;
using Autodesk.Fabrication.Events.Client;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using Autodesk.Http.OAuth.Implementation;
using Autodesk.Revit.ApplicationServices;
using FabricationPartBrowser;
using FabricationPartBrowser.Properties;
using FabricationPartBrowser.Services;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Revit.Fabrication.Configuration.Services
{
    class ClientManagerService : IClientManagerService, IDisposable
    {
        /// <summary>
        /// Token provider built in Initialize: it refreshes an expired token before returning the
        /// current access token, and it is passed to every listener start call.
        /// </summary>
        private Func<string> _oAuth2TokenFn;
        /// <summary>
        /// Last configuration list fetched by GetConfigs; a failed fetch leaves it as it was.
        /// </summary>
        private List<FabricationConfigurationInfo> _configs;
        private IFabricationCloudConfigurationClient _cloudConfigClient;
        /// <summary>
        /// One entry per registration, so an owner registered twice for the same id holds two
        /// entries; the number of entries per cloud id decides when server listening starts and
        /// stops.
        /// </summary>
        private List<ConfigEventHandler> _eventHandlers = new List<ConfigEventHandler>();
        /// <summary>
        /// Reset to false at the start of each GetConfigs call and set to true only by a successful
        /// background fetch.
        /// </summary>
        bool m_bConnected;
        /// <summary>
        /// True only once Initialize has produced a cloud client; CleanUp clears it.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Value of the "web-link" setting from the config file, null until Initialize reads it and
        /// again after CleanUp.
        /// </summary>
        private string _manageLink;

        public IFabricationCloudConfigurationClient CloudConfigClient => _cloudConfigClient;

        internal List<FabricationConfigurationInfo> Configs
        {
            get { return _configs; }
            set { _configs = value; }
        }

        /// <summary>
        /// Initializes eagerly only when the debug flag is set; Initialize checks the same flag
        /// again, so without it the service stays inert.
        /// </summary>
        public ClientManagerService()
        {
            var flag = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("FabricationCloudConfigs");
            if (flag)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Runs the async fetch on the thread pool and waits on it, so the caller blocks until the
        /// list arrives or the fetch fails. If no client could be built or the fetch throws, an
        /// error message box is shown and the previous list is returned, which is null if none was
        /// ever fetched.
        /// </summary>
        public List<FabricationConfigurationInfo> GetConfigs()
        {
            Initialize();
            m_bConnected = false;
            if (_cloudConfigClient != null)
            {
                // Awaiting with ConfigureAwait(false) inside Task.Run keeps the continuation off
                // the caller's synchronization context, so the blocking Wait cannot deadlock on a
                // UI thread.
                Task.Run(async () =>
                {
                    try
                    {
                        IEnumerable<FabricationConfigurationInfo> result = await _cloudConfigClient.GetFabricationConfigurations()
                            .ConfigureAwait(false);
                        Configs = result.ToList();
                        m_bConnected = true;
                    }
                    catch (Exception e)
                    {
                        // The exception is only written to the console; m_bConnected stays false,
                        // which triggers the message box below.
                        System.Console.WriteLine(e.Message);
                    }
                }).Wait();
            }

            if (!m_bConnected)
            {
                // Message to user.
                var msg = FabricationPartBrowser.Properties.Resources.StringUnableAccessCloudConfig;
                var title = FabricationPartBrowser.Properties.Resources.StringFabricationSettings;
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.Error;
                // Show message box. 
                System.Windows.Forms.MessageBox.Show(msg, title, buttons, icon);
            }

            return _configs;
        }

        /// <summary>
        /// Registers owner for one cloud id. Example: owners A then B for "x". A finds a count of 0
        /// and starts server listening, and B finds a count of 1 and only adds its entry. A blank
        /// id, or a client that was never built, makes the call do nothing.
        /// </summary>
        public void StartEventsForConfig(IEventHandler owner, string cloudId)
        {
            Initialize();
            if (_cloudConfigClient != null && !string.IsNullOrWhiteSpace(cloudId))
            {
                // The count is taken before this owner's entry is added, so zero means nobody
                // listens to this id yet.
                if (GetEventHandlerCount(cloudId) == 0)
                {
                    _cloudConfigClient.StartListeningForConfigEvents(new List<string> { cloudId }, GetEvent, _oAuth2TokenFn, EventsError);
                }
                _eventHandlers.Add(new ConfigEventHandler(owner, cloudId));
            }
        }

        /// <summary>
        /// List form: ids with no registration yet are collected and started in one call. An id
        /// repeated in cloudIds is started once, because its first occurrence adds a handler before
        /// the second one is counted.
        /// </summary>
        public void StartEventsForConfig(IEventHandler owner, List<string> cloudIds)
        {
            Initialize();
            if (_cloudConfigClient != null)
            {
                var startIds = new List<string>();
                foreach (var cloudId in cloudIds)
                {
                    if (!string.IsNullOrWhiteSpace(cloudId))
                    {
                        if (GetEventHandlerCount(cloudId) == 0)
                        {
                            startIds.Add(cloudId);
                        }

                        _eventHandlers.Add(new ConfigEventHandler(owner, cloudId));
                    }
                }
                if (startIds.Count > 0)
                {
                    _cloudConfigClient.StartListeningForConfigEvents(startIds, GetEvent, _oAuth2TokenFn, EventsError);
                }
            }
        }

        /// <summary>
        /// Removes owner's registration for cloudId, and stops server listening for that id when it
        /// was the last one. An owner that never registered leaves everything unchanged.
        /// </summary>
        public void StopEventsForConfig(IEventHandler owner, string cloudId)
        {
            Initialize();
            if (_cloudConfigClient != null && !string.IsNullOrWhiteSpace(cloudId))
            {
                var handler = GetEventHandler(owner, cloudId);
                if (handler != null)
                {
                    // A count of 1 means the entry about to be removed is the only one for this
                    // id.
                    if (GetEventHandlerCount(cloudId) == 1)
                    {
                        _cloudConfigClient.StopListeningForConfigEvents(new List<string>() { cloudId });
                    }
                    _eventHandlers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// List form: ids whose last registration is removed are collected and stopped in one call
        /// after the loop.
        /// </summary>
        public void StopEventsForConfig(IEventHandler owner, List<string> cloudIds)
        {
            Initialize();
            if (_cloudConfigClient != null)
            {
                var ids = new List<string>();
                foreach (var cloudId in cloudIds)
                {
                    if (!string.IsNullOrWhiteSpace(cloudId))
                    {
                        var handler = GetEventHandler(owner, cloudId);
                        if (handler != null)
                        {
                            if (GetEventHandlerCount(cloudId) == 1)
                            {
                                ids.Add(cloudId);
                            }
                            _eventHandlers.Remove(handler);
                        }
                    }
                }
                if (ids.Count > 0)
                {
                    _cloudConfigClient.StopListeningForConfigEvents(ids);
                }
            }
        }

        /// <summary>
        /// Sends the event to every owner registered for the event's configuration id; an id with
        /// no registrations is ignored. Iterating the copy from GetEventHandlers keeps the loop
        /// valid if a handler starts or stops events while it is being notified.
        /// </summary>
        public void HandleEvent(Event ev)
        {
            // Loop handlers with the same CloudId.
            var handlers = GetEventHandlers(ev.Message.Config.Id);
            foreach (var handler in handlers)
            {
                handler.HandleEvent(ev);
            }
        }

        public void Dispose()
        {
            CleanUp();
        }

        /// <summary>
        /// Stops user listening while a user is still logged in, stops config events for each
        /// distinct registered id, then disposes and drops the client. Handlers, link and flag are
        /// reset even when no client exists, so the next public call initializes from scratch.
        /// </summary>
        public void CleanUp()
        {
            if (_cloudConfigClient != null)
            {
                if (AdWebServicesBase.GetInstance() != null && AdWebServicesBase.GetInstance().IsLoggedIn())
                {
                    _cloudConfigClient.StopListeningForUserEvents(AdWebServicesBase.GetInstance().GetUserId());
                }
                if (_eventHandlers.Count > 0)
                {
                    var startIds = new List<string>();
                    foreach (var handler in _eventHandlers)
                    {
                        // Find on a string list returns null when the id is absent, so each cloud
                        // id is kept once even when several owners share it.
                        if (startIds.Find((e) => e == handler.CloudId) == null)
                        {
                            startIds.Add(handler.CloudId);
                        }
                    }
                    if (startIds.Count > 0)
                    {
                        _cloudConfigClient.StopListeningForConfigEvents(startIds);
                    }
                }
                _cloudConfigClient.Dispose();
                _cloudConfigClient = null;
            }
            _eventHandlers.Clear();
            _manageLink = null;
            _isInitialized = false;
        }

        /// <summary>
        /// Number of registrations for an id across all owners; this is the reference count behind
        /// starting and stopping server listening.
        /// </summary>
        private int GetEventHandlerCount(string configId)
        {
            int count = 0;
            foreach (var handler in _eventHandlers)
            {
                if (handler.Matches(configId))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns a new list, so callers can iterate it while _eventHandlers changes.
        /// </summary>
        private List<ConfigEventHandler> GetEventHandlers(string configId)
        {
            var handlers = new List<ConfigEventHandler>();
            foreach (var handler in _eventHandlers)
            {
                if (handler.Matches(configId))
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }

        /// <summary>
        /// First registration matching both owner and id, or null.
        /// </summary>
        private ConfigEventHandler GetEventHandler(IEventHandler owner, string cloudId)
        {
            foreach (var handler in _eventHandlers)
            {
                if (handler.Matches(owner, cloudId))
                {
                    return handler;
                }
            }
            return null;
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        public string ManageLink
        {
            get { return _manageLink; }
        }

        /// <summary>
        /// Proceeds only when the debug flag is set, the service is not yet initialized and a user
        /// is logged in; otherwise it returns. An exception while reading settings or building the
        /// client is written to the console and leaves _isInitialized false, so the next public
        /// call tries again.
        /// </summary>
        private void Initialize()
        {
            var flag = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("FabricationCloudConfigs");
            if (!flag)
            {
                return;
            }

            if (!_isInitialized && AdWebServicesBase.GetInstance().IsLoggedIn())
            {
                var ossSettings = new RestClientOptions();
                var fabSettings = new RestClientOptions();
                var fileTrackerSettings = new RestClientOptions();
                var eventsSettings = new EventsClientOptions();
                //Get the path of specified assembly.
                var asm = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                var file = Uri.UnescapeDataString(asm.AbsolutePath);
                string path = null;
                string configFile = null;
                // The server in use picks the file: config.dev.json for development,
                // config.staging.json for staging, otherwise config.json, all in a Config folder
                // next to the assembly.
                if (AdWebServicesBase.GetInstance().IsUsingDevelopmentServer())
                {
                    path = Path.Combine(Path.GetDirectoryName(file), "Config");
                    configFile = "config.dev.json";
                }
                else if (AdWebServicesBase.GetInstance().IsUsingStagingServer())
                {
                    path = Path.Combine(Path.GetDirectoryName(file), "Config");
                    configFile = "config.staging.json";
                }
                else
                {
                    path = Path.Combine(Path.GetDirectoryName(file), "Config");
                    configFile = "config.json";
                }

                // When the file is missing nothing is built and the service stays uninitialized.
                if (File.Exists(Path.Combine(path, configFile)))
                {
                    try
                    {
                        // The JSON file is required (optional is false) and is reloaded when it
                        // changes on disk.
                        var configBuilder = new ConfigurationBuilder()
                            .SetBasePath(path)
                            .AddJsonFile(configFile, false, true);
                        var config = configBuilder.Build();
                        //read OSS settings 
                        config.GetSection("oss").Bind(ossSettings);
                        config.GetSection("fab-config").Bind(fabSettings);
                        //read file tracking settings
                        config.GetSection("file-tracking").Bind(fileTrackerSettings);
                        //read event settings
                        config.GetSection("events").Bind(eventsSettings);

                        // _manageLink takes the section's value, which is null when the key is
                        // absent.
                        var linkValue = config.GetSection("web-link");
                        if (linkValue != null)
                        {
                            _manageLink = linkValue.Value;
                        }

                        // Each call refreshes an expired token first, so long-running listeners
                        // always receive a current token.
                        _oAuth2TokenFn = () =>
                        {
                            if (AdWebServicesBase.GetInstance().IsTokenExpired())
                            {
                                AdWebServicesBase.GetInstance().RefreshToken(true);
                            }
                            var accessToken = AdWebServicesBase.GetInstance().GetOAuth2AccessToken();
                            return accessToken;
                        };

                        // Calling the token function here also confirms a token exists; without
                        // one no client is built and _isInitialized stays false.
                        if (!string.IsNullOrWhiteSpace(_oAuth2TokenFn()) && fabSettings != null && ossSettings != null)
                        {
                            var oauthHandler = new DesktopRequestSigner(_oAuth2TokenFn, null);
                            fabSettings.Authorization.SignerType = RequestSignerType.Custom;
                            fabSettings.Authorization.CustomSigner = oauthHandler;
                            // The pipeline host is copied from the fab-config host setting.
                            var uriFragment = new PipelineOptions
                            {
                                Host = new UriFragment
                                {
                                    Host = fabSettings.Host.Host
                                }
                            };
                            // Async wrapper around the same token function, in the form the client
                            // registration expects.
                            Func<System.Threading.CancellationToken, Task<string>> getToken = (ct) =>
                            {
                                return Task.FromResult(_oAuth2TokenFn());
                            };

                            //Build Services.
                            ServiceCollection services = new ServiceCollection();
                            services.AddFabricationCloudConfigurationClient(fabSettings,
                                    ossSettings,
                                    fileTrackerSettings,
                                    uriFragment,
                                    eventsSettings,
                                    getToken);

                            IServiceProvider provider = services.BuildServiceProvider();
                            // GetService returns null when nothing is registered; then no
                            // listening starts and initialization counts as failed.
                            _cloudConfigClient = provider.GetService<IFabricationCloudConfigurationClient>();
                            if (_cloudConfigClient != null)
                            {
                                _cloudConfigClient.StartListeningForUserEvents(AdWebServicesBase.GetInstance().GetUserId(), GetEvent, _oAuth2TokenFn, EventsError);
                            }
                        }

                        _isInitialized = _cloudConfigClient != null;
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Static so it can be passed as a callback. It finds the current service through the
        /// ServiceManager singleton, so after ServiceManager.Reset events go to the new instance.
        /// </summary>
        static void GetEvent(Autodesk.Fabrication.Common.Entities.Events.Event ev)
        {
            ServiceManager.Instance.ClientManagerService.HandleEvent(ev);
        }

        /// <summary>
        /// Resubscribes after a listener error. It waits 10 seconds on the thread pool, then
        /// restarts config listening for the failed id when the error is a config event; otherwise
        /// it restarts user listening with the listener id as the user id. Errors without a
        /// listener id are dropped.
        /// </summary>
        void EventsError(EventsListenerError error)
        {
            if (error == null || string.IsNullOrWhiteSpace(error.EventListenerId))
            {
                return;
            }
            Task.Run(async () =>
            {
                await Task.Delay(new TimeSpan(0, 0, 10)).ConfigureAwait(false);
                if (error.EventType == EventType.Config)
                {
                    _cloudConfigClient.StartListeningForConfigEvents(new List<string>() { error.EventListenerId }, GetEvent, _oAuth2TokenFn, EventsError);
                }
                else
                {
                    _cloudConfigClient.StartListeningForUserEvents(error.EventListenerId, GetEvent, _oAuth2TokenFn, EventsError);
                }
            });
        }

    }


}
