// Stand-in for the document-management service's client API: a request to translate an item to a viewable format.
using System.Collections.Generic;
namespace Autodesk.DesktopConnector.API
{
    public class TranslationItem
    {
        public TranslationItem(ItemId itemId, string format, KeyValuePair<string, string>[] options, string outputPath)
        {
            ItemId = itemId;
            Format = format;
            Options = options;
            OutputPath = outputPath;
        }
        public ItemId ItemId { get; }
        public string Format { get; }
        public KeyValuePair<string, string>[] Options { get; }
        public string OutputPath { get; }
    }
}
