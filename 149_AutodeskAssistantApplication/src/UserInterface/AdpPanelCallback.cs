using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Assistant.Application.UserInterface
{
    // Handles ADP panel request, calls result callback on success
    // To get parameters: HandleMessageFromUI function
    // To send response, set outResponse (invalid if error) and return error code
    class AdpPanelCallback : CallbackInterface
    {
        private const int ResultSuccess = 0;
        private const int ResultErrorUnknown = 8;

        /// <summary>
        /// The return value is a status code: 0 means success and 8 covers every failure; outResult
        /// is only meaningful on success.
        /// </summary>
        public override int
        HandleMessageFromUI(string panelId, string message, JsonValue args,
                    out JsonValue outResult)
        {
            outResult = null;
            try
            {
                MessageProcessor m = new MessageProcessor();
                // Unknown message names and product_command are rejected here, before any work is
                // started.
                if (!m.PreprocessMessage(message, args)) return ResultErrorUnknown;
                // We have added HandleMessageFromUI as a synchronous API for UI XAML as asynchronous calls are not supported by the ADP API.
                // We need to wait for completion of the task we get from m.handleMessage, since ADP API expects this function to return the actual result.

                Task<object> task = m.handleMessage();

                if (task == null) return ResultErrorUnknown;

                
                //VARIFICATION_OPTION:
                //The below code will confirm that the call to the task is correct.
                //!task.IsCompleted && Current.Dispatcher.CheckAccess() returns true only when the function caller is invoking from the main thread.
                //The flow of this function call should be UI (Main) XAML -> Mediator -> This function
                //If this function is being called from the main thread (check if statement evaluates to true), it will post a debug warning and return an error
                //This if statement is to enforce the use of this api on the right thread.



                if (!task.IsCompleted && System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    RevitApplication.PostInHouseDbgWarn("HandleMessageFromUI called on the UI thread.", "Team Aurora", "06/28/2025");
                    return ResultErrorUnknown;
                }

                // This blocks the calling thread until the handler finishes, so any handler that
                // needs the UI thread must not be waited on from that thread.
                task.Wait();
                outResult = new JsonValue(task.Result);

                return ResultSuccess;


            }
            catch (System.NotImplementedException)
            {
                return ResultErrorUnknown;
            }
            catch (System.ArgumentException)
            {
                return ResultErrorUnknown;
            }
            catch (System.AggregateException)
            {
                return ResultErrorUnknown;
            }

        }
    }
}
