// Stand-in for the CAD host's data-model API: the stored generation history of a steel element's geometry (bytes).
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementGeometryHistoryData
    {
        private readonly Guid m_uid;
        private byte[] m_history = new byte[0];

        public SteelElementGeometryHistoryData(Guid uid) => m_uid = uid;

        public Guid GetGuid() => m_uid;

        public int GetGeometryGenerationHistorySize() => m_history.Length;

        public void GetGeometryGenerationHistory(IntPtr buffer) => Marshal.Copy(m_history, 0, buffer, m_history.Length);

        public void SetGeometryGenerationHistory(IntPtr buffer, int size)
        {
            m_history = new byte[size];
            Marshal.Copy(buffer, m_history, 0, size);
        }
    }
}
