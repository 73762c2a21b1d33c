// Stand-in for the desktop presentation framework (runs where that framework is missing): IStyleConnector, which pages compiled from markup implement to connect events inside styles and templates.
namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
