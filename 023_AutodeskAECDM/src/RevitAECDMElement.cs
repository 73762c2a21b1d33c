/*
 * Entity for a live Revit element, carrying its components, AECDM id and Revit id.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;

namespace Autodesk.AECDM;

public class RevitAECDMElement : EntityBase
{
    public RevitAECDMElement(IDictionary<string, ComplexSingleBase> components, string aecdmElementId, string revitElementId)
        : base(components, aecdmElementId, revitElementId)
    {
    }

    /// <summary>
    /// Returns the same type id for every element.
    /// </summary>
    public string GetTypeid() => "autodesk.aec.assetGraph:asset-1.0.0";
}
