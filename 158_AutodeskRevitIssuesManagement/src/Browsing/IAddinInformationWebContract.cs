/*
 * Two commands: show help for a given id, and show the about information.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IAddinInformationWebContract
{
	void ShowHelp(string helpId);

	void ShowAbout();
}
