/*
 * Holds one process-wide, lazily created container of the configuration services: the client
 * manager, the downloader and the uploader. Each is registered as a singleton, so every property
 * read returns the same instance until Reset. Reset disposes or cleans up the current instances
 * and builds a fresh container, so later reads get new objects.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Fabrication.Configuration.ViewModel;
using Autodesk.Revit.UI;
using FabricationPartBrowser;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Fabrication.Configuration.Services
{
    public class ServiceManager
    {
        /// <summary>
        /// volatile together with the lock gives double-checked locking: the second null test
        /// inside the lock stops two threads that both saw null from each creating a manager.
        /// </summary>
        private static volatile ServiceManager _instance;
        private static readonly object _lock = new Object();
        private ServiceCollection _serviceCollection;
        private IServiceProvider _provider;

        public ServiceManager()
        {
            Initialize();
        }

        public static ServiceManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                            _instance = new ServiceManager();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// The first read creates the ClientManagerService, and its constructor may already
        /// initialize the cloud client.
        /// </summary>
        public IClientManagerService ClientManagerService
        {
            get
            {
                if (_provider != null)
                {
                    return _provider.GetRequiredService<IClientManagerService>();

                }
                return null;
            }
        }

        public ConfigurationUploader Upload
        {
            get
            {
                if (_provider != null)
                {
                    return _provider.GetRequiredService<ConfigurationUploader>();
                }
                return null;
            }
        }

        public ConfigurationDownloader Download
        {
            get
            {
                if (_provider != null)
                {
                    return _provider.GetRequiredService<ConfigurationDownloader>();
                }
                return null;
            }
        }

        /// <summary>
        /// Registering as singletons means each provider hands out one shared instance per service
        /// type.
        /// </summary>
        private void Initialize()
        {
            _serviceCollection = new ServiceCollection();
            _serviceCollection.AddSingleton<IClientManagerService, ClientManagerService>();
            _serviceCollection.AddSingleton<ConfigurationDownloader>();
            _serviceCollection.AddSingleton<ConfigurationUploader>();
            _provider = _serviceCollection.BuildServiceProvider();
        }

        /// <summary>
        /// Disposes the downloader and uploader and cleans up the client manager before replacing
        /// the container, so the next property read builds new instances.
        /// </summary>
        public void Reset()
        {
            if (Download != null)
            {
                Download.Dispose();
            }
            if (Upload != null)
            {
                Upload.Dispose();
            }
            if (ClientManagerService != null)
            {
                ClientManagerService.CleanUp();
            }
            _provider = null;
            _serviceCollection = null;
            Initialize();
        }
    }

}
