// Stand-in for the CAD host's UI framework: ParallelCalculationsPanelItem, a panel entry for a calculation that runs beside the session.
using System;

namespace UIFramework;

public abstract class ParallelCalculationsPanelItem : IDisposable
{
    public enum Status
    {
        Running,
        Completed,
        Crashed,
    }

    public virtual Status ItemStatus => Status.Completed;

    public virtual bool restartCalculation() => false;

    public virtual bool cancelCalculation() => false;

    public virtual bool reportCalculationCrash() => false;

    public virtual void Dispose()
    {
    }
}
