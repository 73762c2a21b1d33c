// Stand-in for the model data service's interop library: AimModel, a model container of the service, held in memory.
using System.Collections.Generic;

namespace RevitExtractor.Interop
{
    public class AimModel
    {
        public AimModel(string containerId) => ContainerId = containerId;

        public string ContainerId { get; }

        public string LastMessage { get; private set; } = "";

        public Dictionary<string, AimEntity> Entities { get; } = new Dictionary<string, AimEntity>();

        /// <summary>The ids of the entities stored, a copy the caller may change.</summary>
        public HashSet<string> EntityIds => new HashSet<string>(Entities.Keys);

        public void CreateEntity(AimEntity entity)
        {
            if (Entities.ContainsKey(entity.Id))
                throw new System.InvalidOperationException("The entity exists already: " + entity.Id);
            Entities[entity.Id] = entity;
            LastMessage = "Created " + entity.Id;
        }

        public void UpdateEntity(AimEntity entity)
        {
            if (!Entities.ContainsKey(entity.Id))
                throw new KeyNotFoundException("No entity " + entity.Id);
            Entities[entity.Id] = entity;
            LastMessage = "Updated " + entity.Id;
        }

        public void DeleteEntities(IEnumerable<string> ids)
        {
            foreach (string id in ids)
                Entities.Remove(id);
            LastMessage = "Deleted entities";
        }
    }
}
