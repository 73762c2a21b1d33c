/*
 * Starts a push-pin drawing pass.
 */
namespace Autodesk.Revit.Issues.Management.PushPins;

public interface IDrawPushPinsSequencer
{
    void TriggerPushPinDrawing();
}
