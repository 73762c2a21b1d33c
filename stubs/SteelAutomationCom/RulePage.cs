// Stand-in for the steel automation COM library: one property page a rule hands to the host's sheet.
namespace AstSTEELAUTOMATIONLib
{
    public class RulePage
    {
        public int hWnd { get; set; }
        public int title { get; set; }
    }
}
