// Stand-in for the steel host's modeler API: finds the external element that a steel object refers to by its uid.
using System;

namespace Autodesk.AdvanceSteel.Modeler
{
    public interface IExternalElementResolver
    {
        IExternalElement getElement(Guid uid, Autodesk.AdvanceSteel.CADLink.Database.Database currentDb);
    }
}
