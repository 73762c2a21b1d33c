/*
 * Starts a player server when Dynamo runs in command-line mode. Ready pulls the DynamoModel out of
 * its parameters and, only in CLI mode, calls InitPlayerServer. That method parses the process
 * arguments into CommandLineOptions and applies the logging settings. It then builds the host,
 * workflows, controller and server from one shared host, and stores the server. Shutdown later
 * dismisses that stored server.
 */
using System;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using Dynamo.Extensions;
using Dynamo.Models;

using Dynamo.Logging;

namespace DynamoPlayer.Extension
{
    public class DynamoPlayerExtension : IExtension
    {
        #region Properties

        private PlayerServer _playerServer;

        /// <summary>
        /// Name to be displayed in Dynamo view extension registration.
        /// </summary>
        public string Name => "Dynamo Player Extension";

        /// <summary>
        /// Unique ID for the extension.
        /// </summary>
        public string UniqueId => "3CD8E967-22D5-46C7-8E08-316BC53AEA1D";

        #endregion

        #region Public functions

        public static PlayerServer InitPlayerServer(DynamoModel dynamoModel)
        {
            // Create a CommandLine parser with the given options.
            var parser = new Parser(settings =>
            {
                // The process command line also carries Dynamo's own arguments, so unknown ones
                // are skipped instead of becoming parse errors.
                settings.IgnoreUnknownArguments = true;
                settings.CaseSensitive = false;
                settings.CaseInsensitiveEnumValues = true;
                settings.HelpWriter = Console.Error;
            });
            // On success the parsed options are returned; on any parse error all errors are joined
            // with newlines into one ApplicationException.
            var parserResult = parser.ParseArguments<CommandLineOptions>(Environment.GetCommandLineArgs())
            .MapResult(
                (CommandLineOptions args) => args,
                (errors) => { throw new ApplicationException(string.Join("\n", errors.Select(e => e.ToString())));} );

            DynamoPlayerLogger.DefaultConfiguration.LogLevel = parserResult.LogLevel;
            // Dynamo's file logging is only switched on when --logToDynamo is given; otherwise
            // DynamoLogLevel keeps its existing default.
            if (parserResult.LogToDynamo)
            {
                DynamoPlayerLogger.DefaultConfiguration.DynamoLogLevel = Dynamo.Logging.LogLevel.File;
            }

            var host = new PlayerHostDynamoDefault(dynamoModel, new DynamoPlayerLogger<PlayerHostDynamoDefault>());
            var dynamoModelWorkflows = new DynamoModelWorkflows(host, new DynamoPlayerLogger<DynamoModelWorkflows>());
            var dynamoController = new DynamoController(new DynamoControllerImplementation(host, dynamoModelWorkflows, new DynamoPlayerLogger<DynamoControllerImplementation>()));
            DynamoPlayerLogger.Initialize(host);
            var server = new PlayerServer(host, new DynamoPlayerLogger<PlayerServer>(), dynamoController)
            {
                DesiredPort = parserResult.PlayerPort,
                RemoteConnectionsAllowed = parserResult.RemoteConnectionsAllowed,
            };
            PlayerServer.Store(server);
            return server;
        }

        public void Startup(StartupParams sp)
        {
        }

        public void Ready(ReadyParams rp)
        {
            // The model is read from a non-public instance field named dynamoModel; the "as" cast
            // yields null if the value is not a DynamoModel.
            var dynModel = rp.GetType().GetField("dynamoModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rp) as DynamoModel;

            // Outside CLI mode no server is created, so _playerServer stays null and Shutdown does
            // nothing.
            if (dynModel == null || !dynModel.CLIMode)
                return;

            _playerServer = InitPlayerServer(dynModel);
            _playerServer.Start(PlayerServer.Owner.CLI);
        }

        public void Shutdown()
        {
            if (_playerServer != null)
            {
                // Only a server created in Ready is dismissed, matching the Store call in
                // InitPlayerServer.
                PlayerServer.Dismiss(_playerServer);
            }
        }

        public void Dispose() 
        {
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
