// Stand-in for the steel host's managed API: the named message queues between the host's processes (within this process here).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DscExchange
{
    public static class AstExchangeUtilitiesMgd
    {
        private static readonly Dictionary<string, AstExchangeQueueMgd> s_Queues = new Dictionary<string, AstExchangeQueueMgd>();

        /// <summary>The queue of this name; created when missing and create is nonzero, else null.</summary>
        public static AstExchangeQueueMgd getNamedQueue(string name, int lockState, int create)
        {
            lock (s_Queues)
            {
                if (!s_Queues.TryGetValue(name, out var q) && create != 0)
                    s_Queues[name] = q = new AstExchangeQueueMgd();
                return q;
            }
        }

        public static void delNamedQueue(string name)
        {
            lock (s_Queues)
                s_Queues.Remove(name);
        }
    }
}
