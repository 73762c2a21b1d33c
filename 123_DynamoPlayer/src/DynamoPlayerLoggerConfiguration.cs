/*
 * Holds two log levels, an optional one for Dynamo logging and one for the player; Copy returns a
 * new instance carrying both values.
 */
using Dynamo.Logging;

namespace DynamoPlayer
{
    public class DynamoPlayerLoggerConfiguration
    {
        public Dynamo.Logging.LogLevel? DynamoLogLevel { get; set; }
        public LogLevel LogLevel { get; set; }
        public DynamoPlayerLoggerConfiguration Copy()
        {
            return new DynamoPlayerLoggerConfiguration
            {
                LogLevel = this.LogLevel,
                DynamoLogLevel = this.DynamoLogLevel
            };
        }
    }
}
