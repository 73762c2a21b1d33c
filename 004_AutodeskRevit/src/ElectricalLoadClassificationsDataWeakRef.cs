/*
 * Gives ElectricalLoadClassificationsDataProxy a weak link to its native object when that proxy
 * does not own it. assign drops any old block before making a new one. getValidPtr runs the
 * managed and native validation checks around the lookup, and Dispose passes the block to
 * Module1.pqz, then nulls the field.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
	internal class ElectricalLoadClassificationsDataWeakRef : IDisposable
	{
		private unsafe global::ElectricalLoadClassificationsDataWeakLink* m_weakPtr;

		/// <summary>
		/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
		/// </summary>
		internal unsafe void assign(global::ElectricalLoadClassificationsData* pObject)
		{
			deleteWeakPointer();
			m_weakPtr = (global::ElectricalLoadClassificationsDataWeakLink*)Module1.@new(8uL);
			Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

		internal unsafe global::ElectricalLoadClassificationsData* getValidPtr()
		{
			Module1.validateManagedInstance(m_weakPtr);
			// The target is read with Module1.getObject, the same call whose result isValid tests
			// for null.
			global::ElectricalLoadClassificationsData* target = (global::ElectricalLoadClassificationsData*)Module1.getObject((ProxyLink*)m_weakPtr);
			Module1.validateNativeInstance(target);
			GC.KeepAlive(this);
			return target;
		}

		private unsafe void deleteWeakPointer()
		{
			try
			{
				global::ElectricalLoadClassificationsDataWeakLink* link = m_weakPtr;
				if (link != null)
				{
					Module1.pqz(link, 1u);
				}
			}
			finally
			{
				// This sits in a finally, so the field is cleared even when pqz fails.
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
