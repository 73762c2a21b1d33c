// Stand-in for the CAD host's data-model API: DialogOptions.DialogOptionsBase.
namespace Autodesk.Revit.DB.DialogOptions
{
    public class DialogOptionsBase : APIObject
    {
        public DialogOptionsBase(object proxy) => m_proxy = proxy;
    }
}
