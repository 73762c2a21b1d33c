/*
 * Owns a native EModel: the parameterless constructor requests a block with size 157296 from
 * Module1.@new, builds it with Module1.bjj and sets m_bAutoDelete. Dispose sends both values of
 * disposing to ReleaseNative, and Model reads m_pImpl directly.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class ModelHandle : IDisposable
	{
		/// <summary>
		/// Protected so that Model can hand it to Module1 routines.
		/// </summary>
		protected unsafe EModel* m_pImpl;
		private bool m_bAutoDelete;
        public unsafe ModelHandle()
		{
			EModel* pi = (EModel*)Module1.@new(157296ul);
			EModel* impl;
			// Stays false only if Module1.bjj throws; the finally block then deletes the raw block
			// with the same size before the exception leaves the constructor.
			bool constructed = false;
			try
			{
				if (pi != null)
				{
					impl = Module1.bjj(pi);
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
                    Module1.delete(pi, 157296ul);
				}
			}
			m_pImpl = impl;
			m_bAutoDelete = true;
		}

		private void Destroy()
		{
			ReleaseNative();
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
