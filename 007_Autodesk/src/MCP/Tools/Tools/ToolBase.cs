/*
 * Gives every MCP tool the same request path. A derived tool stores its arguments, calls
 * ProcessRequest, and supplies the actual work in Execute. ProcessRequest passes Execute to the
 * API context accessor and blocks until the returned task finishes. It writes journal comments at
 * the start, on completion and on failure. Whatever the outcome, it reports the tool name, elapsed
 * time, success flag and client info to analytics, and exceptions from Execute reach the caller
 * after being journaled.
 */
extern alias ApplicationServicesAlias;
using Autodesk.Revit.UI;
using AppSvc = ApplicationServicesAlias::Autodesk.Revit.ApplicationServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Autodesk.MCP.Tools.Tools
{
    public abstract class ToolBase: IMCPTool
    {
        public abstract string ToolName
        {
            get;
        }

        public abstract Dictionary<string, object> Execute(UIApplication uiApp);

        public Dictionary<string, object> ProcessRequest()
        {
            Task<Dictionary<string, object>> wrk = null;
            // app is captured only inside the API-context callback, so it stays null if that
            // callback never runs, which is why the catch blocks use ?. before journaling.
            AppSvc.Application app = null;

            if (string.IsNullOrWhiteSpace(ToolName))
            {
                throw new ArgumentException("Tool name cannot be null or empty", nameof(ToolName));
            }

            // The stopwatch starts before submission, so the elapsed time also includes waiting
            // for the API context, not only Execute.
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var clientInfo = ToolServices.CurrentClientInfo;
            bool executionSucceeded = false;

            try
            {
                // Submit the event and get a task to track completion
                Dictionary<string, string> analyticsAttributes = new Dictionary<string, string>()
                {
                    { "McpToolName", ToolName},
                    { "McpClientName", clientInfo?.Name ?? string.Empty},
                    { "McpClientVersion", clientInfo?.Version ?? string.Empty}
                };
                wrk = ToolServices.ApiContextAccessor?.ExecuteInApiContext<Dictionary<string, object>>(uiApp => {
                    app = uiApp.Application;
                    // The analytics scope wraps both the start comment and Execute, so work done
                    // there is tagged with the tool and client attributes built above.
                    using (var scope = new Autodesk.Revit.DB.AnalyticsScope(analyticsAttributes))
                    {
                        app.WriteJournalComment($"Starting MCP tool: '{ToolName}'", true);
                        return Execute(uiApp);
                    }
                });

                // Add a continuation task that writes to the journal when the task completes
                wrk.ContinueWith(task =>
                {
                    // A completed task with a null result is journaled as a failure, matching how
                    // executionSucceeded is computed below.
                    if (task.Status == TaskStatus.RanToCompletion && task.Result != null)
                    {
                        app.WriteJournalComment($"MCP tool: '{ToolName}' finished successfully. Execution time: {sw.ElapsedMilliseconds} milliseconds.", true);
                    }
                    else
                    {
                        app.WriteJournalComment($"MCP tool: '{ToolName}' was not found or had error.", true);
                    }
                });
                // GetAwaiter().GetResult blocks this thread and rethrows Execute's own exception
                // instead of an AggregateException, so the catch clauses below see an McpException
                // directly.
                var retVal = wrk.GetAwaiter().GetResult();
                executionSucceeded = retVal != null;
                return retVal;
            
            }
            catch (ModelContextProtocol.McpException mcpx)
            {
                // McpException is journaled as the message given to the client; any other
                // exception is journaled with its internal message.
                app?.WriteJournalComment($"MCP tool: '{ToolName}' execution failed, client was given message: {mcpx.Message}", true);
                throw;
            }
            catch (Exception ex)
            {
                app?.WriteJournalComment($"MCP tool: '{ToolName}' execution failed, client will get generic error message.  Internal message was: {ex.Message}", true);
                throw;
            }
            finally
            {
                // This runs on success and on failure alike, so every call is tracked, and
                // executionSucceeded is still false whenever an exception escaped.
                sw.Stop();
                McpToolAnalytics.TrackToolExecution(ToolName, sw.ElapsedMilliseconds, executionSucceeded, clientInfo);
            }
        }
    }
}
