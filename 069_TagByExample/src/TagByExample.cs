/*
 * Subscribes a handler to the UIApplication TagByExample event at startup and removes it at
 * shutdown; each time the event is raised, the sender's active UI document goes to
 * ReplicateTagsOnMatchingHosts.Execute.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace TagByExample
{
  public class TagByExample
  : IExternalApplication
  {
    public Result OnStartup(UIControlledApplication uiApp)
    {
      UIApplication uiApplication = uiApp.getUIApplication();
      uiApplication.TagByExample += TagByExampleActivated;
      return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication uiApp)
    {
      UIApplication uiApplication = uiApp.getUIApplication();
      uiApplication.TagByExample -= TagByExampleActivated;
      return Result.Succeeded;
    }

    private void TagByExampleActivated(object sender, TagByExampleEventArgs e)
    {
      var uiDoc = (sender as UIApplication)?.ActiveUIDocument;
      // If the sender is not a UIApplication or has no active document, the handler returns
      // without doing anything.
      if (uiDoc is null) return;
      ReplicateTagsOnMatchingHosts.Execute(uiDoc);
    }
  }
}
