/*
 * Wraps a link block pointing at a native FabricationItemFile, for proxies that must not own it.
 * The field is null until assign, non-null after it, and null again after Dispose. On release
 * Module1.pqy receives the block with 1u, and getValidPtr returns the target only after both
 * validation calls.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
	internal class FabricationItemFileWeakRef : IDisposable
	{
		private unsafe global::FabricationItemFileWeakLink* m_weakPtr;

		/// <summary>
		/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
		/// </summary>
		internal unsafe void assign(global::FabricationItemFile* pObject)
		{
			deleteWeakPointer();
			// Each assign gets a fresh 8-byte block, and setObject then records pObject in it.
			m_weakPtr = (global::FabricationItemFileWeakLink*)Module1.@new(8uL);
			Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

		internal unsafe global::FabricationItemFile* getValidPtr()
		{
			Module1.validateManagedInstance(m_weakPtr);
			global::FabricationItemFile* target = (global::FabricationItemFile*)Module1.tsp((global::ProxyLink*)m_weakPtr);
			Module1.validateNativeInstance(target);
			// Keeps this wrapper reachable until the read is done.
			GC.KeepAlive(this);
			return target;
		}

		private unsafe void deleteWeakPointer()
		{
			try
			{
				global::FabricationItemFileWeakLink* link = m_weakPtr;
				if (link != null)
				{
					Module1.pqy(link, 1u);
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
