// Stand-in for the steel host's managed API: an open drawing database.
using System;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class OpenDatabase : IDisposable
    {
        public UnitsSet Units { get; } = new UnitsSet();

        public void Dispose()
        {
        }
    }
}
