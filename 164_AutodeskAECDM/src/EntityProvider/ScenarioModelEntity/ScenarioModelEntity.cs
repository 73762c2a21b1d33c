namespace Autodesk.AECDM.EntityProvider.ScenarioModelEntity
{
    using System.Collections.Generic;
    using Autodesk.AECDM.Revit.Conversion.Tools;
    using Autodesk.AECDM.TraversalAPI.Abstractions;
    using Autodesk.AECDM.DataTypes.Aec.Forma;
    using Autodesk.AECDM.DataTypes.Aec.Geospatial;
    /// <summary>
    /// Represents a scenario model entity containing geolocation information.
    /// </summary>
    public class ScenarioModelEntity : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioModelEntity"/> class.
        /// </summary>
        /// <param name="components">A dictionary of components to be associated with the entity.</param>
        /// <param name="id">The unique identifier for the entity.</param>
        /// <param name="originalId">The original identifier for the entity, used for tracking changes across revisions.</param>
        public ScenarioModelEntity(IDictionary<string, ComplexSingleBase> components, string id, string originalId)
            : base(components, id, originalId)
        {
        }

        /// <inheritdoc/>
        public override string GetTypeId()
        {
            // This string must match ScenarioModelEntityTypeId in ScenarioModelEntityProvider;
            // changing one without the other makes the provider report a type id its entities do
            // not carry.
            return "autodesk.aec.forma:scenarioModel-2.0.0";
        }
    }
}
