/*
 * Keeps started worker processes in a map keyed by process id and drops each one when it raises
 * Exited. Whatever is still listed is killed when the server's process exits, and a failing Kill
 * is ignored.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace GenerativeDesignServer.Dynamo;

/// <summary>Kills the worker processes still running when the server's own process exits.</summary>
internal static class DynamoProcessTracker
{
    private static readonly ConcurrentDictionary<int, Process> s_children = new();

    static DynamoProcessTracker()
    {
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            foreach (var process in s_children.Values)
            {
                try { process.Kill(); } catch { }
            }
        };
    }

    public static void TrackChildProcess(Process process)
    {
        // The id is read once here, so removal on exit uses the same key.
        var id = process.Id;
        s_children[id] = process;
        process.Exited += (_, _) => s_children.TryRemove(id, out _);
    }
}
