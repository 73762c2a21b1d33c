/*
 * The view a Dialog hands showing, closing and focus to; it is built by an imported IViewFactory.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.DialogModel;

internal interface IViewProxy
{
	object WindowInstance { get; set; }
	int DoModal(IDialog dialog, nint ownerHWnd);
	void DoModeless(IDialog dialog, nint ownerHWnd);
	void DoFlyBar(IDialog dialog, nint ownerHWnd);
	void CloseView();
	bool SetFocus(string Id);
}
