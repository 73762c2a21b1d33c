/*
 * Describes an external server by name, description and vendor id, plus a GUID that
 * IMultiServerService uses to address it.
 */
using System;

namespace Autodesk.Revit.API.Wrappers.DB.ExternalService
{
   public interface IExternalServer : IRevitAdapter
   {
      string GetDescription();
      string GetName();
      Guid GetServerId();
      string GetVendorId();
   }
}
