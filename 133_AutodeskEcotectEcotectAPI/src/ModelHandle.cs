using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class ModelHandle : IDisposable
	{
		protected unsafe EModel* m_pImpl;
		private bool m_bAutoDelete;
        public unsafe ModelHandle()
		{
			// 157296 bytes is the native model size, and the failure path frees it with the same
			// size.
			EModel* pi = (EModel*)Module1.@new(157296ul);
			EModel* pi2;
			bool flag = false;
			try
			{
				bool flag2 = pi != null;
				if (flag2)
				{
					pi2 = Module1.bjj(pi);
					flag = true;
				}
				else
				{
					pi2 = null;
					flag = true;
				}
			}
			finally
			{
				// Frees the raw block only when the native constructor threw.
				bool flag3 = !flag;
				if (flag3)
				{
                    Module1.delete((void*)pi, 157296ul);
				}
			}
			m_pImpl = pi2;
			m_bAutoDelete = true;
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			bool flag = disposing;
			if (flag)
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
