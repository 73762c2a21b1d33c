// Stand-in for the model data service's interop library: ISplunkLogger, the service's event log.
namespace RevitExtractor.Interop
{
    public interface ISplunkLogger
    {
        void Log(string message);
    }
}
