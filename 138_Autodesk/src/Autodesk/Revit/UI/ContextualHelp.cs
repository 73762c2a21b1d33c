using System;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The help an item opens with F1: a URL, a help file or a topic.
  /// </summary>
  public class ContextualHelp
  {
    public ContextualHelp(ContextualHelpType helpType, string helpPath)
    {
      HelpType = helpType;
      HelpPath = helpPath;
    }

    public ContextualHelpType HelpType { get; set; }

    public string HelpPath { get; set; }

    public string HelpTopicUrl { get; set; }

    /// <summary>
    /// Opens the help. Here, with no browser or help viewer, it prints what it would open.
    /// </summary>
    public void Launch()
    {
      string target = string.IsNullOrEmpty(HelpTopicUrl) ? HelpPath : HelpPath + ", topic " + HelpTopicUrl;
      Console.WriteLine("Contextual help (" + HelpType + "): " + target);
    }
  }
}
