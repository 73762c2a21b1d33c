// Stands in for the generated dialogs' WPF view factory: makes headless views, found by the dialogs through MEF in their Generator folder.
using System.ComponentModel.Composition;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace HeadlessDialogView
{
    [Export(typeof(IViewFactory))]
    internal class HeadlessViewFactory : IViewFactory
    {
        public IViewProxy Generate() => new HeadlessViewProxy();
    }
}
