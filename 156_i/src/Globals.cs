/*
 * Holds one static dictionary, shared process-wide, mapping string keys to string pairs.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace i
{
    class Globals
    {
        /// <summary>
        /// Starts empty; adding a duplicate key with Add throws, while the indexer overwrites.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, string>> userSuppliedMat = new Dictionary<string, KeyValuePair<string, string>>();
    }
}
