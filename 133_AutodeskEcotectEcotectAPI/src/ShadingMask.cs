using System;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	/// <summary>
	/// Managed view of a native shading mask; it frees the native object only when bAutoDelete is true.
	/// </summary>
	public sealed class ShadingMask : IDisposable
	{
		private bool m_bAutoDelete;
		private unsafe EShadingMask* m_pImpl;

		public unsafe ShadingMask(EShadingMask* ptr, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
		{
			m_pImpl = ptr;
			m_bAutoDelete = bAutoDelete;
		}

		public unsafe EShadingMask* getNativeType()
		{
			return m_pImpl;
		}

		private unsafe void ReleaseNative()
		{
			if (m_bAutoDelete && m_pImpl != null)
			{
				Module1.delete(m_pImpl, (ulong)sizeof(EShadingMask));
				m_pImpl = null;
			}
		}

		public void Dispose()
		{
			ReleaseNative();
			GC.SuppressFinalize(this);
		}
	}
}
