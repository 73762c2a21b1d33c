// Stands in for the association engine library: Item, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Item
    {
    }
}
