// Stand-in for the model data service's interop library: AimElementContext, whether an entity is an element type or an instance.
namespace RevitExtractor.Interop
{
    public enum AimElementContext
    {
        Instance = 0,
        Type = 1
    }
}
