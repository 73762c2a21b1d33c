// Stand-in for the CAD host's UI API: EditorInteraction, how a dockable pane's page treats the running editor when the user works in it.
namespace Autodesk.Revit.UI
{
  public class EditorInteraction
  {
    public EditorInteraction(EditorInteractionType type)
    {
      InteractionType = type;
    }

    public EditorInteractionType InteractionType { get; set; }
  }
}
