/*
 * Wraps a native cumulative-sky pointer. The parameterless constructor allocates a block of the
 * struct's size and owns it; the other constructor adopts a pointer and owns it only on request.
 * Dispose frees an owned block once; getNativeType hands out the raw pointer while the handle
 * keeps ownership.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	/// <summary>
	/// Owns its native sky only when built by the public constructor or with bAutoDelete true.
	/// </summary>
	public abstract class CumulativeSkyHandle : IDisposable
	{
		protected unsafe ECumulativeSky* m_pImpl;
		private bool m_bAutoDelete;

		public unsafe CumulativeSkyHandle(ECumulativeSky* ptr, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
		{
			m_pImpl = ptr;
			m_bAutoDelete = bAutoDelete;
		}

		public unsafe CumulativeSkyHandle()
		{
			m_pImpl = (ECumulativeSky*)Module1.@new((ulong)sizeof(ECumulativeSky));
			m_bAutoDelete = true;
		}

		public unsafe ECumulativeSky* getNativeType()
		{
			return m_pImpl;
		}

		private unsafe void ReleaseNative()
		{
			if (m_bAutoDelete && m_pImpl != null)
			{
				Module1.delete(m_pImpl, (ulong)sizeof(ECumulativeSky));
				// Nulling the pointer makes a repeated Dispose a no-op, and getNativeType then
				// returns null.
				m_pImpl = null;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
