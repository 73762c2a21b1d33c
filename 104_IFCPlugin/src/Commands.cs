/*
 * Registers two export commands that differ only in view type, coordination or fabrication. Both
 * run the export with Imperial units, an empty string and a null final argument.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DotNetRoots.Distance;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using IFCPlugin;

namespace IFCPlugin
{
	public class Commands
	{

		[CommandMethod("IFC_GROUP", "IFC_Export_CV", "IFCExportCV", CommandFlags.UsePickSet | CommandFlags.Redraw)]
		public void RunIFCExportInCoordinationView()
		{
			// Any exception from the export is caught here and goes no further than the command.
			try
			{
				IFC ifc = new IFC();
				ifc.RunIFCExport(ViewType.kCoordination, "", ExportUnitType.Imperial, null);
			}
			catch (Exception)
			{
			} 
		}


		[CommandMethod("IFC_GROUP", "IFC_Export", "IFCExport", CommandFlags.UsePickSet | CommandFlags.Redraw)]
		public void RunIFCExportInFabricationView()
		{
			try
			{
				IFC ifc = new IFC();
				ifc.RunIFCExport(ViewType.kFabrication, "", ExportUnitType.Imperial, null);
			}
			catch (Exception)
			{
			}
		}
	}
}
