using System.Text.Json;
using System.Text.Json.Serialization;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.WebUI.Oui
{
   /// <summary>
   /// Manages events that are fired to the js frontend from the C# host application
   /// </summary>
   public sealed partial class OuiHostEventsManager
   {
      /// <summary>
      /// Lazy singleton with no locking.
      /// </summary>
      private static OuiHostEventsManager s_instance;

      /// <summary>
      /// Provides a singleton instance of the OuiHostEventsManager class.
      /// </summary>
      /// <value>
      /// A lazily-initialized singleton instance of <see cref="OuiHostEventsManager"/>.
      /// </value>
      /// <remarks>
      /// This property ensures that only one instance of <see cref="OuiHostEventsManager"/> is created
      /// throughout the application's lifetime. Subsequent accesses will return the same instance.
      /// </remarks>
      public static OuiHostEventsManager Instance
      {
         get
         {
            if (s_instance == null)
            {
               s_instance = new OuiHostEventsManager();
            }

            return s_instance;
         }
      }

      /// <summary>
      /// Fires an host event to the js frontend with the provided data.
      /// </summary>
      /// <typeparam name="T">The type of the event data to be sent.</typeparam>
      /// <param name="browserControl">The WebBrowserControl instance that will receive the event.</param>
      /// <param name="eventName">The name of the event to be fired.</param>
      /// <param name="data">The data to be sent with the event. Will be serialized to JSON.</param>
      /// <param name="useJSONParse">
      /// When set to true, the data will be wrapped in a JSON.parse() call in the JavaScript code.
      /// Use this when the data needs to be parsed as a JSON object in the receiving code.
      /// Default is false.
      /// </param>
      /// <remarks>
      /// This method serializes the provided data to a JSON string and then executes JavaScript code
      /// in the browser control to fire an event with the specified name and data.
      /// If the browserControl is null, the method returns immediately without performing any action.
      /// </remarks>
      public async void FireEvent<T>(WebBrowserControl browserControl, string eventName, T data, bool useJSONParse = false)
      {
         if(browserControl == null)
            return;
         string eventData = CreateEventDataString(data);

         // With useJSONParse the serialized JSON is passed as the argument of JSON.parse, so the
         // data must serialize to a JSON string literal.
         string eventDataString = useJSONParse ? "JSON.parse(" + eventData + ")" : eventData;

         // eventName is inserted without escaping, so a quote in it breaks the script.
         string executeScript = $@"
                  try {{
                     if (window.ouiHostEventManager && typeof window.ouiHostEventManager.fireEvent === 'function') {{

                        window.ouiHostEventManager.fireEvent('{eventName}', {eventDataString});
                     }}
                     else {{
                        console.warn('ouiHostEventManager not found or firEvent function not defined');
                     }}
                  }} catch (error) {{
                     console.error('Error firing event {eventName}: ', error);
                  }}
                  ";

         var async = browserControl.ExecuteJavascript(executeScript);

         // A null task from the control means nothing to wait on.
         if(async == null)
            return;

         await async;
      }
   }
}
