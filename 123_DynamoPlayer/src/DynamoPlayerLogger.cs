/*
 * Player logging in which each logger tags its lines with its category, and the generic form uses
 * its type argument's name as that category. Initialize stores the host that all loggers share and
 * builds Default. Until it runs, Default is null and nothing is forwarded to the host.
 */
using System;

namespace DynamoPlayer
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warning,
        Error,
        Critical,
        None
    }

    public interface IDynamoPlayerLogger
    {
        void Log(LogLevel level, string message);

        void LogError(string message);

        void LogError(Exception exception, string message);
    }

    public interface IDynamoPlayerLogger<out T> : IDynamoPlayerLogger
    {
    }

    /// <summary>
    /// Writes messages at the configured level or above to the console, errors to standard error,
    /// and, when a host log level is set, to the host's log too. Each logger takes a copy of
    /// DefaultConfiguration when it is made.
    /// </summary>
    public class DynamoPlayerLogger : IDynamoPlayerLogger
    {
        /// <summary>
        /// Static, so a single Initialize call lets every logger, including ones made earlier,
        /// forward to the host.
        /// </summary>
        private static IPlayerHost _host;
        private readonly string _category;
        private readonly DynamoPlayerLoggerConfiguration _configuration = DefaultConfiguration.Copy();

        public DynamoPlayerLogger(string category)
        {
            _category = category;
        }

        public static DynamoPlayerLoggerConfiguration DefaultConfiguration { get; } = new DynamoPlayerLoggerConfiguration { LogLevel = LogLevel.Info };

        public static IDynamoPlayerLogger Default { get; private set; }

        public static void Initialize(IPlayerHost host)
        {
            _host = host;
            Default = new DynamoPlayerLogger("DynamoPlayer");
        }

        public void Log(LogLevel level, string message)
        {
            // Levels compare by declaration order, so with Info configured, Trace and Debug
            // messages are dropped.
            if (level < _configuration.LogLevel)
                return;
            (level >= LogLevel.Error ? Console.Error : Console.Out).WriteLine($"{level}: {_category}: {message}");
            // Forwarded lines carry the configured host level, not the message's own level.
            if (_configuration.DynamoLogLevel is { } hostLevel)
                _host?.DynamoModel?.Logger.Log($"{_category}: {message}", hostLevel);
        }

        public void LogError(string message) => Log(LogLevel.Error, message);

        /// <summary>
        /// Only the exception's message is kept, appended after a space; no stack trace is written.
        /// </summary>
        public void LogError(Exception exception, string message) => Log(LogLevel.Error, message + " " + exception.Message);
    }

    public class DynamoPlayerLogger<T> : DynamoPlayerLogger, IDynamoPlayerLogger<T>
    {
        public DynamoPlayerLogger() : base(typeof(T).Name)
        {
        }
    }
}
