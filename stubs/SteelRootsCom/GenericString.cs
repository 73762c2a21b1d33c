// Stand-in for the steel host's roots COM library: a list of strings.
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public class GenericString
    {
        private readonly List<string> m_Items = new List<string>();

        public int Count => m_Items.Count;

        public string this[int index] => m_Items[index];

        public void Add(string item) => m_Items.Add(item);

        public bool Contains(string item) => m_Items.Contains(item);
    }
}
