internal partial class CalculationsPanelItem : UIFramework.ParallelCalculationsPanelItem, System.IDisposable
{
    /// <summary>
    /// Native calculation this item wraps; every status query and command passes this pointer on,
    /// and equality compares these pointers rather than the managed objects.
    /// </summary>
    private unsafe ParallelCalculation* m_pCalculation;
    public unsafe CalculationsPanelItem(ParallelCalculation* pCalculation)
    {
        // The incoming pointer passes through toNativePtr before it is stored, so every later call
        // uses the converted value.
        this.m_pCalculation = CalculationsPanelItem.toNativePtr(pCalculation);
    }

    /// <summary>
    /// Called only on the explicit Dispose path, and always before releaseNative.
    /// </summary>
    private void releaseManaged()
    {
    }

    public override unsafe UIFramework.ParallelCalculationsPanelItem.Status ItemStatus
    {
        get
        {
            // Status 1 is the default, kept for any state other than Running or Crashed, such as
            // Completed.
            UIFramework.ParallelCalculationsPanelItem.Status e = (UIFramework.ParallelCalculationsPanelItem.Status)1;
            // Mapping traced: Running (0) gives status 0, Crashed (2) gives status 2, and
            // Completed (1) matches neither branch and keeps status 1.
            ParallelCalculation.CalculationState p = CalculationsPanelItem.getCalculationState(this.m_pCalculation);
            if (p != ParallelCalculation.CalculationState.Running)
            {
                if (p == ParallelCalculation.CalculationState.Crashed)
                {
                    // In the Crashed case, when the value behind LogWriterPtr reads zero,
                    // initializeLogging runs before status 2 is returned; its return value is not
                    // used here.
                    if (*(long*)CalculationsPanelItem.LogWriterPtr == 0L)
                    {
                        CalculationsPanelItem.initializeLogging();
                    }
                    e = (UIFramework.ParallelCalculationsPanelItem.Status)2;
                }
            }
            else
            {
                e = (UIFramework.ParallelCalculationsPanelItem.Status)0;
            }
            return e;
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override unsafe bool restartCalculation()
    {
        return CalculationsPanelItem.nativeRestartCalculation(this.m_pCalculation);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override unsafe bool cancelCalculation()
    {
        return CalculationsPanelItem.nativeCancelCalculation(this.m_pCalculation);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override unsafe bool reportCalculationCrash()
    {
        ManageParallelCalculations* e;
        int p;
        // A nonzero value behind LogWriterPtr is used directly as the ManageParallelCalculations
        // pointer; otherwise initializeLogging supplies one.
        ulong r = *(ulong*)CalculationsPanelItem.LogWriterPtr;
        if (r != 0ul)
            e = (ManageParallelCalculations*)r;
        else
            e = CalculationsPanelItem.initializeLogging();
        // The && short-circuits, so a null pointer yields false without calling
        // nativeReportCalculationCrash.
        if (e != (ManageParallelCalculations*)0 && CalculationsPanelItem.nativeReportCalculationCrash(e))
            p = 1;
        else
            p = 0;
        return (byte)p != 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool op_Equality(CalculationsPanelItem item1, CalculationsPanelItem item2)
    {
        // Both operands' fields are read before equalTo runs, so a null argument throws
        // NullReferenceException here.
        return CalculationsPanelItem.equalTo(item1.m_pCalculation, item2.m_pCalculation);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // An explicit Dispose call runs the managed cleanup and releases the native calculation;
        // the finalizer path releases only the native calculation.
        if (disposing)
        {
            this.releaseManaged();
            this.releaseNative();
        }
        else
        {
            this.releaseNative();
        }
    }

    ~CalculationsPanelItem()
    {
        // Runs only when Dispose() was never called, and passes false so releaseManaged is
        // skipped.
        this.Dispose(false);
    }

    public sealed override void Dispose()
    {
        this.Dispose(true);
        // After explicit disposal the finalizer is suppressed, because the native calculation has
        // already been freed for this object.
        System.GC.SuppressFinalize(this);
    }
}

/// <summary>
/// The Size attribute makes this struct 56 bytes in managed code even though only one 8-byte field
/// is declared, so sizeof and copies cover the whole native object.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct ManageParallelCalculations
{
    private long chk;
};

/// <summary>
/// Only the 8-byte size is declared here; the layout behind it is not visible in this code.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct ParallelCalculation
{
    private long chg;

    /// <summary>
    /// ItemStatus checks only Running and Crashed explicitly, so changing these numbers changes
    /// which panel status each state produces.
    /// </summary>
    internal enum CalculationState
    {
        Running = 0,
        Completed = 1,
        Crashed = 2
    }
};

/// <summary>
/// Declared 40 bytes with a single visible field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct ParallelCalculationStartOrEndEvent
{
    private long chr;
};

/// <summary>
/// Declared 48 bytes with a single visible field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct ParallelCalculationsPanelWrapper
{
    private long cht;
};

/// <summary>
/// Declared 24 bytes with a single visible field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct ToggleParallelCalculationsPanelHandler
{
    private long chu;
};

/// <summary>
/// Declared 72 bytes with a single visible field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
[System.Runtime.CompilerServices.NativeCppClass()]
internal struct accessedBy_getParallelCalculationsPanelWrapper
{
    private long chs;
};
