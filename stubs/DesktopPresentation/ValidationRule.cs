// Stand-in for the desktop presentation framework (runs where that framework is missing): ValidationRule, the base of value checks a binding runs on input; no input is edited here.
namespace System.Windows.Controls
{
    public abstract class ValidationRule
    {
    }
}
