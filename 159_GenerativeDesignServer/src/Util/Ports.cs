/*
 * Hands out local port numbers counting up from a first port and skips ports seen in use. A caller
 * takes an IPorts handle from GetPorts and calls Next on it for each port. The first handle taken
 * while none are open resets the counter and reloads the used set from the active TCP connections,
 * TCP listeners and UDP listeners, plus the port passed in. Ports handed out are forgotten only at
 * that reset.
 */
using System.Collections.Concurrent;
using System.Net.NetworkInformation;

namespace GenerativeDesignServer.Util;

internal class Ports(int firstPort)
{
    private readonly ConcurrentDictionary<int, byte> _usedPorts = new();
    private readonly int _firstPort = firstPort;
    /// <summary>
    /// Starts at -1 so the first increment gives offset 0, which is firstPort itself.
    /// </summary>
    private int _next = -1;
    private int _handles;

    private void LoadUsedPorts(IEnumerable<int> reserved)
    {
        var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
        var result = new List<int>();
        result.AddRange(ipGlobalProperties.GetActiveTcpConnections().Select(c => c.LocalEndPoint.Port));
        result.AddRange(ipGlobalProperties.GetActiveTcpListeners().Select(c => c.Port));
        result.AddRange(ipGlobalProperties.GetActiveUdpListeners().Select(c => c.Port));
        result.AddRange(reserved);
        foreach (var item in result)
        {
            _usedPorts[item] = default;
        }
    }

    private int Next()
    {
        int candidate;
        do
        {
            var nextOffset = Interlocked.Increment(ref _next);
            candidate = _firstPort + nextOffset;
        } while (!_usedPorts.TryAdd(candidate, default));
        return candidate;
    }

    public IPorts GetPorts(int replacePort)
    {
        lock (_usedPorts)
        {
            // While other handles are open, the counter and set are kept, so ports already given
            // out stay claimed.
            if (_handles == 0)
            {
                _next = -1;
                _usedPorts.Clear();
                LoadUsedPorts([replacePort]);
            }
            else
            {
                _usedPorts.TryAdd(replacePort, default);
            }
            _handles++;
            return new PortsHandle(this);
        }
    }

    /// <summary>
    /// Only the count drops; ports given out stay in the set until the next reset.
    /// </summary>
    private void DisposeHandle()
    {
        lock (_usedPorts)
        {
            _handles--;
        }
    }

    class PortsHandle(Ports ports) : IPorts
    {
        private readonly Ports _ports = ports;
        public void Dispose() => _ports.DisposeHandle();
        public int Next() => _ports.Next();
    }
}
