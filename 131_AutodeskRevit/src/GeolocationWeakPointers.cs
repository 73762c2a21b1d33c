using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
	internal partial class GeolocationDataWeakPointer
	{
		/// <summary>
		/// Links to the native object; a null object leaves the pointer unbound.
		/// </summary>
		internal unsafe GeolocationDataWeakPointer(GeolocationData* pObject)
		{
			m_weakPtr = pObject != null ? (GeolocationDataHandle*)Module1.newProxyLink(pObject) : null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid()
		{
			bool result = m_weakPtr != null && Module1.fsa((ProxyLink*)m_weakPtr) != null;
			GC.KeepAlive(this);
			return result;
		}
	}

	internal partial class GeolocationBoundingBoxWeakPointer
	{
		/// <summary>
		/// Links to the native object; a null object leaves the pointer unbound.
		/// </summary>
		internal unsafe GeolocationBoundingBoxWeakPointer(GeolocationBoundingBox* pObject)
		{
			m_weakPtr = pObject != null ? (GeolocationBoundingBoxHandle*)Module1.newProxyLink(pObject) : null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid()
		{
			bool result = m_weakPtr != null && Module1.fsa((ProxyLink*)m_weakPtr) != null;
			GC.KeepAlive(this);
			return result;
		}
	}

	internal partial class GeographicalCoordinateWeakPointer
	{
		/// <summary>
		/// Links to the native object; a null object leaves the pointer unbound.
		/// </summary>
		internal unsafe GeographicalCoordinateWeakPointer(GeographicalCoordinate* pObject)
		{
			m_weakPtr = pObject != null ? (GeographicalCoordinateHandle*)Module1.newProxyLink(pObject) : null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid()
		{
			bool result = m_weakPtr != null && Module1.fsa((ProxyLink*)m_weakPtr) != null;
			GC.KeepAlive(this);
			return result;
		}
	}

	internal partial class GeolocationJsonRecordWeakPointer
	{
		/// <summary>
		/// Links to the native object; a null object leaves the pointer unbound.
		/// </summary>
		internal unsafe GeolocationJsonRecordWeakPointer(GeolocationJsonRecord* pObject)
		{
			m_weakPtr = pObject != null ? (GeolocationJsonRecordHandle*)Module1.newProxyLink(pObject) : null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid()
		{
			bool result = m_weakPtr != null && Module1.fsa((ProxyLink*)m_weakPtr) != null;
			GC.KeepAlive(this);
			return result;
		}
	}
}
