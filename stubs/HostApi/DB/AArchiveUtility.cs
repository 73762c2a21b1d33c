// Stand-in for the CAD host's data-model API: AArchiveUtility, the model archive's seek-index switch (the stand-in's model files have none).
using System;

namespace Autodesk.Revit.DB
{
    public static class AArchiveUtility
    {
        private static int s_disabled;

        public static bool IsSeekIndiciesEnabled() => false;

        public static IDisposable DisableSeekIndicesScope()
        {
            s_disabled++;
            return new Scope();
        }

        private class Scope : IDisposable
        {
            private bool m_disposed;

            public void Dispose()
            {
                if (!m_disposed) s_disabled--;
                m_disposed = true;
            }
        }
    }
}
