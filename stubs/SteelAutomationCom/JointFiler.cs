// Stand-in for the steel host's joint storage: the named values a rule wrote, kept in order and read back by name.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class JointFiler : IFiler
    {
        private int m_Version;
        public Dictionary<string, object> Items { get; } = new Dictionary<string, object>();

        public int readVersion() => m_Version;
        public void writeVersion(int nVersion) => m_Version = nVersion;
        /// <summary>An item never written reads as null.</summary>
        public object readItem(string atStr) => Items.TryGetValue(atStr, out var v) ? v : null;
        public void writeItem(object Val, string atStr) => Items[atStr] = Val;
        public JointFiler Reopen() => this;
    }
}
