/*
 * Carries an HTTP status code with a failure message through the fluent REST exception base. The
 * client's failure hook raises it with the reply's status and reason phrase.
 */
using Autodesk.Http.Fluent.Implementation;
using System;
using System.Net;

namespace Autodesk.ScenarioClient
{
    [Serializable]
    public class ScenarioRequestException : FluentRestException
    {
        /// <summary>
        /// Constructors that take no status code set it to 400 Bad Request.
        /// </summary>
        public ScenarioRequestException() : base(HttpStatusCode.BadRequest)
        {

        }

        public ScenarioRequestException(string message) : base(HttpStatusCode.BadRequest, message)
        {

        }

        public ScenarioRequestException(string message, Exception innerException) : base(HttpStatusCode.BadRequest, message, innerException)
        {

        }

        public ScenarioRequestException(HttpStatusCode statusCode, string message, Exception innerException = null) : base(statusCode, message, innerException)
        {

        }
    }
}
