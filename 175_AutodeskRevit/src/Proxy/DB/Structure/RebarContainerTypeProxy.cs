using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.DB;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit.Proxy.DB.Structure
{
/// <summary>
/// This class, RebarContainerType, has been generated to provide
/// unique programmatic access to instances of the Revit element
/// within the same hierarchy. This also allows one to
/// cast a ElementTypeProxy or a derived class to a RebarContainerType.
/// </summary>
internal class RebarContainerTypeProxy : ElementTypeProxy
{
	internal unsafe RebarContainerTypeProxy(global::RebarContainerType* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
	{
	}

	//! Finalizes an instance of the <see cref="RebarContainerTypeProxy"/> class.
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarContainerTypeProxy()
	{
		ReleaseUnmanagedResources(false);
	}
	//! Releases the unmanaged resources used by the RebarContainerTypeProxy and optionally releases the managed resources.
	internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		/* do nothing */
	}
	//! Implements the non-public virtual Dispose method.
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				ReleaseUnmanagedResources(true);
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
				ReleaseUnmanagedResources(false);
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
}
