// Stand-in for the CAD host's native core compiled into part 170: SlabShapeEditor, a slab's shape editor: whether it is plain, and its entities by id.
internal unsafe struct SlabShapeEditor
{
    internal enum EntityType
    {
        ENTITY__NONE,
        ENTITY__SCORNER,
        ENTITY__SEDGE,
        ENTITY__SFACE,
        ENTITY__SCREASE,
        ENTITY__SBLINE,
        ENTITY__SREGION,
    }

    /// <summary>True while the slab keeps its plain shape (no point or crease edits).</summary>
    internal bool Plain;

    /// <summary>The entities' types, indexed by entity id (EntityCount of them).</summary>
    internal EntityType* Entities;

    internal int EntityCount;
}
