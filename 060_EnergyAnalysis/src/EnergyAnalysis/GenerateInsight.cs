/*
 * Uploads a gbXML energy model to the Insight360 service and returns the id the service assigns.
 * Execute zips the file at gbXmlPath in memory through _Zip. It posts the zip and the project
 * settings as a multipart form to the configured Insight360Url plus /api/run, then blocks until
 * the response arrives. _HandleResult turns a 200 response into the model id. Otherwise it shows a
 * dialog with localized text that convertServerErrorMsg picks from m_serverErrorMessages, and
 * returns -1. The bearer token is read from the host's web services session at call time.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO.Compression;

namespace EnergyAnalysis
{
    public class GenerateInsight
    {
        /// <summary>
        /// Blocks the calling thread until the upload finishes. Most settings arrive as
        /// preformatted strings, while the weather station id and year are converted with ToString
        /// here. Returns the server's model id, or -1 when the server described its error in a
        /// message.
        /// </summary>
        public int Execute(string projectTitle, string address, string buildingTypeId, string hvacSystemId,
            string latitude, string longitude, string operationScheduleId, 
            int weatherStationId, int weatherStationYear, 
            string gbXmlPath, string modelId, string dashboardToken)
        {
            EnergyAnalysis.Helpers.Config config = EnergyAnalysis.Helpers.Config.instance;
            // Build request
            string uri = string.Format("{0}/api/run", config.Insight360Url);

            // Build form
            MultipartFormDataContent form = new MultipartFormDataContent();
            // The form carries the zipped file rather than the raw XML, so the content type is
            // application/zip, while the disposition keeps the original .xml file name.
            StreamContent fileContent = new StreamContent(_Zip(gbXmlPath));
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
            fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
            {
                FileName = System.IO.Path.GetFileName(gbXmlPath),
                Name = "GbXml"
            };
            form.Add(fileContent, "GbXml");

            form.Add(new StringContent(projectTitle), "Title");
            form.Add(new StringContent(address), "Address");
            form.Add(new StringContent(buildingTypeId), "BuildingType");
            form.Add(new StringContent(hvacSystemId), "HVACSystem");
            form.Add(new StringContent(latitude), "Latitude");
            form.Add(new StringContent(longitude), "Longitude");
            form.Add(new StringContent(operationScheduleId), "OperatingSchedule");
            // A model id of "-1" means none is stored, so the field is sent empty rather than as
            // -1; any other value is sent as given.
            form.Add(new StringContent(modelId == "-1" ? string.Empty : modelId), "ModelId");
            form.Add(new StringContent(dashboardToken), "DashboardToken");
            form.Add(new StringContent(weatherStationId.ToString()), "WeatherStationId");
            form.Add(new StringContent(weatherStationYear.ToString()), "WeatherStationYear");

            // Build entire request
            HttpRequestMessage httpMsg = new HttpRequestMessage()
            {
                RequestUri = new System.Uri(uri),
                Method = HttpMethod.Post,
                Content = form
            };
            // The token is fetched on every call, so each upload uses whatever token the current
            // session holds.
            string token = Autodesk.Revit.AdWebServicesBase.GetInstance().GetOAuth2AccessToken();
            httpMsg.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            httpMsg.Headers.Add("X-Client-Name", "Revit");
            httpMsg.Headers.Add("X-Client-Version", Application.RevitVersion);

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                Task<HttpResponseMessage> task = client.SendAsync(httpMsg);
                // Waiting on the task makes the call synchronous. _HandleResult runs inside the
                // using block, so the response body is read before the client is disposed.
                task.Wait();
                return _HandleResult(task);

            }
        }

        /// <summary>
        /// Maps the leading text of server error messages to localized dialog text.
        /// convertServerErrorMsg matches these keys as case-insensitive prefixes, not as whole
        /// messages.
        /// </summary>
        private static readonly Dictionary<string, string> m_serverErrorMessages = new Dictionary<string, string>
        {
            {"The service is experiencing some problems", Properties.Resources.StringInsightErrorService},
            {"Access denied", Properties.Resources.StringInsightErrorPrivilege},
            {"Autodesk Account Service", Properties.Resources.StringInsightErrorAccount},
            {"A gbXML model", Properties.Resources.StringInsightErrorGBXML},
            {"The energy model", Properties.Resources.StringInsightErrorDuplicate},
            {"Title is required", Properties.Resources.StringInsightErrorTitle},
            {"The length of the title", Properties.Resources.StringInsightErrorTitleLen},
            {"Either address", Properties.Resources.StringInsightErrorAddress},
            {"Latitude is out", Properties.Resources.StringInsightErrorLatitue},
            {"Longitude is out", Properties.Resources.StringInsightErrorLongitude},
            {"Invalid BuildingType", Properties.Resources.StringInsightErrorBuildingType},
            {"Invalid OperatingSchedule", Properties.Resources.StringInsightErrorSchedule},
            {"Invalid HVACSystem", Properties.Resources.StringInsightErrorHVAC},
            {"A valid location", Properties.Resources.StringInsightErrorLocation},
            {"Invalid electric cost", Properties.Resources.StringInsightErrorElecCost},
            {"Invalid fuel cost", Properties.Resources.StringInsightErrorFuelCost},
            {"Invalid weather station", Properties.Resources.StringInsightErrorWeatherId },
            {"Weather station does not exist", Properties.Resources.StringInsightErrorNoWeather },
            {"Failed to set weather", Properties.Resources.StringInsightErrorWeatherInfo },
            {"Invalid weather station year", Properties.Resources.StringInsightErrorWeatherYear },
            {"User does not have", Properties.Resources.StringInsightErrorUser }
        };

        /// <summary>
        /// Reads the body synchronously. On 200 the body is parsed as CreateRunResponse and its
        /// ModelId is returned. Any other status parses the body as untyped JSON. A "message" value
        /// is shown in a close-only dialog and -1 is returned. A missing message raises
        /// HandledServerException, and a body that parses to null raises a generic exception.
        /// </summary>
        private static int _HandleResult(Task<HttpResponseMessage> task)
        {
            Task<string> content = task.Result.Content.ReadAsStringAsync();
            content.Wait();
            if (task.Result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                CreateRunResponse msg = JsonConvert.DeserializeObject<CreateRunResponse>(content.Result);
                return msg.ModelId;
            }
            var json = JsonConvert.DeserializeObject<dynamic>(content.Result);
            if (json != null)
            {
                string serverErrorMsg = json["message"];
                if (serverErrorMsg != null)
                {
                    Autodesk.Revit.UI.TaskDialog dlg = new Autodesk.Revit.UI.TaskDialog(Properties.Resources.StringInsightUploadFailedTitle);
                    dlg.MainContent = convertServerErrorMsg(serverErrorMsg);
                    dlg.CommonButtons = Autodesk.Revit.UI.TaskDialogCommonButtons.Close;
                    dlg.DefaultButton = Autodesk.Revit.UI.TaskDialogResult.Close;
                    // Turning TitleAutoPrefix off keeps the dialog title exactly as the resource
                    // string.
                    dlg.TitleAutoPrefix = false;
                    dlg.Show();
                }
                else
                {
                    throw new Exceptions.HandledServerException(serverErrorMsg);
                }
            }
            else
            {
                throw new System.Exception("There has been an unexpected problem.");
            }

            // -1 is the no-model result that callers compare against; it is reached only after the
            // dialog has been shown.
            return -1;
        }

        /// <summary>
        /// Returns the localized text for a table key that the message begins with, ignoring case.
        /// For example, "Access denied for this project" maps to StringInsightErrorPrivilege. A
        /// message that starts with no key gets the generic failed-submission text.
        /// </summary>
        private static string convertServerErrorMsg(string serverErrorMsg)
        {
            foreach (KeyValuePair<string, string> entry in m_serverErrorMessages)
            {
                // Compares at most the key's length from the start of both strings, so a message
                // shorter than the key cannot match it.
                if (string.Compare(entry.Key, 0, serverErrorMsg, 0, entry.Key.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return entry.Value;
                }
            }
            return Properties.Resources.StringInsightFailedSubmission;
        }

        /// <summary>
        /// Builds a one-entry zip in memory whose entry is named after the file without its
        /// folders.
        /// </summary>
        private static System.IO.Stream _Zip(string fileName)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            // leaveOpen is true because disposing the archive writes the zip's closing records and
            // would otherwise also close the memory stream.
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                // Add file to zip
                ZipFileExtensions.CreateEntryFromFile(zip, fileName, System.IO.Path.GetFileName(fileName));
            }

            // Rewinds after writing so the request reads the zip from its first byte instead of
            // from its end.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return stream;
        }
    }
}
