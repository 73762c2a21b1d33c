/*
 * Turns an optional, possibly null, collection of issue model properties into a model collection,
 * returned either as an object or as a JSON string.
 */
#nullable enable


namespace Autodesk.Revit.Issues.Management;

using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using System.Collections.Generic;

public interface IModelCollectionProvider
{
    ModelCollection GetModelCollection(IReadOnlyCollection<IssueModelProps>? propsCollection);
    string GetModelCollectionJson(IReadOnlyCollection<IssueModelProps>? propsCollection);
}
