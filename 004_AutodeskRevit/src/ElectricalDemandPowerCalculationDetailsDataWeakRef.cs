/*
 * Holds a weak, non-owning link to a native ElectricalDemandPowerCalculationDetailsData through an
 * 8-byte link block. The data proxy below creates one per instance and calls assign only when it
 * does not own the object. Its IsValidObject and getValidObject then reach the target through
 * isValid and getValidPtr.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
	internal class ElectricalDemandPowerCalculationDetailsDataWeakRef : IDisposable
	{
		private unsafe global::ElectricalDemandPowerCalculationDetailsDataWeakLink* m_weakPtr;

		/// <summary>
		/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
		/// </summary>
		internal unsafe void assign(global::ElectricalDemandPowerCalculationDetailsData* pObject)
		{
			deleteWeakPointer();
			m_weakPtr = (global::ElectricalDemandPowerCalculationDetailsDataWeakLink*)Module1.@new(8uL);
			Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
		}

		/// <summary>
		/// Returns false both before assign and after Dispose, because either leaves m_weakPtr null
		/// and the getObject call is skipped.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

		internal unsafe global::ElectricalDemandPowerCalculationDetailsData* getValidPtr()
		{
			Module1.validateManagedInstance(m_weakPtr);
			global::ElectricalDemandPowerCalculationDetailsData* target = (global::ElectricalDemandPowerCalculationDetailsData*)Module1.tsp((global::ProxyLink*)m_weakPtr);
			Module1.validateNativeInstance(target);
			// Keeps this wrapper reachable until the pointer has been read.
			GC.KeepAlive(this);
			return target;
		}

		private unsafe void deleteWeakPointer()
		{
			try
			{
				global::ElectricalDemandPowerCalculationDetailsDataWeakLink* link = m_weakPtr;
				if (link != null)
				{
					Module1.pra(link, 1u);
				}
			}
			finally
			{
				m_weakPtr = null;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			deleteWeakPointer();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
