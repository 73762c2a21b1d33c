/*
 * Turns an IFC2X3 actor role into a handle in ASExporter.EDMFile, once per EIN. A cached handle is
 * returned as is; otherwise a new IfcActorRole gets only its non-null attributes, then is cached.
 */
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Extensions;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;


namespace RvtAS_IFC.Converters
{
	public static class ActorRoleConverter
	{
		public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcActorRole actorRole)
		{

			var handle = ASExporter.GetHandleFromCache(actorRole.EIN);
			if (handle != null)
				return handle;

			handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcActorRole);

			if (actorRole.Role != null)
			{
				IFCAnyHandleUtil.SetAttribute(handle, "Role", EnumsConverters.ToIFCEnumeration(actorRole.Role));
			}

			if (actorRole.UserDefinedRole != null)
			{
				IFCAnyHandleUtil.SetAttribute(handle, "UserDefinedRole", actorRole.UserDefinedRole.Value);
			}

			if (actorRole.Description != null)
			{
				IFCAnyHandleUtil.SetAttribute(handle, "Description", actorRole.Description.Value);
			}

			
			// Registered after all attributes are set, so later lookups get the finished handle.
			ASExporter.RegisterToCache(actorRole.EIN, handle);

			return handle;
		}
	}
}
