using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// A message dialog with a main instruction, content, common buttons and command links. The host runs
  /// headless here: Show writes the dialog to the console and answers as a user who accepts the default does.
  /// </summary>
  public class TaskDialog
  {
    /// <summary>The common buttons in the order the dialog shows them, with the result each one gives.</summary>
    private static readonly (TaskDialogCommonButtons Button, TaskDialogResult Result)[] s_commonButtons =
    {
      (TaskDialogCommonButtons.Ok, TaskDialogResult.Ok),
      (TaskDialogCommonButtons.Cancel, TaskDialogResult.Cancel),
      (TaskDialogCommonButtons.Close, TaskDialogResult.Close),
    };

    private readonly string m_title;
    private string m_addInName;
    private readonly Dictionary<TaskDialogCommandLinkId, string> m_commandLinks = new Dictionary<TaskDialogCommandLinkId, string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TaskDialog(string title)
    {
      m_title = title;
      m_addInName = Assembly.GetCallingAssembly().GetName().Name;
    }

    /// <summary>The dialog's id, under which the host journals its result.</summary>
    public string Id { get; set; }

    /// <summary>Whether the title is shown after the name of the add-in that opened the dialog.</summary>
    public bool TitleAutoPrefix { get; set; } = true;

    public string MainInstruction { get; set; }

    public string MainContent { get; set; }

    public string FooterText { get; set; }

    public TaskDialogIcon MainIcon { get; set; }

    public bool AllowCancellation { get; set; }

    public TaskDialogCommonButtons CommonButtons { get; set; }

    public TaskDialogResult DefaultButton { get; set; }

    public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
    {
      m_commandLinks[id] = mainContent;
    }

    public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingContent)
    {
      AddCommandLink(id, mainContent);
    }

    /// <summary>Offers a "do not show again" box; a user who accepts the default leaves it unticked.</summary>
    public void EnableDoNotShowAgain(string id, bool enable, string text)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TaskDialogResult Show(string title, string mainInstruction)
    {
      TaskDialog dialog = new TaskDialog(title) { MainInstruction = mainInstruction };
      dialog.m_addInName = Assembly.GetCallingAssembly().GetName().Name;
      return dialog.Show();
    }

    /// <summary>
    /// Shows the dialog and returns the default button or command link where the dialog offers it, else its
    /// first common button, else Close.
    /// </summary>
    public TaskDialogResult Show()
    {
      TaskDialogResult first = TaskDialogResult.None;
      bool defaultOffered = m_commandLinks.ContainsKey((TaskDialogCommandLinkId)DefaultButton);
      foreach ((TaskDialogCommonButtons button, TaskDialogResult buttonResult) in s_commonButtons)
      {
        if ((CommonButtons & button) == 0) continue;
        if (first == TaskDialogResult.None) first = buttonResult;
        defaultOffered |= buttonResult == DefaultButton;
      }
      TaskDialogResult result = defaultOffered ? DefaultButton : first != TaskDialogResult.None ? first : TaskDialogResult.Close;
      Console.WriteLine("[TaskDialog] " + (TitleAutoPrefix ? m_addInName + " - " : "") + m_title);
      if (!string.IsNullOrEmpty(MainInstruction)) Console.WriteLine("  " + MainInstruction);
      if (!string.IsNullOrEmpty(MainContent)) Console.WriteLine("  " + MainContent);
      Console.WriteLine("  -> " + result);
      return result;
    }
  }
}
