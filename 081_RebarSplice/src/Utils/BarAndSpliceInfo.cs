/*
 * Holds the data needed to splice one split bar: the document, a bar id, the bars at its start and
 * end, and which end of each of those bars is involved. ValidateValues returns false for a missing
 * document, a null or invalid id, or an end index other than 0 or 1.
 */
using Autodesk.Revit.DB;
using System;

namespace RebarSplice.Utils
{
    internal struct BarAndSpliceInfo
    {
        public Document m_doc;
        public ElementId m_barId;
        public ElementId m_barAtStart;
        public ElementId m_barAtEnd;
        public Int32 m_barEndAtStart;
        public Int32 m_barEndAtEnd;

        internal bool ValidateValues()
        {
            if (m_doc == null) return false;

            if (m_barId == null || m_barId == ElementId.InvalidElementId) return false;

            if (m_barAtStart == null || m_barAtStart == ElementId.InvalidElementId) return false;

            if (m_barAtEnd == null || m_barAtEnd == ElementId.InvalidElementId) return false;

            if (m_barEndAtStart != 0 && m_barEndAtStart != 1) return false;

            if (m_barEndAtEnd != 0 && m_barEndAtEnd != 1) return false;

            return true;
        }
    }
}
