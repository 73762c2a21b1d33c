/*
 * Holds one referenced file together with the integer indices of its parent and child nodes, so a
 * graph is linked by index rather than by reference. Indices are appended as given, with no range
 * or duplicate checks, and the getters return the stored lists themselves. ToString writes the
 * file followed by both index lists for debugging.
 */
using System.Collections.Generic;

namespace eTransmitForRevitDB
{
    class TransmissionNode
    {
        private AReferencedFile m_file;
        private List<int> m_parentIndices;
        private List<int> m_childIndices;

        internal TransmissionNode( AReferencedFile aFile )
        {
            m_file = aFile;
            m_parentIndices = new List<int>();
            m_childIndices = new List<int>();
        }
        internal void AddParent(int parent)
        {
            m_parentIndices.Add(parent);
        }

        internal void AddChild(int child)
        {
            m_childIndices.Add(child);
        }

        internal List<int> GetChildIndices()
        {
            return m_childIndices;
        }

        internal List<int> GetParentIndices()
        {
            return m_parentIndices;
        }

        internal AReferencedFile GetReferencedFile()
        {
            return m_file;
        }

        #region Debugging

        public override string ToString()
        {
            // Example: parents {0} and children {2, 3} produce "Parents at indices 0 Children at
            // indices 2 3 " after the file's own text.
            string retVal = base.ToString() + "\n";
            retVal += m_file.ToString();
            retVal += "Parents at indices ";
            foreach (int index in m_parentIndices)
            {
                retVal += index.ToString() + " ";
            }
            retVal += "Children at indices ";
            foreach (int index in m_childIndices)
            {
                retVal += index.ToString() + " ";
            }
            retVal += "\n";
            return retVal;
        }

        #endregion
    }
}
