// Stand-in for the model data service's interop library: EnvironmentCode, the service environment.
namespace RevitExtractor.Interop
{
    public enum EnvironmentCode
    {
        Dev,
        Stg,
        Prd
    }
}
