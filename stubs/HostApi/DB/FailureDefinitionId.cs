// Stand-in for the CAD host's data-model API: FailureDefinitionId, the id of a kind of failure.
using System;

namespace Autodesk.Revit.DB
{
    public class FailureDefinitionId : GuidEnum
    {
        public FailureDefinitionId(Guid guid) : base(guid)
        {
        }
    }
}
