// Stands in for the association engine library: Item, a data-management answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Item
    {
        public ResourceData Data { get; set; }
    }
}
