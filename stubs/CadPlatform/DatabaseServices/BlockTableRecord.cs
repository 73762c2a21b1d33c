// Stand-in for the CAD platform's data-model API: a block definition and the references inserted from it.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";

        private readonly List<Entity> m_entities = new List<Entity>();
        internal readonly List<BlockReference> References = new List<BlockReference>();

        public string Name { get; set; }

        public UnitsValue Units { get; set; }

        public BlockScaling BlockScaling { get; set; }

        /// <summary>Moves the entities into this block.</summary>
        public void AssumeOwnershipOf(ObjectIdCollection ids)
        {
            foreach (ObjectId id in ids)
                if (id.Object is Entity e && !m_entities.Contains(e)) AppendEntity(e);
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            foreach (Entity e in m_entities) yield return e.ObjectId;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Both flags are ignored in this stub, which lists only references appended directly; with
        /// directOnly false the platform also returns references nested in other blocks.
        /// </summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var ids = new ObjectIdCollection();
            foreach (BlockReference r in References) ids.Add(r.ObjectId);
            return ids;
        }

        /// <summary>A block reference appended anywhere is recorded with its definition.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            entity.Database = Database;
            m_entities.Add(entity);
            if (entity is BlockReference r && r.Definition != null) r.Definition.References.Add(r);
            return entity.ObjectId;
        }
    }
}
