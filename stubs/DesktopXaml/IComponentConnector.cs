// Stand-in for the desktop markup library (runs where that framework is missing): IComponentConnector, which pages compiled from markup implement.
namespace System.Windows.Markup
{
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);

        void InitializeComponent();
    }
}
