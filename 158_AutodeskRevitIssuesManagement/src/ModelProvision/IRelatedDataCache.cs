/*
 * Cache of related model properties keyed by model URN, with single and bulk setters; entries may
 * be null.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface IRelatedDataCache
{
    RelatedModelProps? GetAssociatedModel(string modelUrn);
    void SetAssociatedModel(string modelUrn, RelatedModelProps? associatedModel);
    void SetAssociatedModels(IList<RelatedModelProps?> associatedModels);
}
