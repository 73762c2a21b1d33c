namespace FabricationPartBrowser.Utility
{
    internal static class JournalWriterHelper
    {
        /// <summary>
        /// Logs <paramref name="message"/> as a comment to the Revit journal as if
        /// it were logged in the requested <paramref name="method"/>.
        /// </summary>
        public static void WriteComment(string method, string message)
        {
            // Null, empty or whitespace messages are dropped without writing anything.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            // The string is formatted as is just to look like it was raised by the Fabrication
            // API since it is expected the API will want to log these itself in the near future
            string formattedMsg = $"Fabrication MEP: {method}: {message}";

            AddInJournalClient.JournalWriter.WriteComment(formattedMsg);
        }
        /// <summary>
        /// Unlike WriteComment, this writes empty and whitespace messages too.
        /// </summary>
        public static void GeneralComment(string message)
        {
            // The string is formatted as is just to look like it was raised by the Fabrication
            // API since it is expected the API will want to log these itself in the near future
            string formattedMsg = $"Fabrication MEP: {message}";

            AddInJournalClient.JournalWriter.WriteComment(formattedMsg);
        }
    }
}
