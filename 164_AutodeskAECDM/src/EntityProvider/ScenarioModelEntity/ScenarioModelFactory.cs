/*
 * Assembles a scenario-model entity from the project location element. The geolocation converter
 * must produce a GeolocationInfoComponent whose Geolocation is set. That Geolocation becomes the
 * "geolocation" component, alongside an "info" component built from the version name, model name
 * and lineage URN. If either piece is missing, an InvalidOperationException is thrown. The lineage
 * URN is also used as the entity's original id.
 */
namespace Autodesk.AECDM.EntityProvider.ScenarioModelEntity
{
    using Autodesk.AECDM.DataTypes.Aec.Forma;
    using Autodesk.AECDM.DataTypes.Aec.Geospatial;
    using Autodesk.AECDM.Revit.Conversion.Tools;
    using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
    using Autodesk.AECDM.TraversalAPI.Abstractions;
    using System;
    using System.Collections.Generic;

    public static class ScenarioModelFactory
    {
        public static IEntity Create(
            string modelName,
            string revitVersionName,
            string lineageUrn,
            string scenarioModelId,
            IConverter geoSiteConverter,
            IElementProxy locationElement)
        {
            GeolocationInfoComponent? geoInfoComponent = null;
            // A null converter, a failed CanConvert, or a result that is not a
            // GeolocationInfoComponent all leave the component null, which leads to the exception
            // below.
            if (geoSiteConverter != null && geoSiteConverter.CanConvert(locationElement))
            {
                geoInfoComponent = geoSiteConverter.Convert(locationElement) as GeolocationInfoComponent;
            }

            if (geoInfoComponent == null)
            {
                throw new InvalidOperationException("Invalid geolocation info component!");
            }

            ComplexSingleBase? geolocation = geoInfoComponent?.Geolocation;

            if (geolocation == null)
            {
                throw new InvalidOperationException("Invalid geolocation component!");
            }

            // A null version name becomes an empty string in the info component.
            string revitVersionNameSafe = revitVersionName ?? "";

            var infoKey = "info";
            var geolocationKey = "geolocation";

            // Create the ScenarioModelEntity
            var entity = new ScenarioModelEntity(
                components: new Dictionary<string, ComplexSingleBase>()
                {
                    { infoKey, new ScenarioModelInfo(revitVersionNameSafe, modelName, lineageUrn) },
                    { geolocationKey, geolocation }
                },
                id: scenarioModelId,
                originalId: lineageUrn
            );

            return entity;
        }
    }
}
