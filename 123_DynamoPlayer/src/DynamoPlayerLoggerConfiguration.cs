using Dynamo.Logging;

namespace DynamoPlayer
{
    public class DynamoPlayerLoggerConfiguration
    {
        public Dynamo.Logging.LogLevel? DynamoLogLevel { get; set; }
        public LogLevel LogLevel { get; set; }
        /// <summary>
        /// Only LogLevel is carried into the copy; DynamoLogLevel is left null in the new instance.
        /// </summary>
        public DynamoPlayerLoggerConfiguration Copy()
        {
            return new DynamoPlayerLoggerConfiguration
            {
                LogLevel = this.LogLevel
            };
        }
    }
}
