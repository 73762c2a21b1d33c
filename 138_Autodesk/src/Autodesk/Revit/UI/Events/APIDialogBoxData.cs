using System;

namespace Autodesk.Revit.UI.Events
{
  /// <summary>
  /// This object allows changing the result returned by the default implementation of the task dialog. 
  /// It enables customization of the task dialog in a non-English environment when we can't translate some resources used by the dialog to the appropriate language. 
  /// </summary>
  public class DialogBoxData : Autodesk.Revit.DB.APIObject
  {
    /// <summary>
    /// Construct the dialog data with its help id.
    /// </summary>
    /// <param name="helpId">The help id of the dialog.</param>
    internal DialogBoxData(int helpId)
      : base(IntPtr.Zero)
    {
      // A result of zero means no override yet; OverrideResult depends on this starting value.
      m_helpId = helpId;
      m_result = 0;
    }
    private string m_pTitle;

    /// <summary>
    /// Gets the help id for this message box/task dialog.
    /// </summary>
    /// <returns>Returns the help id.</returns>
    public int HelpId
    {
      get
      {
        return m_helpId;
      }
    }
    private int m_helpId;

    /// <summary>
    /// 
    /// This function sets result to the given value, but only while
    /// result has not been set yet (it is still 0).  Once result holds
    /// a non-zero value, this function does nothing.
    /// 
    /// </summary>
    /// <param name="result">The result you want to set to.</param>
    /// <returns>True if the result is allowed to be set, otherwise false.</returns>
    public bool OverrideResult(int result)
    {
      // Only the first override with a non-zero value sticks. Overriding with 0 returns true but
      // leaves the result unset, so a later call can still override it.
      if (Result != 0)
        return false;
      Result = result;
      return true;
    }

    /// <summary>
    /// The dialog result that will be returned to the app. This may have been modified from the original result.
    /// </summary>
    internal int Result
    {
      get
      {
        return m_result;
      }
      private set
      {
        m_result = value;
      }
    }
    private int m_result;
  }

  /// <summary>
  /// This object allows changing the result returned by the default implementation of the task dialog.
  /// It enables customization of the task dialog in a non-English environment when we can't translate some resources used by the dialog to the appropriate language.
  /// </summary>
  public class MessageBoxData : DialogBoxData
  {
    internal MessageBoxData(string message, int type, int helpId)
      : base(helpId)
    {
      m_pMessage = message;
      m_dialogType = type;
    }

    /// <summary>
    /// Gets the message for this message box to display.
    /// </summary>
    /// <returns>Returns the message as a string.</returns>
    public string Message
    {
      get
      {
        return m_pMessage;
      }
    }
    private string m_pMessage;

    /// <summary>
    /// Gets the type of message box.
    /// </summary>
    /// <returns>Returns the message box type.</returns>
    public int DialogType
    {
      get
      {
        return m_dialogType;
      }
    }
    private int m_dialogType;

    /// <summary>
    /// Dispose the object.
    /// </summary>
    /// <param name="disposing">True if is called manually, false if is called from the destructor.</param>
    protected override void Dispose(bool disposing)
    {
      // When disposing is true, base.Dispose(true) still runs even if member cleanup throws. The
      // finalizer path skips member cleanup.
      if (disposing)
      {
        try
        {
          MessageBoxData_FinalizeOnMemberVariables();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }

    private void MessageBoxData_FinalizeOnMemberVariables()
    {
    }
  }
} // namespace UI Revit
