// Stand-in for the visual-programming host's UI texts: Resources.
namespace Dynamo.Wpf.Properties
{
    public static class Resources
    {
        public static string BrowserNodeNoFileSelected => "No file selected.";
    }
}
