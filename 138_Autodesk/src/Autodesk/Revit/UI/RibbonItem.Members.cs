using System;

namespace Autodesk.Revit.UI
{
  public partial class RibbonItem
  {
    private ContextualHelp m_contextualHelp;

    /// <summary>The help the item opens with F1, or null.</summary>
    public ContextualHelp GetContextualHelp()
    {
      return m_contextualHelp;
    }

    /// <summary>
    /// Reports an exception an add-in's ribbon callback raised, so that it does not reach the ribbon.
    /// </summary>
    internal static void formatRevitException(Exception exception)
    {
      System.Diagnostics.Trace.TraceError("A ribbon callback raised an exception: " + exception);
    }

    public void SetContextualHelp(ContextualHelp contextualHelp)
    {
      m_contextualHelp = contextualHelp;
    }
  }
}
