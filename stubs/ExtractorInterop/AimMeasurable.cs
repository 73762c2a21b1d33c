// Stand-in for the model data service's interop library: AimMeasurable, a measured value in its spec's storage unit.
namespace RevitExtractor.Interop
{
    public class AimMeasurable
    {
        public double ValueInForgeStorageUnit { get; set; }
    }
}
