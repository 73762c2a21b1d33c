using System;
using Autodesk.Revit.DB;
using Autodesk.CoordinationModelDB;
using LightboxCoreImpl;
using LightboxCore;
using LightboxCore.Services;
using LightboxCore.Model;

using AdpSDKCSharpWrapper;
using LightboxCore.Client;

namespace Autodesk.LightboxDB
{
    /// <summary>
    /// The client application methods are called by Lightbox
    /// whenever there is a need to fetch data or perform a certain task. 
    /// For instance the client should define how Lightbox 
    /// should fetch Metadata and BOM data for a certain element at a certain point in time. 
    /// </summary>
    internal class LightboxClient : ILightboxClient
    {
        #region Properties and Members

        /// <summary>
        /// Holds the instance from InitLightboxClient. Each construction also sets Engine.Client,
        /// so calling it again replaces both.
        /// </summary>
        private static LightboxClient _clientImpl;
        public IForgeApiConfiguration ForgeAPIConfiguration { get { return new ForgeAPIAccess(); } }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates the dependency injectors for Lightbox
        /// </summary>
        public static void InitLightboxClient(ConfigurationHelper config)
        {
            _clientImpl = new LightboxClient(config);
        }

        private LightboxClient(ConfigurationHelper config)
        {
            try
            {
                // init Lightbox static interfaces
                Engine.Client = this;

                DefaultLightboxServiceInitializer.InitializeLightboxEngine();

                IDerivativesApiProxy apiProxy = new DerivativesApiProxy();

                Engine.ForgeGateway = new ForgeAPIGateway(apiProxy);

                Engine.ChangesTracker = new NucleusChangesTrackingService();
                // With this debug mode set, the Nucleus tracker is wrapped in a mock that receives
                // it and the Revit application. The type check limits the wrap to that tracker
                // type.
                if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("MockLBChangesTracking"))
                {
                    if (Engine.ChangesTracker is NucleusChangesTrackingService)
                        Engine.ChangesTracker = new MockChangesTracker(Engine.ChangesTracker as NucleusChangesTrackingService, config.RvtApp);
                }

                Engine.RulesManager = new DefaultRulesManager(config.RuleXmlFilePath, config.RuleXmlFileName);
                // The executor takes the rules manager, so the manager must be created first.
                Engine.RulesExecutor = new AssemblyRulesExecutor(Engine.RulesManager);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
