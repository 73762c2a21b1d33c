/*
 * Owns a native EPerezInput: the constructor requests a block with size 72, builds it with
 * Module1.bii and marks it auto-delete. getNativeType lends the pointer to callers such as
 * SolarRadiation, and Dispose sends both values of disposing to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class PerezInputHandle : IDisposable
	{
		protected unsafe EPerezInput* m_pImpl;
		private bool m_bAutoDelete;
        public unsafe PerezInputHandle()
		{
			EPerezInput* pi = (EPerezInput*)Module1.@new(72ul);
			EPerezInput* impl;
			// Stays false only if Module1.bii throws; the finally block then deletes the block
			// with size 72 before the exception propagates.
			bool constructed = false;
			try
			{
				if (pi != null)
				{
					impl = Module1.bii(pi);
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
                    Module1.delete(pi, 72ul);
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
		public unsafe EPerezInput* getNativeType()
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
