/*
 * Copies one failure message into plain values so it can be kept after the failures-processing
 * call ends: its description, severity, whether it has resolutions, and the default resolution
 * caption. The constructor uses the document to turn the failing and additional element ids into
 * display strings. Each string gets the element name and, for workshared documents, the workset
 * name in front of it. The properties only read the stored values.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace eTransmitForRevitDB
{
    public class FailureStorage
    {
        private string m_description;
        /// <summary>
        /// Stays null when the message has no resolutions.
        /// </summary>
        private string m_resolution;
        private bool m_hasResolutions;
        private FailureSeverity m_severity;
        /// <summary>
        /// Display strings for the primary failing elements, in the order the message returns their
        /// ids.
        /// </summary>
        List<string> m_ids;
        /// <summary>
        /// Display strings for the additional elements, built the same way as m_ids.
        /// </summary>
        List<string> m_otherIds;

        /// <summary>
        /// stores an error or warning during upgrade
        /// </summary>
        /// <param name="failMess"></param>
        /// <param name="doc"></param>
        public FailureStorage(FailureMessageAccessor failMess, Document doc)
        {
            m_description = failMess.GetDescriptionText();
            m_severity = failMess.GetSeverity();
            m_hasResolutions = failMess.HasResolutions();
            if (m_hasResolutions)
            {
                m_resolution = failMess.GetDefaultResolutionCaption();
            }

            m_ids = new List<string>();
            ICollection<ElementId> failingIds = failMess.GetFailingElementIds();
            foreach (ElementId failingId in failingIds)
            {
                // Example: id 1234 for an element named Wall 1 in workset Shared gives "Shared :
                // Wall 1 : 1234". Without worksharing it gives "Wall 1 : 1234", and an id with no
                // element in doc stays "1234".
                string displayString = failingId.ToString();
                Element failingElem = doc.GetElement(failingId);
                if (failingElem != null)
                {
                    displayString = failingElem.Name + " : " + displayString;
                    if (doc.IsWorkshared)
                    {
                        // The workset prefix is added only when both the table and the workset are
                        // found; otherwise the name-and-id string is kept as it is.
                        WorksetTable worksetTable = doc.GetWorksetTable();
                        if (worksetTable != null)
                        {
                            Workset workset = worksetTable.GetWorkset(failingElem.WorksetId);
                            if (workset != null)
                            {
                                displayString = workset.Name + " : " + displayString;
                            }
                        }
                    }
                }
                m_ids.Add(displayString);
            }

            // Same formatting as the loop above, applied to the additional element ids.
            m_otherIds = new List<string>();
            ICollection<ElementId> otherFailingIds = failMess.GetAdditionalElementIds();
            foreach (ElementId otherFailingId in otherFailingIds)
            {
                string displayString = otherFailingId.ToString();
                Element otherFailingElem = doc.GetElement(otherFailingId);
                if (otherFailingElem != null)
                {
                    displayString = otherFailingElem.Name + " : " + displayString;
                    if (doc.IsWorkshared)
                    {
                        WorksetTable worksetTable = doc.GetWorksetTable();
                        if (worksetTable != null)
                        {
                            Workset workset = worksetTable.GetWorkset(otherFailingElem.WorksetId);
                            if (workset != null)
                            {
                                displayString = workset.Name + " : " + displayString;
                            }
                        }
                    }
                }
                m_otherIds.Add(displayString);
            }
        }

        /// <summary>
        /// returns ids of any other failing elements
        /// </summary>
        public List<string> AdditionalElems
        {
            // Returns the stored list itself, so any change a caller makes to it shows up in this
            // object.
            get
            {
                return m_otherIds;
            }
        }

        /// <summary>
        /// returns failing ids
        /// </summary>
        public List<string> Elems
        {
            // Also returns the stored list itself, not a copy.
            get
            {
                return m_ids;
            }
        }

        /// <summary>
        /// returns error or warning
        /// </summary>
        public FailureSeverity Severity
        {
            get
            {
                return m_severity;
            }
        }

        /// <summary>
        /// has a resolution
        /// </summary>
        public bool HasResolutions
        {
            get
            {
                return m_hasResolutions;
            }
        }

        /// <summary>
        /// failure description
        /// </summary>
        public string Description 
        {
            get
            {
                return m_description; 
            }
        }

        /// <summary>
        /// resolution description
        /// </summary>
        public string Resolution 
        {
            // Null whenever HasResolutions is false.
            get
            {
                return m_resolution; 
            }
        }
    }
}
