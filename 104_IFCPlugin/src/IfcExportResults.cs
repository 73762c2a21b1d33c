using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace IFCPlugin
{
    class IfcExportResults
    {
        private Dictionary<FilerObject.eObjectType, int> m_dataDict;

        private class ObjDataForDisplay
        {
            //keys from 198000... prefix
            public int dbMessageKey;    

            public int msgDisplayPriority;
        }

        /// <summary>
        /// Priorities must stay below 1000 so that mapped kinds always sort ahead of unmapped ones.
        /// </summary>
        private Dictionary<FilerObject.eObjectType, ObjDataForDisplay> m_displayDataDict = new Dictionary<FilerObject.eObjectType, ObjDataForDisplay>()
        {
            //displayPriority is defined so that higher priority messages are shown in report first (the lower the number, higher the priority)

            //envelopes/objects with higher priority are less visible at AS level:
            {FilerObject.eObjectType.kSubelement, new ObjDataForDisplay{dbMessageKey = 198001, msgDisplayPriority = 0}},  //sub element
            {FilerObject.eObjectType.kConnection, new ObjDataForDisplay{dbMessageKey = 198005, msgDisplayPriority = 5}},  //connection
            {FilerObject.eObjectType.kMainAssembly, new ObjDataForDisplay{dbMessageKey = 198000, msgDisplayPriority =  10}},  //main assembly
            {FilerObject.eObjectType.kModelGroup, new ObjDataForDisplay{dbMessageKey = 198006, msgDisplayPriority =  15}}, //model group

            //objects with lower priority groups some objects with higher priority (or so we remove duplicate counting):
            {FilerObject.eObjectType.kBeam, new ObjDataForDisplay{dbMessageKey = 198002, msgDisplayPriority =  20}},  //beam
            {FilerObject.eObjectType.kWeldFilletSegment, new ObjDataForDisplay{dbMessageKey = 198003, msgDisplayPriority =  30}}, //weld fillet segment
        };

        public IfcExportResults()
        {
            m_dataDict = new Dictionary<FilerObject.eObjectType, int>();
        }



        /// <summary>
        /// The first export of a kind adds it with count 1; each later export adds one.
        /// </summary>
        public void IncExportedObjectCounter(FilerObject.eObjectType key)
        {
            if (m_dataDict.ContainsKey(key))
                m_dataDict[key] += 1;
            else
                m_dataDict[key] = 1;
        }


        /// <summary>
        /// Builds one line per counted kind as the localized text followed by the count, starting
        /// with a newline; with no counts it returns just that newline.
        /// </summary>
        public override string ToString()
        {
            string txt = Environment.NewLine;

            // <message, displayPriority>
            List<Tuple<string, int>> sortedMessages = new List<Tuple<string, int>>();

            foreach (var kv in m_dataDict)
            {
                var message = getDbMessageFor(kv.Key);
                // An empty message drops the kind from the report, which happens for unmapped
                // kinds and for failed or empty message reads.
                if (message.Length > 0)
                {
                    var txtLine = getDbMessageFor(kv.Key) + kv.Value.ToString() + Environment.NewLine;
                    // Kinds with no entry in the display table sort after every listed kind, since
                    // 1000 exceeds every priority the table sets.
                    int displayPriority = 1000;
                    if (m_displayDataDict.ContainsKey(kv.Key))
                    {
                        displayPriority = m_displayDataDict[kv.Key].msgDisplayPriority;
                    }
                    sortedMessages.Add(new Tuple<string, int>(txtLine, displayPriority));
                }
            }

            // sort message according displayPriority (higher priority is displayed first)
            sortedMessages.Sort((a, b) => a.Item2.CompareTo(b.Item2));

            // add sorted messages to report
            foreach (var txtMessageTup in sortedMessages)
                txt += txtMessageTup.Item1;

            return txt;
        }

        private string getDbMessageFor(FilerObject.eObjectType objType)
        {
            string rtnMsg = "";

            int messageID = -1;
            if (m_displayDataDict.ContainsKey(objType))
            {
                messageID = m_displayDataDict[objType].dbMessageKey;
            }

            // Only a positive key is looked up; -1 marks a kind with no table entry.
            if (messageID > 0)
            {
                try
                {
                    // A failing lookup is swallowed, so one unreadable message leaves out that
                    // kind's line instead of aborting the whole report.
                    rtnMsg = DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(messageID);
                }
                catch (Exception)
                { 
                
                }
            }

            return rtnMsg;
        }
    }
}
