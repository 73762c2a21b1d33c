/*
 * Theme payload: color name and density string sent to the panel.
 */
namespace Autodesk.Assistant.Application.UserInterface
{
    public class Theme
    {
        public string color { get; set; }
        public string density { get; set; }
    }

}
