/*
 * Turns the Revit project location element into at most one scenario-model entity per call.
 * GetEntitiesForElements reads the model file name and Revit version name from the proxy, then
 * builds a conversion context and a geolocation converter for the running Revit API version. It
 * then looks for the project location element among the supplied elements. If that element is
 * present, ScenarioModelFactory.Create assembles the entity; if not, the list stays empty.
 * Exceptions are logged rather than rethrown, so callers always receive a list.
 */
namespace Autodesk.AECDM.EntityProvider.ScenarioModelEntity
{
    using Autodesk.AECDM.Conversion.Tools;
    using Autodesk.AECDM.DataTypes.Constants;
    using Autodesk.AECDM.Revit.Conversion.Tools;
    using Autodesk.AECDM.RevitConversion;
    using Autodesk.AECDM.RevitConversion.Interface;
    using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
    using Autodesk.AECDM.Schema;
    using Autodesk.AECDM.TraversalAPI.Abstractions;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Autodesk.AECDM.DataTypes.Aec.Geospatial;
    using Autodesk.AECDM.DataTypes.Aec.Forma;
    using Autodesk.AECDM.DataTypes.Constants.Assets;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Provides entities related to scenario models based on Revit project location data.
    /// </summary>
    [Export(typeof(IEntityProvider<IElementProxy>))]
    public class ScenarioModelEntityProvider : IEntityProvider<IElementProxy>
    {
        /// <summary>
        /// The type identifier for scenario model entities.
        /// </summary>
        public readonly string ScenarioModelEntityTypeId = "autodesk.aec.forma:scenarioModel-2.0.0";
        /// <summary>
        /// _identityProvider, _logger, _dependencyCollector and _lineageUrn feed the AECDMContext
        /// built on each GetEntitiesForElements call, and _revitProxy supplies model data and the
        /// project location element.
        /// </summary>
        private readonly ISchemaParser _schemaParser;
        private readonly ILogger _logger;
        private readonly IIdentityProvider _identityProvider;
        private readonly IDependencyCollector _dependencyCollector;
        private readonly IRevitProxy _revitProxy;
        private readonly string _lineageUrn;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioModelEntityProvider"/> class.
        /// </summary>
        [ImportingConstructorAttribute]
        public ScenarioModelEntityProvider(
            ISchemaParser schemaParser,
            ILogger logger,
            IDependencyCollector dependencyCollector,
            IIdentityProvider identityProvider,
            IRevitProxy revitProxy,
            [ImportAttribute("LineageUrn")] string lineageUrn)
        {
            _schemaParser = schemaParser;
            _logger = logger;
            _identityProvider = identityProvider;
            _dependencyCollector = dependencyCollector;
            _revitProxy = revitProxy;
            _lineageUrn = lineageUrn;
        }

        /// <inheritdoc/>
        public string GetTypeId()
        {
            return ScenarioModelEntityTypeId;
        }

        /// <inheritdoc/>
        public string GetFeatureId()
        {
            // The feature id and the type id are the same string.
            return ScenarioModelEntityTypeId;
        }

        /// <summary>
        /// Filters the given elements down to the project location element and returns a list
        /// holding zero or one entity.
        /// </summary>
        public IList<IEntity> GetEntitiesForElements(IEnumerable<IElementProxy> elements)
        {
            var entities = new List<IEntity>();
            try
            {
                // Keeps only the file-name part of the model path, so "Projects/Tower.rvt" gives
                // "Tower.rvt".
                var modelName = Path.GetFileName(_revitProxy.GetPathName());
                var revitVersionName = _revitProxy.GetRevitVersionName();

                // The converter factory is picked by Revit API version, and the context tags
                // converted components with this provider's type id and lineage URN.
                IConverterFactory factory = ConverterFactory.GetFactory(_revitProxy.GetRevitAPIVersion());
                AECDMContext context = new(_identityProvider, _logger, _dependencyCollector, GetTypeId(), _lineageUrn);
                var geoSiteConverter = factory.CreateConverter(ClassID.GeolocationInfo, context);

                // Only one entity per project is created, each geolocation info is unique to the model
                IElementProxy? projectLocationElement = _revitProxy.GetProjectLocationElement();
                // With no project location element, the method returns the empty list before any
                // entity id is requested.
                if (projectLocationElement == null)
                {
                    // No project location, no geolocation
                    return entities;
                }

                // The query is lazy: it is run by Any and again by First, and it matches by
                // element id.
                var locationElements = elements.Where(e => e.GetId() == projectLocationElement.GetId());

                // Create a unique entity ID for the geolocation entity using the lineage URN and entity type.
                var entityType = "ScenarioModelEntity";
                // The id is requested with a fixed index of 1, the entity type name and the
                // lineage URN, because only one such entity is built per model.
                var scenarioModelId = _identityProvider.GetElementId(1, entityType, _lineageUrn.ToString());

                // If the project location element is not among the supplied elements, no entity is
                // produced for this call.
                if (locationElements.Any())
                {
                    // Only the first matching element is used, so duplicates with the same id are
                    // ignored.
                    IEntity entity = ScenarioModelFactory.Create(
                        modelName,
                        revitVersionName,
                        _lineageUrn,
                        scenarioModelId,
                        geoSiteConverter,
                        locationElements.First());

                    entities.Add(entity);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. Add is the last step in the try block, so a failure
                // here leaves the returned list empty.
                _logger.LogError("Error creating ScenarioModelEntity: " + ex.Message);
            }
            return entities;
        }
    }
}
