namespace AnalyticalAutomation
{
    /// <summary>The node library's shortcuts to the host's progress window.</summary>
    internal static class Extensions
    {
        public static void UpdateStatusWindowMessage(string message)
        {
            RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(message);
        }

        public static bool IsOperationAborted()
        {
            return RevitExtensionsTeltaLia.Extensions.IsOperationAborted();
        }
    }
}
