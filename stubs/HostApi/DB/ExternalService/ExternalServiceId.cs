// Stand-in for the CAD host's external services: ExternalServiceId.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public class ExternalServiceId : GuidEnum
    {
        public ExternalServiceId(Guid guid) : base(guid)
        {
        }
    }
}
