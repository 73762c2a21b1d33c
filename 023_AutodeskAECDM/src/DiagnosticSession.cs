/*
 * Times a named operation from construction until Dispose. On Dispose it logs process memory and
 * CPU figures if the operation ran longer than its threshold in milliseconds, then passes the
 * elapsed time to an optional callback. Static counters shared by every session throttle how often
 * the log is written.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using System;
using System.Text;

namespace Autodesk.AECDM;

public class DiagnosticSession : IDisposable
{
    private static int _abbreviationThredshold = 1;

    private static int _count = 0;

    private readonly string _sessionName;
    private readonly long _threshold;
    private readonly ILogger _logger;
    private readonly Stopwatch _sw;
    private readonly Action<long> _action;

    /// <summary>
    /// The first 64 calls always write. After that a message is written when _count is a multiple
    /// of the threshold, and the threshold then doubles: count 64 writes and sets 2, 66 writes and
    /// sets 4, 68 writes and sets 8, so the gaps keep growing. At 4096 the doubling stops and
    /// _count jumps back to 4097, giving about one write per 4096 calls.
    /// </summary>
    private static bool ShouldWrite()
    {
        if (_count < 64) // the first 64 log messages are always written
        {
            _count++;
            return true;
        }
        if (_count % _abbreviationThredshold == 0) // when logging threshold is reached, we'll write one message with summary
        {
            if (_abbreviationThredshold >= 4096)
            {
                _count = _abbreviationThredshold + 1;
            }
            else
            {
                _abbreviationThredshold *= 2;
                _count++;
            }
            return true;
        }

        _count++;
        return false; //do not log
    }

    public DiagnosticSession(string sessionName, long threshold, ILogger logger)
        : this(sessionName, threshold, logger, null)
    {
    }

    public DiagnosticSession(string sessionName, long threshold, ILogger logger, Action<long> metricsReceiver)
    {
        _sessionName = sessionName;
        _threshold = threshold;
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _sw = Stopwatch.StartNew();
        _action = metricsReceiver;
    }

    public void Stop()
    {
        _sw.Stop();
    }

    public void Dispose()
    {
        if (_sw.IsRunning)
        {
            Stop();
        }

        // Because of the && order, only sessions that ran past their threshold advance the shared
        // counters.
        if (_sw.ElapsedMilliseconds > _threshold && ShouldWrite())
        {
            var process = Process.GetCurrentProcess();
            StringBuilder log = new();
            log.AppendLine($"Long duration on executing {_sessionName} which takes {_sw.ElapsedMilliseconds} ms.");
            log.AppendLine($"  Physical memory usage     : {process.WorkingSet64}");
            log.AppendLine($"  Total processor time      : {process.TotalProcessorTime}");
            log.AppendLine($"  Paged system memory size  : {process.PagedSystemMemorySize64}");
            log.AppendLine($"  Paged memory size         : {process.PagedMemorySize64}");
            if(_abbreviationThredshold > 1)
            {
                log.AppendLine();
                log.AppendLine($"There are {_count - _abbreviationThredshold} abbreviated log entries.");
            }
            _logger.LogInformation(log.ToString());
        }

        // Called for every session, whether or not it was slow or logged.
        _action?.Invoke(_sw.ElapsedMilliseconds);
    }
}
