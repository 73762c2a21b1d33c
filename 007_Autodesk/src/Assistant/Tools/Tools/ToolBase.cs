namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Autodesk.Assistant.Tools.Analytics;
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.UI;


    /// <summary>
    /// Base class for all RevitMCP tools
    /// </summary>
    public abstract class ToolBase : IMCPTool
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public abstract string ToolName { get; }

        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public abstract Dictionary<string, object> Execute(UIApplication uiApp);

        /// <summary>
        /// Process external request, including exception handling, journaling and analytics.
        /// </summary>
        /// <returns>Processing result object</returns>
        public Dictionary<string, object> ProcessRequest()
        {
            // Base of every tool. ProcessRequest runs Execute on the Revit API context, writes
            // journal entries and analytics, and blocks the caller until Execute has finished.
            Task<Dictionary<string, object>>? resultTask = null;
            Application? app = null;

            // Check parameters
            if (string.IsNullOrWhiteSpace(ToolName))
            {
                throw new ArgumentException("Tool name cannot be null or empty", nameof(ToolName));
            }

            try
            {
                // Use ExecuteInApiContext method to ensure execution within API context
                var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                // Revit API calls are valid only on Revit's own API context, so Execute is handed
                // over as a delegate instead of being called directly.
                resultTask = ToolServices.ApiContextAccessor?.ExecuteInApiContext(uiApp =>
                {
                    app = uiApp.Application;
                    app.WriteJournalComment($"Starting MCP tool: '{ToolName}'", true);
                    return Execute(uiApp);
                });
                // The continuation only logs and tracks timing; the returned result does not wait
                // for it.
                resultTask!.ContinueWith(task =>
                {
                    stopwatch.Stop();
                    // A null result is logged as "not found"; Execute in the tools shown never
                    // returns null, since errors come back as dictionaries.
                    if (task.Result != null)
                        app!.WriteJournalComment($"MCP tool: '{ToolName}' finished successfully. Execution time: {stopwatch.ElapsedMilliseconds} milliseconds.", true);
                    else
                        app!.WriteJournalComment($"MCP tool: '{ToolName}' was not found.", true);

                    // Track tool execution analytics
                    var success = task.Result != null;
                    McpToolAnalytics.TrackToolExecution(app, ToolName, stopwatch.ElapsedMilliseconds, success);
                });
            }
            catch (Exception ex)
            {

                app?.WriteJournalComment($"MCP tool: '{ToolName}' execution failed: {ex.Message}", true);
            }

            // Blocks on the task; any failure in ExecuteInApiContext surfaces here as an
            // AggregateException.
            return resultTask!.Result;
        }

        /// <summary>
        /// Handle exceptions uniformly
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <returns>Dictionary containing error information</returns>
        protected Dictionary<string, object> HandleError(string errorMessage)
        {
            // Errors come back as a normal result with an "error" key holding a "details" string,
            // so the MCP call itself does not fail.
            return new Dictionary<string, object>
            {
                ["error"] = new Dictionary<string, string>
                {
                    ["details"] = errorMessage
                }
            };
        }
    }
}
