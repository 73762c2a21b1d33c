/*
 * Display item holding only a description, listed in the settings dialog.
 */
namespace RouteAnalysisUI.Settings
{
    public class Obstacle
    {
        public string Description { get; set; }
    }
}
