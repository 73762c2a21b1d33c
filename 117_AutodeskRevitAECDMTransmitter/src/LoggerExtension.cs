/*
 * Adds ILogger extensions that prefix messages with "AECDMTransmitter: ". Plain messages log at
 * Information level; exceptions log at Error level with the exception's full ToString text
 * appended.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Autodesk.Revit.AECDMTransmitter
{
    internal static class LoggerExtension
    {
        public static void LogMessage(this ILogger logger, string message)
        {
            string formattedMessage = $"{nameof(AECDMTransmitter)}: {message}";
            logger.LogInformation(formattedMessage);
        }
        public static void LogException(this ILogger logger, string message, Exception ex)
        {
            string formattedMessage = $"{nameof(AECDMTransmitter)}: {message}: {ex}";
            logger.LogError(formattedMessage);
        }
    }
}
