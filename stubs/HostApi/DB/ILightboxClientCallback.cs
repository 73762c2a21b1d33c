// Stand-in for the CAD host's data-model API: ILightboxClientCallback, what the host asks the association add-in about elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public interface ILightboxClientCallback
    {
        bool HasTemporaryGraphicsOverrides(Document doc, ElementId idElem);
        bool AddAssociationBetweenLocalElements(Document doc, ISet<ElementId> firstGroup, ISet<ElementId> secondGroup);
        bool RemoveAssociationsForLocalElement(Document doc, ElementId id);
        ISet<ElementId> GetExternalCounterParts(Document doc, ElementId localElemId);
        ISet<ElementId> GetLocalCounterParts(Document doc, ElementId externalElemId);
        void ExecuteChangesRequestForElement(Document doc, ElementId id, string changeType);
    }
}
