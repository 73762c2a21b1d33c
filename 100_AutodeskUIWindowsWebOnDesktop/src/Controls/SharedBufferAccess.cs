/*
 * Access level granted when a shared buffer is posted to script.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public enum SharedBufferAccess
{
    ReadOnly,
    ReadWrite
}
