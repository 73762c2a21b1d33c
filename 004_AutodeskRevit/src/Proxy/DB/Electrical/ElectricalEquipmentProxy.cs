/*
 * Wraps a native ElectricalEquipment as an MEPModelProxy and can be built three ways: from a
 * pointer plus owned flag, from a bare pointer, or from a FamilyInstanceProxy. Dispose runs the
 * empty, overridable ReleaseUnmanagedResources first, and a finally guarantees the base Dispose
 * runs after it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Electrical;
namespace Autodesk.Revit.Proxy.DB.Electrical
{
	internal class ElectricalEquipmentProxy : MEPModelProxy
	{
		internal unsafe ElectricalEquipmentProxy(global::ElectricalEquipment* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
			: base((global::MEPModel*)@object, owned)
		{
		}

		/// <summary>
		/// Ownership here is left to the single-argument base constructor.
		/// </summary>
		internal unsafe ElectricalEquipmentProxy(global::ElectricalEquipment* @object)
			: base((global::MEPModel*)@object)
		{
		}

		/// <summary>
		/// Module1.oen derives the native pointer from familyInstance, and true is passed as the
		/// owned flag.
		/// </summary>
		internal unsafe ElectricalEquipmentProxy(FamilyInstanceProxy familyInstance)
			: base((global::MEPModel*)Module1.oen(familyInstance), true)
		{
		}

		private void RunDestructor()
		{
			ReleaseUnmanagedResources(disposing: true);
		}

		private void RunFinalizer()
		{
			ReleaseUnmanagedResources(disposing: false);
		}

		internal virtual void ReleaseUnmanagedResources(bool disposing)
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					RunDestructor();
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
					RunFinalizer();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
