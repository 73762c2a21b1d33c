/*
 * Shared helpers for the collaboration clients: a login check, a gate that judges a finished
 * request task, the journal writer and a JSON serializer. CheckRequestSuccess journals
 * cancellation, faults and non-success HTTP responses under the caller and action names. It
 * returns false in each of those cases so the caller can return null or throw. convertJSON turns
 * contract-serialized results into strings, stripping the date markers.
 */
using Autodesk.Bcg;
using Autodesk.Bcg.Net.Http;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;
using Autodesk.Revit.DB;
using UIFrameworkServices;
using Autodesk.RevitServer.Management.Client;
using Autodesk.Revit;
using System.Runtime.Serialization.Json;

namespace ModelBrowserDB
{
    public class Utility
    {
        public static bool isLoginValid()
        {
            bool loginValid = false;
            Autodesk.Revit.AdWebServicesBase adWebServicesBase = Autodesk.Revit.AdWebServicesBase.GetInstance();
            if (adWebServicesBase != null)
            {
                // Valid only when logged in and not expired; a missing service instance counts as
                // not logged in.
                loginValid = adWebServicesBase.IsLoggedIn() && !adWebServicesBase.IsLoginExpired();
            }
            return loginValid;
        }

        /// <summary>
        /// Reading Result blocks on an unfinished task, so call this only after the task completes.
        /// </summary>
        public static bool CheckRequestSuccess<TResponse>(string caller, string action, Task<TResponse> task) where TResponse : class
        {
            if (task.IsCanceled)
            {
                JournalCollaborationStatus(caller, string.Format("Unable to {0}, request cancelled.", action));
                return false;
            }
            else if (task.IsFaulted)
            {
                if (task.Exception != null)
                {
                    Exception exception = task.Exception;
                    // Faulted tasks wrap errors in an AggregateException, so the inner exception
                    // carries the meaningful type and message.
                    if (task.Exception.InnerException != null)
                    {
                        exception = task.Exception.InnerException;
                    }
                    JournalCollaborationStatus(caller, string.Format("Unable to {0}, {1}: '{2}'", action, exception.GetType().FullName, exception.Message));
                }
                else
                {
                    JournalCollaborationStatus(caller, string.Format("Unable to {0}, task fauled.", action));
                }
                return false;
            }

            var result = task.Result;
            // Any non-null result that is not a RestServiceResponse counts as success; a null
            // result fails without a journal entry.
            if (result != null)
            {
                var response = result as RestServiceResponse;
                if (response != null)
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        if (response.Request != null && response.Request.Metadata != null)
                        {
                            // The correlation id is included only when request metadata is
                            // present.
                            JournalCollaborationStatus(caller, string.Format("CorrelationId: {0} - Unable to {1}, status is {2}.", response.Request.Metadata.CorrelationId, action, response.StatusCode));
                        }
                        else
                        {
                            JournalCollaborationStatus(caller, string.Format("Unable to {0}, status is {1}.", action, response.StatusCode));
                        }
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static void JournalCollaborationStatus(string callersName, string message)
        {
            // Example: caller "X" and message "done" are written as "Collaborate: X: done".
            JournalService.outputComment($"Collaborate: {callersName}: {message}");
        }

        public static string convertJSON(Type T, object o)
        {
            MemoryStream stream = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(T);
            // DataContractJsonSerializer writes DateTime values in the form
            // \/Date(milliseconds[offset])\/.
            ser.WriteObject(stream, o);

            stream.Position = 0;
            // Disposing the reader also disposes the underlying memory stream.
            using (StreamReader sr = new StreamReader(stream))
            {
                var output = sr.ReadToEnd();    //json serialize string

                //Remove Microsoft json date markers, they break UI binding.
                output = output.Replace(@"\/Date(", @"").Replace(@")\/", @"");

                return output;
            }
        }
    }
}       //end namespace
