using System;
using Autodesk.Revit.Proxy.Exceptions;

using Autodesk.Revit;
using System.Runtime.InteropServices;

// This is a generated file, please do not edit.

namespace Autodesk.Revit.Proxy.DB.Structure
{
/// <summary>
/// Provides access to native Revit objects.
/// </summary>
internal class RebarCrankOverridableParametersProxy : System.IDisposable
{
	//! Owned data stuff.
	protected unsafe global::RebarCrankOverridableParameters* m_pOwnedObject = null;
	internal unsafe RebarCrankOverridableParametersProxy(global::RebarCrankOverridableParameters* @object)
	{
		m_pOwnedObject = @object;
		if (null == @object)
		{
			throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarCrankUtilsProxy.cpp", 24, "Autodesk::Revit::Proxy::DB::Structure::RebarCrankOverridableParametersProxy::RebarCrankOverridableParametersProxy"), "object");
		}
	}
	/// <summary>
	/// Finalizes an instance of the <see cref="RebarCrankOverridableParametersProxy"/> class.
	/// </summary>
	/// <remarks>Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection. </remarks>
	~RebarCrankOverridableParametersProxy()
	{
		ReleaseUnmanagedResources(false);
	}
	//! Releases the unmanaged resources used by the RebarCrankOverridableParametersProxy and optionally releases the managed resources.
	internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		unsafe
		{
			global::RebarCrankOverridableParameters* pNativeObject = m_pOwnedObject;
			if (null != pNativeObject)
			{
				if(disposing)
				{
					// Dispose method call: delete owned object now.
					global::RebarCrankOverridableParameters* pNativeLoc = pNativeObject;
					Module1.deleteAllocsInRebarCrankOverridableParameters(pNativeLoc);
					Module1.@delete(pNativeLoc, (ulong) 80);
				}
				else
				{
					// If in API context, add to hospice to protect against GC issue during API commit:
					// If not in API context, this will be True and object will be deleted.
					if (Module1.hospiceForCurrentAPIContext() != null)
					{
						global::DiscardedObjectsHospice* pHospice = Module1.getDiscardedObjectsHospice(Module1.hospiceForCurrentAPIContext());
						pNativeObject = m_pOwnedObject;
						Module1.addNativeObjectToHospice(pHospice, pNativeObject);
					}
					else if (Module1.destructorIsForced())
					{
						// We're in context with no hospice, but we're still being invoked from the destructor
						// so go ahead and free the underlying resources:
							pNativeObject = m_pOwnedObject;
							global::RebarCrankOverridableParameters* pNativeLoc = pNativeObject;
							if (null != pNativeLoc)
							{
								Module1.deleteAllocsInRebarCrankOverridableParameters(pNativeLoc);
								Module1.@delete(pNativeLoc, (ulong) 80);
							}
					}
				}
				m_pOwnedObject = null;
			}
		}
	}
	//! The get access to the native pointer. If underlying pointer is null, throws an exception.
	protected unsafe global::RebarCrankOverridableParameters* getValidObject()
	{
			unsafe
			{
				global::RebarCrankOverridableParameters* pWorkerPtr = m_pOwnedObject;
				if (null == pWorkerPtr)
				{
					throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarCrankUtilsProxy.cpp", 243, "Autodesk::Revit::Proxy::DB::Structure::RebarCrankOverridableParametersProxy::getValidObject"), "Cannot access disposed object of type RebarCrankOverridableParameters.");
				}
				return pWorkerPtr;
			}
	}
	//! Returns the underlying native object as an RebarCrankOverridableParameters.
	internal unsafe global::RebarCrankOverridableParameters* getNativeObjectAsRebarCrankOverridableParameters()
	{
		return getValidObject();
	}
	/// <summary>
	/// Implements the non-public virtual Dispose method.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
			ReleaseUnmanagedResources(true);
		else
		{
			   ReleaseUnmanagedResources(false);
		}
	}
	/// <summary>
	/// Releases resources of the RebarCrankOverridableParametersProxy.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

}

}
