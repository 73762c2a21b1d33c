/*
 * Collects timing and count metrics for one run in a thread-safe string-keyed dictionary.
 * WithMetricsSession returns a disposable stopwatch whose Dispose writes start, duration and end
 * entries for the named sub-session. LogSessionStart and LogSessionEnd bracket the whole run, and
 * LogNumber stores named counts in a nested dictionary. GetSessionMetrics returns the live
 * dictionary itself, not a copy.
 */
namespace Autodesk.Revit.AECDMTransmitter
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Microsoft.Extensions.Logging;

    internal class MetricHelper
    {
        private readonly ConcurrentDictionary<string, object> _sessionMetrics = new ConcurrentDictionary<string, object>();

        public MetricSession WithMetricsSession(string sessionName)
        {
            // The local function captures sessionName, so MetricSession only ever needs to report
            // elapsed milliseconds.
            void LogSessionAction(long ms)
            {
                LogSession(sessionName, ms);
            }

            return new MetricSession(LogSessionAction);
        }

        public string GetSubSessionMetricsDuration(string sessionName)
        {
            // Keys are lower-cased on write and read, so the name's case doesn't matter. Indexing
            // throws KeyNotFoundException if that sub-session has not been disposed yet.
            return this._sessionMetrics[$"session:{sessionName.ToLower()}:duration"].ToString();
        }

        private void LogSession(string sessionName, long ms)
        {
            // Start is worked back from now: a 250 ms session disposed at time T records start T
            // minus 250 ms. Each of the three writes reads UtcNow separately.
            this._sessionMetrics[$"session:{sessionName.ToLower()}:start"] = DateTime.UtcNow - TimeSpan.FromMilliseconds(ms);
            this._sessionMetrics[$"session:{sessionName.ToLower()}:duration"] = ms;
            this._sessionMetrics[$"session:{sessionName.ToLower()}:end"] = DateTime.UtcNow;
        }
        
        // Used for MetricSessions Session Name
        public static class SessionNames
        {
            public const string UploadPayloadBackground = "UploadPayloadBackground";
            public const string UploadPayloadForeground = "UploadPayloadForeground";
            public const string GeneratePayload = "GeneratePayload";
            public const string RegisterCustomParameters = "RegisterCustomParameters";
            public const string RetrieveParamDefinitions = "RetrieveParamDefinitions";
        }

        public void LogSessionStart()
        {
            this._sessionMetrics["start"] = DateTime.UtcNow;
        }

        public void LogSessionEnd()
        {
            this._sessionMetrics["end"] = DateTime.UtcNow;
            // LogSessionStart must run first, or the "start" lookup throws. total_duration is
            // stored as a double of milliseconds; e.g. start at T and end at T plus 1.5 s gives
            // 1500.
            this._sessionMetrics["total_duration"] = ((DateTime)this._sessionMetrics["end"] - (DateTime)this._sessionMetrics["start"]).TotalMilliseconds;
        }

        public void LogNumber(string name, long size)
        {
            if (!this._sessionMetrics.ContainsKey("numbers"))
            {
                this._sessionMetrics["numbers"] = new ConcurrentDictionary<string, long>();
            }

            var numbers = (ConcurrentDictionary<string, long>)this._sessionMetrics["numbers"];
            // Calling again with the same name overwrites the earlier value rather than adding to
            // it.
            numbers[name] = size;
        }

        public IReadOnlyDictionary<string, object> GetSessionMetrics()
        {
            return this._sessionMetrics;
        }

        public class MetricSession : IDisposable
        {
            private readonly Stopwatch _sw;
            private readonly Action<long> _action;

            public MetricSession(Action<long> metricsReceiver)
            {
                this._sw = Stopwatch.StartNew();
                this._action = metricsReceiver;
            }

            public void Dispose()
            {
                this._sw.Stop();
                // Time is reported only on Dispose, so the session is meant to wrap the measured
                // work in a using block.
                _action?.Invoke(this._sw.ElapsedMilliseconds);
            }
        }
    }
}
