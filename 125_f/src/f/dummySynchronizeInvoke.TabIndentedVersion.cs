/*
 * Implements ISynchronizeInvoke as a no-op: Invoke, BeginInvoke and EndInvoke return null without
 * running any delegate.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace f
{
	public class dummySynchronizeInvoke : ISynchronizeInvoke
	{
		public virtual IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			return null;
		}
		public virtual object EndInvoke(IAsyncResult result)
		{
			return null;
		}
		public virtual object Invoke(Delegate method, object[] args)
		{
			return null;
		}
		/// <summary>
		/// Always false, so callers that check it run their delegates directly instead of through
		/// Invoke.
		/// </summary>
		public virtual bool InvokeRequired
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
	}
}
