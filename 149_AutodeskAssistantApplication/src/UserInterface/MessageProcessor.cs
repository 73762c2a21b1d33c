/*
 * MessageProcessor turns one message from the UI into a result. PreprocessMessage must be called
 * first: it stores the arguments and parses the message name into m_messageType. handleMessage
 * then dispatches on that type. Most handlers return completed tasks with in-process values
 * (session id, access token, consent flag, theme, product info), MCP execution goes to the server
 * registry, and file_save hands a save dialog to the API context accessor. The static theme
 * helpers are also used by AdpPanelHost.
 */
using System.IO;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using Autodesk.Assistant.ServerRegistry;
using Autodesk.MCP.Tools;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Assistant.Application.UserInterface
{
    public class MessageProcessor : object
    {
        /// <summary>
        /// Returns false for names that aren't AIChatMessageType members and for product_command.
        /// Every other recognized type returns true.
        /// </summary>
        public bool PreprocessMessage(string message, JsonValue args)
        {
            this.m_arguments = args;

            if (!this.RecognizeMessageType(message))
            {
                return false; // _not_ handled 
            }

            switch (this.m_messageType)
            {
                case AIChatMessageType.product_command:
                    return false; // _not_ handled 
                default:
                    break;
            }
            return true; // handled 
        }

        /// <summary>
        /// Any type without a case below throws NotImplementedException. That includes
        /// product_command if handleMessage is called without a true result from PreprocessMessage.
        /// </summary>
        public Task<object> handleMessage()
        {
            switch (this.m_messageType)
            {
                case AIChatMessageType.accesstoken:
                    {
                        return this.getAccessToken();
                    }
                case AIChatMessageType.sessionid:
                    {
                        return this.getSessionId();
                    }
                case AIChatMessageType.userconsent:
                    {
                        return this.getUserConsent();
                    }
                case AIChatMessageType.theme:
                    {
                        return this.getTheme();
                    }
                case AIChatMessageType.productinfo:
                    {
                        return this.getProductInfo();
                    }
                case AIChatMessageType.mcpExecute:
                    {
                        return this.executeMCP();
                    }
                case AIChatMessageType.file_save:
                    {
                        return this.saveAIResultCSVFileToDisk();
                    }
                default:
                    break;
            }
            throw new System.NotImplementedException();
        }

        #region Call to in process

        private Task<object?> getSessionId()
        {
            // Returns the same ADP session id that AdpPanelHost uses to register its callback.
            string sessionid = ADPInformation.SessionId();
            return Task.FromResult<object>(sessionid);
        }

        private Task<object?> getAccessToken()
        {
            AdWebServicesBase authenticator = AdWebServicesBase.GetInstance();
            // The token is fetched synchronously and wrapped in an already completed task.
            string token = authenticator.GetOAuth2AccessToken();
            return Task.FromResult<object>(token);
        }

        private Task<object?> getProductInfo()
        {
            Product productInfo = new Product();
            // Only platform and name are filled. Every other Product property stays null.
            productInfo.ProductPlatform = "windows";
            productInfo.ProductName = "Revit";
            return Task.FromResult<object>(productInfo);
        }

        private Task<object?> executeMCP()
        {
            // The whole argument object is passed on, and the registry's task is returned as is.
            return ServerRegistry.ServerRegistry.Instance.HandleRequestsToServers(m_arguments);
        }

        private Task<object?> saveAIResultCSVFileToDisk()
        {
            // The dialog runs inside the delegate given to the API context accessor. When the
            // accessor is null, nothing is saved.
            ToolServices.ApiContextAccessor?.ExecuteInApiContext((UIApplication uiApp) =>
            {
                runSaveDialog();
            });

            // The result is null whether or not the user saves.
            return Task.FromResult<object>(null);
        }

        private void runSaveDialog()
        {
            // A missing "content" argument raises InvalidDataException before any dialog is shown.
            if (!m_arguments.ContainsKey("content"))
            {
                throw new InvalidDataException("AI response for save-file operation does not contain data");
            }

            // Defaults are a .csv filter in the user's Documents folder with the name
            // table-export.csv. A "filename" argument replaces that name.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "CSV file (*.csv)|*.csv",
                InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
                DefaultExt = "csv",
                AddExtension = true,
                FileName = "table-export.csv" // Default file name
            };

            if (m_arguments.ContainsKey("filename"))
            {
                dlg.FileName = m_arguments["filename"].ToString();
            }

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Written only when the user confirms. WriteAllText replaces any existing file
                // with the "content" text.
                System.IO.File.WriteAllText(dlg.FileName, m_arguments["content"].ToString());
            }
        }

        private Task<object?> getUserConsent()
        {
            // Starts as true. IsOptedIn then receives it by ref.
            JsonValue result = true;
            ADPDesktopSDKAPI.IsOptedIn(ref result);
            return Task.FromResult<object>(result);
        }

        private Task<object?> getTheme()
        {
            return Task.FromResult<object>(getCurrentRevitTheme());
        }

        #endregion

        #region Internal utility function

        //Attempts to recognize the message sent with expected MESSAGE TYPE for error checking.
        private bool RecognizeMessageType(string target)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so a digit
            // string maps to that enum value.
            return System.Enum.TryParse<AIChatMessageType>(target, out this.m_messageType);
        }

        /// <summary>
        /// Only the color varies; density is always "high".
        /// </summary>
        public static Theme getCurrentRevitTheme()
        {
            Theme t = new Theme()
            {
                color = getCurrentRevitThemeColorString(),
                // here's an example sending back just the color string above and density is passed from this method.
                density = "high"
            };

            return t;
        }

        public static string getCurrentRevitThemeColorString()
        {
            if (isRevitInDarkMode())
            {
                return "dark-blue";
            }
            else
            {
                return "light-gray";
            }
        }

        /// <summary>
        /// The debug mode forces light mode. Example: a dark UI with Force_Assistant_Light_Mode set
        /// returns false, so the color string becomes "light-gray".
        /// </summary>
        public static bool isRevitInDarkMode()
        {
            if (RevitApplication.IsDebugModeSet("Force_Assistant_Light_Mode"))
            {
                return false;
            }
            return UIThemeManager.CurrentTheme == UITheme.Dark ? true : false;
        }

        #endregion

        /// <summary>
        /// Set only by RecognizeMessageType and read by both PreprocessMessage and handleMessage.
        /// </summary>
        private AIChatMessageType m_messageType;
        /// <summary>
        /// Holds the arguments of the last PreprocessMessage call. The MCP and save handlers read
        /// it.
        /// </summary>
        private JsonValue? m_arguments;
    }
}
