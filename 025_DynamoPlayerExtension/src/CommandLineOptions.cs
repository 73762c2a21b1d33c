/*
 * Defines the player options parsed from the process command line by the CommandLine library, with
 * defaults for absent flags; the extension uses them to configure logging, the server port and
 * remote access.
 */
using CommandLine;

namespace DynamoPlayer.Extension
{
    internal class CommandLineOptions
    {
        /// <summary>
        /// -1 is kept when -p or --playerPort is absent, and is handed unchanged to the server's
        /// DesiredPort.
        /// </summary>
        [Option('p', "playerPort", Required = false, HelpText = "Specify player server port")]
        public int PlayerPort { get; set; } = -1;

        [Option("playerLogLevel", Required = false, HelpText = "Log everything at this severity or higher.")]
        public LogLevel LogLevel { get; set; }

        [Option("logToDynamo", Required = false, HelpText = "Send Player logs to Dynamo's log file in addition to the console.")]
        public bool LogToDynamo { get; set; }

        [Option("remoteConnectionsAllowed", Required = false, HelpText = "Allow remote connections to http listener ")]
        public bool RemoteConnectionsAllowed { get; set; }

        public CommandLineOptions()
        {
            LogLevel = LogLevel.Info; // CommandLine requires a default value for enums
        }
    }
}
