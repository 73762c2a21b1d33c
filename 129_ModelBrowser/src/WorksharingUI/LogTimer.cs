/*
 * Wraps a stopwatch that StartNew starts at creation. Stop freezes it, and ElapsedMilliseconds
 * reads the time whether it is running or stopped.
 */
using System.Diagnostics;

namespace ModelBrowser.WorksharingUI
{
    /// <summary>Times a logged operation.</summary>
    public class LogTimer
    {
        private readonly Stopwatch m_watch = new Stopwatch();

        public static LogTimer StartNew()
        {
            var timer = new LogTimer();
            timer.m_watch.Start();
            return timer;
        }

        public void Stop() => m_watch.Stop();

        public long ElapsedMilliseconds => m_watch.ElapsedMilliseconds;
    }
}
