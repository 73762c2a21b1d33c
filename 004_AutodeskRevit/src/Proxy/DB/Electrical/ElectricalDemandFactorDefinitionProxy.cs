/*
 * Gives a native ElectricalDemandFactorDefinition an ElementProxy wrapper, and the constructor
 * forwards both arguments unchanged. Dispose runs RunDestructor or RunFinalizer according to the
 * flag, and both end in the empty virtual ReleaseUnmanagedResources. base.Dispose then runs with
 * that flag inside a finally.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	internal class ElectricalDemandFactorDefinitionProxy : ElementProxy
	{
		internal unsafe ElectricalDemandFactorDefinitionProxy(ElectricalDemandFactorDefinition* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}

		private void RunDestructor()
		{
			ReleaseUnmanagedResources(disposing: true);
		}

		private void RunFinalizer()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		/// <summary>
		/// An override placed here runs before the base Dispose on both paths.
		/// </summary>
		internal virtual void ReleaseUnmanagedResources(bool disposing)
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					RunDestructor();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					RunFinalizer();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
