/*
 * Declares a service that exposes a cloud configuration client and a manage link, lists
 * configurations, and routes events. It also starts or stops event delivery for an owning handler.
 */
using Autodesk.Revit.Fabrication.Cloud.Configuration.Client;
using Autodesk.Fabrication.Common.Entities.Config;
using Autodesk.Fabrication.Common.Entities.Events;
using System.Collections.Generic;
using FabricationPartBrowser.Services;
namespace Autodesk.Revit.Fabrication.Configuration.Services
{
    public interface IClientManagerService
    {
        IFabricationCloudConfigurationClient CloudConfigClient { get; }
        string ManageLink { get; }
        List<FabricationConfigurationInfo> GetConfigs();
        void CleanUp();
        void HandleEvent(Event ev);
        /// <summary>
        /// Start and stop each come in a single cloud id form and a list form, both keyed by the
        /// owning handler.
        /// </summary>
        void StartEventsForConfig(IEventHandler owner, string cloudId);
        void StartEventsForConfig(IEventHandler owner, List<string> cloudIds);
        void StopEventsForConfig(IEventHandler owner, string cloudId);
        void StopEventsForConfig(IEventHandler owner, List<string> cloudIds);
    }
}
