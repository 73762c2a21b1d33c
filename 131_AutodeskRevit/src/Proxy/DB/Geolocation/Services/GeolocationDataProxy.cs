using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;

namespace Autodesk.Revit.Proxy.DB.Geolocation.Services
{
	internal partial class GeolocationDataProxy
	{
		/// <summary>
		/// With owned the proxy keeps the native object and frees it on dispose; otherwise it only
		/// holds a weak link to it.
		/// </summary>
		internal unsafe GeolocationDataProxy(global::GeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
		{
			m_wpRefObject = new GeolocationDataWeakPointer(owned ? null : @object);
			if (owned)
			{
				m_pOwnedObject = @object;
			}
		}

		internal unsafe GeolocationDataProxy(global::GeolocationData* @object)
			: this(@object, false)
		{
		}

		/// <summary>
		/// Frees the owned native object at most once: at once on dispose; on finalization through
		/// the hospice when one exists, else directly when the native module allows it.
		/// </summary>
		internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			global::GeolocationData* ownedObject = m_pOwnedObject;
			if (ownedObject != null)
			{
				if (disposing)
				{
					Module1.GeolocationData_destruct(ownedObject);
					Module1.GeolocationData_delete(ownedObject);
				}
				else if (Module1.fuy() != null)
				{
					Module1.GeolocationData_discard(Module1.frl(Module1.fuy()), ownedObject);
				}
				else if (Module1.fux())
				{
					Module1.GeolocationData_destruct(ownedObject);
					Module1.GeolocationData_delete(ownedObject);
				}
				m_pOwnedObject = null;
			}
		}
	}

	internal partial class AdvancedGeolocationDataProxy
	{
		internal unsafe AdvancedGeolocationDataProxy(global::CreateGeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}
	}

	internal partial class BasicGeolocationDataProxy
	{
		internal unsafe BasicGeolocationDataProxy(global::CreateGeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}
	}

	internal partial class DerivedGeolocationDataProxy
	{
		internal unsafe DerivedGeolocationDataProxy(global::CreateGeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}
	}

	internal partial class EngineeringGeolocationDataProxy
	{
		internal unsafe EngineeringGeolocationDataProxy(global::CreateGeolocationData* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base(@object, owned)
		{
		}
	}
}
