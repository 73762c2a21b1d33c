// Stand-in for the document-management service's client API: the answer to one translation request.
namespace Autodesk.DesktopConnector.API
{
    public class TranslationResult
    {
        public ItemId ItemId { get; set; }
        public Result Result { get; set; }
    }
}
