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
			// Allocates 72 bytes of native memory before running the native constructor on it.
			EPerezInput* pi = (EPerezInput*)Module1.@new(72ul);
			EPerezInput* pi2;
			bool flag = false;
			try
			{
				bool flag2 = pi != null;
				if (flag2)
				{
					pi2 = Module1.bii(pi);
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
				// The finally block frees the raw block only when the constructor call threw, so a
				// failed construction does not leak it.
				bool flag3 = !flag;
				if (flag3)
				{
                    Module1.delete((void*)pi, 72ul);
				}
			}
			// Null allocation leaves m_pImpl null; later members dereference it without checking.
			m_pImpl = pi2;
            m_bAutoDelete = true;
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		public unsafe EPerezInput* getNativeType()
		{
			return m_pImpl;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches release native memory, so finalization and explicit disposal behave
			// the same.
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
