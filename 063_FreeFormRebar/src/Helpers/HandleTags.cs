namespace FreeFormRebar
{
    /// <summary>The custom handles of an aligned set, by tag (the order GetHandlesPosition places them in).</summary>
    public enum AlignedDistributionRebarHandles
    {
        HostSurface = 0,
        DistribPath1 = 1,
        DistribPath2 = 2,
        StartDistribPath = 3,
        EndDistribPath = 4,
        OrientationFace = 5
    }

    /// <summary>The custom handles of a morphed set, by tag.</summary>
    public enum CustomHandleTag
    {
        DefinitionHandle = 0,
        StartOfSetHandle = 1,
        EndOfSetHandle = 2,
        FirstBarStart = 3,
        EndOfFirstBar = 4
    }

    /// <summary>The custom handles whose faces a bar is trimmed or extended to: the host faces and the start and end faces.</summary>
    public enum EExtendType
    {
        Host = 0,
        Start = 1,
        End = 2
    }
}
