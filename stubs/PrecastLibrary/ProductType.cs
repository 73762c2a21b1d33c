// Stand-in for the precast library: ProductType, the kinds of precast products.
namespace Jalranix.RPCA
{
    public enum ProductType
    {
        Undefined,
        Wall,
        Slab,
        SlabEdge
    }
}
