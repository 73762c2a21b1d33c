namespace Autodesk.AnalyticalAutomationTools.UI
{
    /// <summary>
    /// The status of a graph run: one step per message the graph sends, out of the input's number
    /// of steps. The user may cancel while it is open; here the status goes to the console.
    /// </summary>
    internal static class ProgressWindow
    {
        private static int _numberOfSteps;

        public static bool IsOpen { get; private set; }

        public static int CurrentStep { get; private set; }

        public static string Message { get; private set; }

        /// <summary>Whether the user cancelled the last run.</summary>
        public static bool OperationCanceled { get; private set; }

        public static void StartStatusWindow(DynamoScriptInput input)
        {
            _numberOfSteps = Math.Max(input.NumberOfSteps, 1);
            CurrentStep = 0;
            Message = null;
            OperationCanceled = false;
            IsOpen = true;
        }

        public static void UpdateStatus(string msg)
        {
            if (!IsOpen)
                return;
            CurrentStep = Math.Min(CurrentStep + 1, _numberOfSteps);
            Message = msg;
            Console.WriteLine($"Progress {CurrentStep}/{_numberOfSteps}: {msg}");
        }

        /// <summary>The user's Cancel: the graph stops at its next check.</summary>
        public static void Cancel()
        {
            if (IsOpen)
                OperationCanceled = true;
        }

        public static bool IsOperationAborted() => IsOpen && OperationCanceled;

        public static void CloseStatusWindow()
        {
            IsOpen = false;
        }
    }
}
