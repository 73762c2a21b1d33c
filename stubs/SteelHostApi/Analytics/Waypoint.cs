// Stand-in for the steel host's usage-analytics API: a waypoint with attributes (kept in memory, sent nowhere).
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Analytics
{
    public class Waypoint : IDisposable
    {
        private Waypoint(string name) { Name = name; }

        public string Name { get; }
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        public static Waypoint BuildWaypoint(string name) { return new Waypoint(name); }

        public void AddAttribute(string name, string value) { Attributes[name] = value; }

        public void Dispose() { }
    }
}
