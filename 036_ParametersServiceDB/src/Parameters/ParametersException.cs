using System.Net;
using System.Net.Http;

namespace ParametersServiceDB.Parameters
{
	/// <summary>
	/// Exceptions related to a failed parameters service request; <see cref="Response"/> holds the failed answer's status.
	/// </summary>
	public class ParametersException : Exception
	{
		public ParametersException() : base()
		{
		}

		public ParametersException(string message) : base(message)
		{
		}

		public ParametersException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ParametersException(HttpStatusCode statusCode, string message, Exception? innerException = null) : base(message, innerException)
		{
			Response = new HttpResponseMessage(statusCode);
		}

		/// <summary>The failed answer; null when the exception was raised without one.</summary>
		public HttpResponseMessage? Response { get; }

		/// <summary>The exception for a failed answer: 400, 401, 403 and 404 have their own types.</summary>
		internal static ParametersException FromResponse(HttpResponseMessage response)
		{
			string message = $"{(int)response.StatusCode} {response.ReasonPhrase}";
			switch (response.StatusCode)
			{
				case HttpStatusCode.BadRequest:
					return new BadRequestException(response.StatusCode, message);
				case HttpStatusCode.Unauthorized:
					return new UnauthenticatedException(response.StatusCode, message);
				case HttpStatusCode.Forbidden:
					return new AccessDeniedException(response.StatusCode, message);
				case HttpStatusCode.NotFound:
					return new ResourceNotFoundException(response.StatusCode, message);
				default:
					return new ParametersException(response.StatusCode, message);
			}
		}
	}
}
