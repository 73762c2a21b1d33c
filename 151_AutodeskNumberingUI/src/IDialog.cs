/*
 * Flags a dialog reports back: whether to reopen it and whether its edits need committing.
 */
namespace Autodesk.NumberingUI
{
	public interface IDialog
	{
		bool ShouldBeRestarted { get; set; }

		bool NeedsTransaction { get; set; }
	}
}
