/*
 * Serves the framing profile service by checking that a framing element's object data is a beam
 * with a section class and a section size. FramingProfileUpdate returns false for missing data, a
 * missing document or an invalid id. It also returns false, with ErrorCode 1, when a family
 * instance fails the beam checks. Any other element, including one not found, passes. The
 * remaining members report a fixed name, description, vendor id, server GUID and the built-in
 * service id.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.SteelConnectionsDB
{
  class FramingProfileServer : IFramingProfileServer
  {
    private System.Guid m_serverGuid = new Guid("54E490CD-8809-4DBB-84DD-DC0BC6CB1712");

    public FramingProfileServer()
    { }

    public bool FramingProfileUpdate(FramingProfileServiceData data)
    {
      if ((null == data) || (null == data.Document) || 
          (data.FramingElementId == ElementId.InvalidElementId))
      {
        return false;
      }

      Element rvtElem = data.Document.GetElement(data.FramingElementId);
      if (rvtElem != null && (rvtElem as FamilyInstance) != null)
      {
        FamilyInstance rvtBeam = (FamilyInstance)rvtElem;
        FamilyProfile.ObjectData objData = rvtBeam.GetObjectData(data.Document);
        if(objData == null || objData.ObjectType != FamilyProfile.ObjectData.StructuralObjectType.Beam)
        {
          // ErrorCode is set only in the two beam-check failures; the earlier false return leaves
          // it untouched.
          data.ErrorCode = 1;
          return false;
        }
        FamilyProfile.BeamData beamData = objData as FamilyProfile.BeamData;
        if (string.IsNullOrEmpty(beamData.SectionClass) || string.IsNullOrEmpty(beamData.SectionSize))
        {
          data.ErrorCode = 1;
          return false;
        }
      }


      return true;
    }



    #region IExternalServer Members

    public string GetDescription()
    {
      return "FramingProfileServer";
    }

    public string GetName()
    {
      return "FramingProfileServer";
    }

    public Guid GetServerId()
    {
      return m_serverGuid;
    }

    public ExternalServiceId GetServiceId()
    {
      return ExternalServices.BuiltInExternalServices.FramingProfileService;
    }

    public string GetVendorId()
    {
      return "ADSK";
    }

    #endregion
  }//FramingProfileServer
}
