// Stand-in for the visual-programming host's log: LogLevel.
namespace Dynamo.Logging
{
    public enum LogLevel
    {
        Console,
        File,
        Warning
    }
}
