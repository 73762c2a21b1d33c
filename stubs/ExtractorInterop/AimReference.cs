// Stand-in for the model data service's interop library: AimReference, an entity's reference to another entity.
namespace RevitExtractor.Interop
{
    public class AimReference
    {
        public string RefName { get; set; }
        public string TargetEntityId { get; set; }
    }
}
