/*
 * Builds a ModelCollection, or its JSON form, from a set of model props. Account, project and
 * region for the whole collection come from the first element only, and every element is then
 * converted with ModelPropsConverter and added, with the logger passed through so unparsable
 * version numbers get logged.
 */
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Autodesk.Revit.Issues.Management.ModelProvision.Models;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ModelCollectionProvider : IModelCollectionProvider
    {
        private readonly ILogger<ModelCollectionProvider>? _logger;

        public ModelCollectionProvider(ILogger<ModelCollectionProvider>? logger)
        {
            _logger = logger;
        }

        public ModelCollection GetModelCollection(IReadOnlyCollection<IssueModelProps> propsCollection)
        {
            if (propsCollection is null)
            {
                throw new ArgumentNullException(nameof(propsCollection));
            }

            var collection = new ModelCollection();

            // With an empty input these three stay at the ModelCollection defaults and no models
            // are added.
            if (propsCollection.Count > 0)
            {
                collection.AccountId = propsCollection.First().PermanentId.AccountId;
                collection.ProjectId = propsCollection.First().PermanentId.ProjectId;
                collection.Region = propsCollection.First().Region.ToString();
            }

            foreach (var props in propsCollection)
            {
                var model = ModelPropsConverter.ConvertToModel(props, _logger);
                collection.AddModels(model);
            }

            return collection;
        }

        /// <summary>
        /// Same collection as GetModelCollection, serialized with ToJson.
        /// </summary>
        public string GetModelCollectionJson(IReadOnlyCollection<IssueModelProps> propsCollection)
        {
            var collection = GetModelCollection(propsCollection);
            var json = collection.ToJson();
            return json;
        }
    }
}
