// Stand-in for the CAD host's data-model API: RebarHandlePositionData, asks a rebar server where a set's custom handles are.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHandlePositionData : APIObject
    {
    }
}
