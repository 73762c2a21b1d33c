// Stand-in for the model extractor program's libraries: AppWatcher, the watchdog: a bomb goes off (is logged) when its work runs past its time.
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.ExtractorUtility
{
    public class AppWatcher
    {
        private static readonly AppWatcher s_instance = new AppWatcher();

        public static AppWatcher GetInstance() => s_instance;

        public List<string> Exploded { get; } = new List<string>();

        public Timer NewBomb(string name, int timeoutSeconds, string message) =>
            new Timer(_ => { lock (Exploded) Exploded.Add(name + ": " + message); }, null, timeoutSeconds * 1000, Timeout.Infinite);

        public void StopBomb(Timer bomb) => bomb?.Dispose();
    }
}
