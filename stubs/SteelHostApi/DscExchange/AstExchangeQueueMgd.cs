// Stand-in for the steel host's managed API: a named message queue between the host's processes.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DscExchange
{
    public class AstExchangeQueueMgd
    {
        private readonly Dictionary<string, long> m_Ints = new Dictionary<string, long>();

        /// <summary>The integer posted under this key; 0 when none was posted.</summary>
        public long getInt(string key) => m_Ints.TryGetValue(key, out var v) ? v : 0;

        public void setInt(string key, long value) => m_Ints[key] = value;
    }
}
