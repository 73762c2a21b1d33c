using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// An event an add-in raises from outside the host's API context (a modeless window, another
  /// thread); the host runs its handler the next time it is idle.
  /// </summary>
  public class ExternalEvent : IDisposable
  {
    private static readonly List<ExternalEvent> s_pending = new List<ExternalEvent>();

    private readonly IExternalEventHandler m_handler;
    private GCHandle m_native;

    private ExternalEvent(IExternalEventHandler handler)
    {
      m_handler = handler;
      m_native = GCHandle.Alloc(this, GCHandleType.Weak);
    }

    internal unsafe ExternalEvent(Module1.ExternalEvent* native, bool owned)
      : this(((ExternalEvent)GCHandle.FromIntPtr((IntPtr)native).Target).m_handler)
    {
    }

    internal long getNativeObjectAsExternalEvent() => GCHandle.ToIntPtr(m_native);

    public static ExternalEvent Create(IExternalEventHandler handler)
    {
      if (null == handler)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), "handler");
      }
      return new ExternalEvent(handler);
    }

    /// <summary>Like Create; the host would also record the event in its journal.</summary>
    public static ExternalEvent CreateJournalable(IExternalEventHandler handler) => Create(handler);

    public bool IsPending
    {
      get { lock (s_pending) { return s_pending.Contains(this); } }
    }

    /// <summary>Queues the event: Pending when it is queued already, Accepted otherwise.</summary>
    public ExternalEventRequest Raise()
    {
      lock (s_pending)
      {
        if (s_pending.Contains(this)) return ExternalEventRequest.Pending;
        s_pending.Add(this);
        return ExternalEventRequest.Accepted;
      }
    }

    /// <summary>
    /// Runs the handlers of the events raised so far, in the order raised, and tells how many ran.
    /// The host calls this when it is idle.
    /// </summary>
    public static int RunPending(UIApplication application)
    {
      List<ExternalEvent> due;
      lock (s_pending)
      {
        due = new List<ExternalEvent>(s_pending);
        s_pending.Clear();
      }
      foreach (ExternalEvent externalEvent in due)
      {
        application.Application.RunInAPIContext(() => { externalEvent.m_handler.Execute(application); return 0; });
      }
      return due.Count;
    }

    public void Dispose()
    {
      lock (s_pending)
      {
        s_pending.Remove(this);
      }
      if (m_native.IsAllocated) m_native.Free();
    }
  }
}
