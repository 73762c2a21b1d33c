/*
 * Keeps process-wide static lists of the fasteners already numbered in the current DSTV list. A
 * caller asks an IsXUsed method and gets back a stored number, or -1 when no equal fastener has
 * been added yet. The caller then adds the fastener with the number it chose. The counters are
 * public and only Reset changes them here. Reset must run before each new list, or numbers from
 * the previous list are returned again.
 */
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Numbers bolts, site bolts, anchors and connectors across one DSTV list: equal fasteners share
    /// one number, each kind counting on its own.
    /// </summary>
    public static class BomDstvGlobalItemTracker
    {
        public struct BoltData
        {
            public double dBoltLength;
            public string sStandard;
            public string sSetName;
            public double dDiameter;
            public string sExternal1;
            public string sExternal3;
            public long nNumber;
        }

        public struct AnchorData
        {
            public double dBoltLength;
            public string sStandard;
            public string sSetName;
            public double dDiameter;
            public string sExternal1;
            public string sExternal3;
            public double dUnfoldedLength;
            public long nNumber;
        }

        public struct ConnectorData
        {
            public string sStandard;
            public double dDiameter;
            public double dLength;
            public long nNumber;
        }

        /// <summary>
        /// Shop and site bolts are kept in separate lists, so an identical bolt may carry different
        /// numbers in each.
        /// </summary>
        private static readonly List<BoltData> s_bolts = new List<BoltData>();
        private static readonly List<BoltData> s_boltsSite = new List<BoltData>();
        private static readonly List<AnchorData> s_anchors = new List<AnchorData>();
        private static readonly List<ConnectorData> s_connectors = new List<ConnectorData>();

        /// <summary>
        /// Counters for each kind, open for callers to advance; only Reset zeroes them.
        /// </summary>
        public static long BoltNumber;
        public static long BoltSiteNumber;
        public static long AnchorNumber;
        public static long ConnectorNumber;

        /// <summary>Starts a new list.</summary>
        public static void Reset()
        {
            s_bolts.Clear();
            s_boltsSite.Clear();
            s_anchors.Clear();
            s_connectors.Clear();
            BoltNumber = BoltSiteNumber = AnchorNumber = ConnectorNumber = 0;
        }

        public static long IsBoltUsed(BoltData bolt) => Find(s_bolts, bolt);

        public static long IsBoltSiteUsed(BoltData bolt) => Find(s_boltsSite, bolt);

        public static void AddUsedBolt(BoltData bolt) => s_bolts.Add(bolt);

        public static void AddUsedBoltSite(BoltData bolt) => s_boltsSite.Add(bolt);

        /// <summary>
        /// An anchor matches on the same fields as a bolt plus dUnfoldedLength. Doubles are
        /// compared exactly, so 20.0 and 20.0000001 count as different anchors.
        /// </summary>
        public static long IsAnchorUsed(AnchorData anchor)
        {
            foreach (AnchorData a in s_anchors)
            {
                if (a.dBoltLength == anchor.dBoltLength && a.sStandard == anchor.sStandard && a.sSetName == anchor.sSetName && a.dDiameter == anchor.dDiameter
                    && a.sExternal1 == anchor.sExternal1 && a.sExternal3 == anchor.sExternal3 && a.dUnfoldedLength == anchor.dUnfoldedLength)
                {
                    // The first equal entry wins, and nNumber itself is not compared.
                    return a.nNumber;
                }
            }
            // -1 means no equal anchor is listed yet.
            return -1;
        }

        public static void AddUsedAnchor(AnchorData anchor) => s_anchors.Add(anchor);

        public static long IsConnectorUsed(ConnectorData connector)
        {
            foreach (ConnectorData c in s_connectors)
            {
                // A connector matches on standard, diameter and length only.
                if (c.sStandard == connector.sStandard && c.dDiameter == connector.dDiameter && c.dLength == connector.dLength)
                {
                    return c.nNumber;
                }
            }
            return -1;
        }

        public static void AddUsedConnector(ConnectorData connector) => s_connectors.Add(connector);

        /// <summary>
        /// Linear scan shared by shop and site bolts. String == compares values, and two null
        /// strings are equal. A later equal entry is never returned, because the earlier one
        /// matches first.
        /// </summary>
        private static long Find(List<BoltData> used, BoltData bolt)
        {
            foreach (BoltData b in used)
            {
                if (b.dBoltLength == bolt.dBoltLength && b.sStandard == bolt.sStandard && b.sSetName == bolt.sSetName && b.dDiameter == bolt.dDiameter
                    && b.sExternal1 == bolt.sExternal1 && b.sExternal3 == bolt.sExternal3)
                {
                    return b.nNumber;
                }
            }
            // -1 means no equal bolt is in the given list.
            return -1;
        }
    }
}
