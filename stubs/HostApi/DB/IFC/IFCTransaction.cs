// Stand-in for the CAD host's data-model API: IFCTransaction, a group of file changes; instances made inside one not committed are deleted.
using System;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCTransaction : IDisposable
    {
        private readonly IFCFile m_file;
        private readonly int m_count;
        private bool m_done;

        public IFCTransaction(IFCFile file)
        {
            m_file = file;
            m_count = file?.GetInstances().Count ?? 0;
        }

        public void Commit() => m_done = true;

        public void RollBack()
        {
            if (m_done || m_file == null) return;
            var instances = m_file.GetInstances();
            for (int i = instances.Count - 1; i >= m_count; i--)
                m_file.Delete(instances[i]);
            m_done = true;
        }

        public void Dispose() => RollBack();
    }
}
