// Stand-in for the precast library: RpcaLayoutRule, how parts are laid out along an element.
namespace Jalranix.RPCA
{
    public enum RpcaLayoutRule
    {
        Undefined,
        FixedNumberOnElement,
        MaximumDistanceBetweenObjects
    }
}
