// Stand-in for the desktop presentation core (runs where that framework is missing): AutomationProperties, the UI automation properties an element can carry.
namespace System.Windows.Automation
{
    public static class AutomationProperties
    {
        public static readonly DependencyProperty AutomationIdProperty = DependencyProperty.RegisterAttached("AutomationId", typeof(string), typeof(AutomationProperties));
    }
}
