// Stand-in for the ribbon library: RibbonTextBox, a text field on the ribbon.
namespace Autodesk.Windows;

public class RibbonTextBox : RibbonCommandItem
{
    private object m_value;

    /// <summary>The text the user entered.</summary>
    public object Value { get => m_value; set => Set(ref m_value, value); }

    public bool AcceptTextOnLostFocus { get; set; }

    public bool InvokesCommand { get; set; }

    /// <summary>True when the image beside the field acts as a button that enters the text.</summary>
    public bool ShowImageAsButton { get; set; }

    public bool SelectTextOnFocus { get; set; }

    public string Prompt { get; set; }
}
