// Stand-in for the vendor's data-management client: Version, one version of an item.
namespace Autodesk.Forge.Dm.Client.Entities.Generic
{
    public class Version
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public ResourceUrn ItemUrn { get; set; }
    }
}
