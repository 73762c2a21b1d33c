namespace Autodesk.Revit.UI
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using System.Collections.Generic;
/// <summary>
/// This class stores the information passed into an external command when it is executed.
/// </summary>
public class ExternalCommandData : APIObject
{


  #region Class Members
  #region Properties
  #region Application
  /// <summary>
  /// Provides access to the UIApplication object for the host application that the user is running.
  /// </summary>
  public UIApplication Application
  {
    get
    {
      // No check on set. Any value, including null, is stored as given.
      return m_pApplication;
    }
    set
    {
      m_pApplication = value;
    }
  }
  #endregion

  #region View
  /// <summary>
  /// Provides access to the current view(use ActiveView instead, this one will be deprecated in next release).
  /// </summary>
  /// <remarks>
  /// null if the current view is not defined e.g. 3d view.
  /// </remarks>
  public Autodesk.Revit.DB.View View
  {
    get
    {
      // Null is documented for views that are not defined, so callers must check before use.
      return m_pView;
    }
    set
    {
      m_pView = value;
    }
  }
  #endregion

  #region JournalData
  /// <summary>
  /// Contains information stored in the Journal for commands that were run.
  /// </summary>
  /// Note: This object will only contain information for commands that are run using a
  /// Revit Journal file. It will be empty for commands that are run interactively.
  public IDictionary<string,string> JournalData
  {
    get
    {
      // The getter returns whatever was assigned. Emptiness for interactive runs depends on the
      // caller of the setter.
      return m_pJournalData;
    }
    set
    {
      m_pJournalData = value;
    }
  }
  #endregion
  #endregion
  #endregion
  #region Constructors
  /// <summary>
  /// This class has no existence outside of the runtime flow when a command is launched. The Revit API will not call this constructor.
  /// </summary>
  internal unsafe ExternalCommandData()
    : base(0)
  {
  }
  #endregion

  #region Attributes

  /// <summary>
  /// The constructor leaves all three fields null. They hold only what is assigned through the
  /// setters.
  /// </summary>
  private UIApplication m_pApplication;

  private Autodesk.Revit.DB.View m_pView;

  private IDictionary<string, string> m_pJournalData;
  #endregion
}
}
