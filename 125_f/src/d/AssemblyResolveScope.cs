/*
 * Subscribes a resolve handler on the current AppDomain when constructed and removes it on
 * Dispose, keeping the add-in directory for that handler to use; a using block keeps the hook
 * scoped.
 */
using System;
using System.Runtime.InteropServices;

namespace d
{
	internal partial class AssemblyResolveScope : IDisposable
	{
		private string m_addinDir;
		public AssemblyResolveScope(string addinDir)
		{
			m_addinDir = addinDir;
			AppDomain o = AppDomain.CurrentDomain;
			ResolveEventHandler e = new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			o.AssemblyResolve += e;
			GC.KeepAlive(this);
		}

		private void Unregister()
		{
			AppDomain o = AppDomain.CurrentDomain;
			// A new delegate still removes the one added in the constructor, because delegates
			// compare equal by target and method.
			ResolveEventHandler e = new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			o.AssemblyResolve -= e;
			GC.KeepAlive(this);
		}
      
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only Dispose(true) unregisters; Dispose(false) leaves the handler attached.
			if (disposing)
			{
				{
					Unregister();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
