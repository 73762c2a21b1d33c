/*
 * Describes a scenario model. The authoring engine is always stored as a string property, while
 * the name and the source reference are added only when they are non-empty.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Forma;

public sealed class ScenarioModelInfo : GenericComplexSingle
{
    public ScenarioModelInfo(string authoringEngine, string name = null, string sourceReference = null)
        : base(TypeIds.Aec.Forma.ScenarioModelInfo)
    {
        AddProperty(PropertyKeys.ScenarioModelAuthoringEngine, new PrimitiveSingle<string>(authoringEngine));

        // Null and empty string both count as absent, so passing "" leaves the key out rather than
        // storing an empty value.
        if (!string.IsNullOrEmpty(name))
        {
            AddProperty(PropertyKeys.ScenarioModelName, new PrimitiveSingle<string>(name));
        }

        if (!string.IsNullOrEmpty(sourceReference))
        {
            AddProperty(PropertyKeys.ScenarioModelSourceReference, new PrimitiveSingle<string>(sourceReference));
        }
    }
}
