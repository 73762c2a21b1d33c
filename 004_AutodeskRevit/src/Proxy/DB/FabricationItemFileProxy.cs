using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
namespace Autodesk.Revit.Proxy.DB
{
	internal partial class FabricationItemFileProxy : IDisposable
	{
		protected readonly FabricationItemFileWeakRef m_wpRefObject;

		protected unsafe global::FabricationItemFile* m_pOwnedObject;

		/// <summary>
		/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
		/// otherwise it only holds a weak link to it.
		/// </summary>
		internal unsafe FabricationItemFileProxy(global::FabricationItemFile* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			m_wpRefObject = new FabricationItemFileWeakRef();
			if (owned)
			{
				m_pOwnedObject = @object;
			}
			else
			{
				m_wpRefObject.assign(@object);
			}
		}

		/// <summary>
		/// Dispose deletes an owned object at once. The finalizer hands it to the hospice when there
		/// is one and deletes it itself only while a transaction rolls back. A weak link owns nothing.
		/// </summary>
		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			global::FabricationItemFile* ownedObject = m_pOwnedObject;
			if (ownedObject == null)
			{
				return;
			}
			if (disposing)
			{
				Module1.FabricationItemFile_Delete(ownedObject);
			}
			else if (Module1.wrr() != null)
			{
				Module1.DiscardedObjectsHospice_scheduleDelete_FabricationItemFile(Module1.twb(Module1.wrr()), ownedObject);
			}
			else if (Module1.wrq())
			{
				Module1.FabricationItemFile_Delete(ownedObject);
			}
			m_pOwnedObject = null;
		}

		/// <summary>
		/// An owned item file always counts as valid. Otherwise the result depends on the weak
		/// link.
		/// </summary>
		public unsafe bool IsValidObject
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result;
				if (m_pOwnedObject != null)
				{
					result = true;
				}
				else
				{
					result = m_wpRefObject.isValid();
				}
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// The owned pointer takes precedence over the weak link, and a missing object throws.
		/// </summary>
		protected unsafe global::FabricationItemFile* getValidObject()
		{
			global::FabricationItemFile* validObject;
			global::FabricationItemFile* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				validObject = ownedObject;
			}
			else
			{
				validObject = m_wpRefObject.getValidPtr();
			}
			if (validObject == null)
			{
				throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationItemFileProxy.cpp", 162, "Autodesk::Revit::Proxy::DB::FabricationItemFileProxy::getValidObject"), "Cannot access disposed object of type FabricationItemFile.");
			}
			GC.KeepAlive(this);
			return validObject;
		}

		internal unsafe global::FabricationItemFile* getNativeObjectAsFabricationItemFile()
		{
			return getValidObject();
		}

		/// <summary>
		/// The weak link is released in finally, and only on explicit dispose. The finalizer path
		/// only releases the owned object.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseUnmanagedResources(disposing: true);
				}
				finally
				{
					m_wpRefObject.Dispose();
				}
			}
			else
			{
				ReleaseUnmanagedResources(disposing: false);
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
