// Stand-in for the CAD platform's cloud-collaboration layer: an error's title and text.
namespace CollaborationInterop
{
    public class ErrorInfo
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
