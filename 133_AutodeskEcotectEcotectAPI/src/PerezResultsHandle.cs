/*
 * Owns a native EPerezResults: the constructor requests a block with size 56, builds it with
 * Module1.bij and marks it auto-delete. getNativeType lends the pointer to SolarRadiation's
 * calculations, and Dispose sends both values of disposing to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class PerezResultsHandle : IDisposable
	{
		protected unsafe EPerezResults* m_pImpl;
		private bool m_bAutoDelete;
        public unsafe PerezResultsHandle()
		{
			EPerezResults* pr = (EPerezResults*)Module1.@new(56ul);
			EPerezResults* impl;
			// Stays false only if Module1.bij throws; the finally block then deletes the block
			// with size 56 before the exception propagates.
			bool constructed = false;
			try
			{
				if (pr != null)
				{
					impl = Module1.bij(pr);
					constructed = true;
				}
				else
				{
					impl = null;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
                    Module1.delete(pr, 56ul);
				}
			}
			m_pImpl = impl;
            m_bAutoDelete = true;
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		/// <summary>
		/// The returned pointer is still owned by this object and must not outlive it.
		/// </summary>
		public unsafe EPerezResults* getNativeType()
		{
			return m_pImpl;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
                ReleaseNative();
			}
			else
			{
                ReleaseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
