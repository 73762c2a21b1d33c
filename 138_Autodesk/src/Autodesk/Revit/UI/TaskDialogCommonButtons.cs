using System;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The common buttons a task dialog shows, combined as flags.
  /// </summary>
  [Flags]
  public enum TaskDialogCommonButtons
  {
    None = 0,
    Ok = 1,
    Cancel = 8,
    Close = 32,
  }
}
