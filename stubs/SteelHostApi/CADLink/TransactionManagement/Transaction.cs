// Stand-in for the steel host's transaction API: a model transaction (changes are kept as made; commit and abort end it).
using System;

namespace Autodesk.AdvanceSteel.CADLink.TransactionManagement
{
    public class Transaction : IDisposable
    {
        public bool Committed { get; private set; }

        public void Commit() => Committed = true;

        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }
}
