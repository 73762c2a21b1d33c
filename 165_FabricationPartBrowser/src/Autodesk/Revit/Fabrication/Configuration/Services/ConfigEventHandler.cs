/*
 * Pairs an event owner with the cloud configuration id it subscribed to, so ClientManagerService
 * can count subscriptions per id, find one owner's entry and forward events to that owner.
 */
using FabricationPartBrowser.Services;

namespace Autodesk.Revit.Fabrication.Configuration.Services
{
    public class ConfigEventHandler
    {
        private IEventHandler Handler;
        public string CloudId { get; }

        public ConfigEventHandler(IEventHandler owner, string cloudId)
        {
            Handler = owner;
            CloudId = cloudId;
        }

        public bool Matches(IEventHandler owner, string cloudId)
        {
            // Owner is compared by reference.
            return owner == Handler && cloudId == CloudId;
        }

        public bool Matches(string cloudId)
        {
            return cloudId == CloudId;
        }

        public void HandleEvent(Autodesk.Fabrication.Common.Entities.Events.Event ev)
        {
            Handler.HandleEvent(ev);
        }

    }
}
