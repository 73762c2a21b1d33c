// Stand-in for the CAD host's native core compiled into part 111: the native structs its interop classes point at. Opaque, except the values the getters below read back.
internal struct HWND__ { }

internal struct PdfDocument { }

/// <summary>The host's native wide string: a pointer to a zero-terminated UTF-16 buffer.</summary>
internal unsafe struct AString
{
    internal char* chars;

    internal char* data() => chars;
}

/// <summary>The settings of one PDF import.</summary>
internal struct PdfImportSettings
{
    internal AString Filename;
}

/// <summary>A secondary-data calculation (a background job the host runs after a change).</summary>
internal partial struct SecondaryDataCalculation
{
    /// <summary>The calculation can be aborted when its stored flag word is non-zero.</summary>
    internal bool isAbortable() => _data != 0;
}

internal struct BackgroundProcessTask
{
    internal enum ExecutionState
    {
        Created,
        Queued,
        Running,
        Complete
    }

    /// <summary>One run of a background calculation.</summary>
    internal unsafe struct Execution
    {
        internal ExecutionState state;

        internal bool abortableInDependencyUX;

        internal SecondaryDataCalculation* calculation;

        internal ExecutionState getState() => state;

        internal SecondaryDataCalculation* getSecondaryDataCalculation() => calculation;

        internal bool isAbortableInDependencyUX() => abortableInDependencyUX;

        /// <summary>Queues the calculation to run again.</summary>
        internal bool restart()
        {
            state = ExecutionState.Queued;
            return true;
        }
    }
}
