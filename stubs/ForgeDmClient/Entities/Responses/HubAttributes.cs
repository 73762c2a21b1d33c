// Stand-in for the vendor's data-management client: HubAttributes, a hub's name and data region.
namespace Autodesk.Forge.Dm.Client.Entities.Responses
{
    public class HubAttributes
    {
        public string Name { get; set; }

        public string Region { get; set; }
    }
}
