using System.Text.Json;

namespace Autodesk.Revit.WebUI.Oui
{
   public sealed partial class OuiHostEventsManager
   {
      /// <summary>
      /// The event's data as a JavaScript literal: its JSON text, e.g. "dark" (with quotes) or true.
      /// </summary>
      private static string CreateEventDataString<T>(T data)
      {
         return JsonSerializer.Serialize(data);
      }
   }
}
