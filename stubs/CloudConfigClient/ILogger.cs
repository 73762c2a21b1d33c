// Stand-in for the cloud configuration client library: ILogger, where the client reports what it did and what failed.
namespace Autodesk.Revit.Config.Client
{
    public interface ILogger
    {
        void LogMessage(string message);
    }
}
