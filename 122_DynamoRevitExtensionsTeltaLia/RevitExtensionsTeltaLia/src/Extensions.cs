using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitServices.Persistence;

namespace RevitExtensionsTeltaLia
{
    /// <summary>
    /// What the node library shares: the document the graph runs on, the host's progress window
    /// (through the analytical-automation callback the host holds), and the run's log file.
    /// </summary>
    public static class Extensions
    {
        /// <summary>The length tolerance, in feet.</summary>
        public const double Tolerance = 1e-6;

        /// <summary>The message of the last failure a node reported.</summary>
        public static string CurrentException;

        /// <summary>Where the run's messages are appended; none are written without it.</summary>
        public static string LogFilePath { get; set; }

        public static Document Document => DocumentManager.Instance.CurrentDBDocument;

        /// <summary>Ids of the elements the current run has created, in order.</summary>
        public static List<ElementId> CreatedElements { get; } = new List<ElementId>();

        public static void UpdateStatusWindowMessage(string message)
        {
            AnalyticalAutomationService.GetCallback()?.UpdateStatusWindowMessage(message);
        }

        public static bool IsOperationAborted()
        {
            return AnalyticalAutomationService.GetCallback()?.IsOperationAborted() ?? false;
        }

        public static DateTime TracingStart()
        {
            return DateTime.Now;
        }

        public static void TracingEnd(DateTime start, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            Write($"{caller} took {(long)(DateTime.Now - start).TotalMilliseconds} ms");
        }

        /// <summary>Logs an error with the reason code a helper gave.</summary>
        public static void WriteError(Enum error, string message)
        {
            WriteError($"{error}: {message}");
        }

        public static void WriteError(string message)
        {
            CurrentException = message;
            Write("Error: " + message);
        }

        /// <summary>Logs which elements an alignment to levels moved.</summary>
        public static void WriteInfoAlignmentToLevel(string title, IEnumerable<string> elements)
        {
            Write(title + ": " + string.Join(", ", elements));
        }

        public static void WriteInfoAlignmentToLevel(string title, IEnumerable<long> elementIds)
        {
            WriteInfoAlignmentToLevel(title, elementIds.Select(id => id.ToString()));
        }

        public static void ClearCache()
        {
            CurrentException = null;
            CreatedElements.Clear();
        }

        public static void StartCreateNewElement(ElementId id)
        {
            CreatedElements.Add(id);
        }

        public static void StartCreateNewElement(long id)
        {
            StartCreateNewElement(new ElementId(id));
        }

        private static void Write(string line)
        {
            if (!string.IsNullOrEmpty(LogFilePath))
                File.AppendAllText(LogFilePath, $"{DateTime.Now:O} {line}{Environment.NewLine}");
        }
    }
}
