using System;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of RevitCommandId: a command by name and number.</summary>
    public class RevitCommandIdProxy : IDisposable
    {
        internal RevitCommandIdProxy(string name, uint id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }

        public uint Id { get; }

        public bool IsValidObject => Name != null;

        /// <summary>Any named command can be posted.</summary>
        internal bool CanPost => IsValidObject;

        private static readonly System.Collections.Generic.HashSet<string> s_bound = new System.Collections.Generic.HashSet<string>();

        /// <summary>Set while an add-in binding of the command exists; the host holds one binding per command name.</summary>
        internal bool Bound
        {
            get { lock (s_bound) return s_bound.Contains(Name); }
            set { lock (s_bound) { if (value) s_bound.Add(Name); else s_bound.Remove(Name); } }
        }

        public void Dispose()
        {
        }
    }
}
