/*
 * Empty class with no members.
 */
namespace Autodesk.Revit.Issues.Management.UI;

public class BasePane
{

}
