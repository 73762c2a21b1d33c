/*
 * Keeps a non-owning link to a native DuctPressureDropData in a small link block that assign
 * allocates and fills. isValid and getValidPtr both read through that block, so assign must come
 * first. Dispose hands the block to Module1.prb and then nulls the field.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
	internal class DuctPressureDropDataWeakRef : IDisposable
	{
		private unsafe global::DuctPressureDropDataWeakLink* m_weakPtr;

		/// <summary>
		/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
		/// </summary>
		internal unsafe void assign(global::DuctPressureDropData* pObject)
		{
			// Releasing first means a repeated assign never leaves the previous link block behind.
			deleteWeakPointer();
			m_weakPtr = (global::DuctPressureDropDataWeakLink*)Module1.@new(8uL);
			Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

		internal unsafe global::DuctPressureDropData* getValidPtr()
		{
			Module1.validateManagedInstance(m_weakPtr);
			global::DuctPressureDropData* target = (global::DuctPressureDropData*)Module1.tsp((global::ProxyLink*)m_weakPtr);
			Module1.validateNativeInstance(target);
			GC.KeepAlive(this);
			return target;
		}

		private unsafe void deleteWeakPointer()
		{
			try
			{
				global::DuctPressureDropDataWeakLink* link = m_weakPtr;
				if (link != null)
				{
					Module1.prb(link, 1u);
				}
			}
			finally
			{
				// This runs even if prb throws, so the same block is never passed on a second
				// time.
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
