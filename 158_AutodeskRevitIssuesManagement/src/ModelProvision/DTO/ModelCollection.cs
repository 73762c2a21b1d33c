/*
 * List of models with an optional error and account, project and region context. The list is
 * exposed read-only, while AddModels appends to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    public class ModelCollection
    {
        private readonly List<Model> _modelList;

        public ModelCollection()
        {
            _modelList = new List<Model>();
            // Models wraps the private list without copying it, so models appended later through
            // AddModels show up in it.
            Models = new ReadOnlyCollection<Model>(_modelList);
        }

        public IReadOnlyCollection<Model> Models { get; }

        public ModelError? Error { get; set; }

        public string? AccountId { get; set; }
        public string? ProjectId { get; set; }

        public string? Region { get; set; }

        public void AddModels(params Model[] models)
        {
            // A null array throws. Calling AddModels() with no arguments passes an empty array and
            // adds nothing.
            if (models == null)
                throw new ArgumentNullException(nameof(models));

            _modelList.AddRange(models);
        }
    }
}
