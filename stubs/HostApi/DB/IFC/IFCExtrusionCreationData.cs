// Stand-in for the CAD host's data-model API: IFCExtrusionCreationData, what an extrusion export found (plain).
using System;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCExtrusionCreationData : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
