using System;
using System.Runtime.InteropServices;
namespace Autodesk.Revit
{
	/// <summary>
	/// Holds a weak link to load classifications data. Releasing the link nulls the field, so
	/// repeated disposal does nothing.
	/// </summary>
	internal class ElectricalLoadClassificationsDataWeakRef : IDisposable
	{
		private unsafe global::ElectricalLoadClassificationsDataWeakLink* m_weakPtr;

		/// <summary>
		/// The field is cleared in finally, so the link is never released twice.
		/// </summary>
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
