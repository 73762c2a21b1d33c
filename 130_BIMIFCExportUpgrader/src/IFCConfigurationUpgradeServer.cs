/*
 * Supplies the server that Revit's built-in IFC configuration upgrade service calls. It reports a
 * fixed GUID, name, vendor and service id. Each upgrade request is passed to
 * IFCConfigurationUpgrader.PerformUpgradeIfNeeded.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using static Autodesk.Revit.DB.ExternalService.ExternalServices;

namespace BIM.IFC.Export.Upgrader
{
   internal class IFCConfigurationUpgradeServer : IIFCConfigurationUpgradeServer
   {
      public static Guid ServerId = new Guid("A1B2C3D4-E5F6-7890-ABCD-EF1234567890");

      public string GetDescription()
      {
         return "External server for upgrading IFC export configurations";
      }

      public string GetName()
      {
         return "IFC Configuration Upgrade Server";
      }

      public Guid GetServerId()
      {
         return ServerId;
      }

      public ExternalServiceId GetServiceId()
      {
         return BuiltInExternalServices.IFCConfigurationUpgradeService;
      }

      public string GetVendorId()
      {
         return "ADSK";
      }

      public bool PerformUpgrade(Document document, IFCConfigurationUpgradeData data)
      {
         // Returns true once PerformUpgradeIfNeeded returns, including when that method skipped
         // the upgrade.
         IFCConfigurationUpgrader.PerformUpgradeIfNeeded(document);

         return true;
      }
   }
}
