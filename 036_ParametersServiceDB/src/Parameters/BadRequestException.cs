using System.Net;

namespace ParametersServiceDB.Parameters
{
	/// <summary>
	/// Exceptions related to a bad request input.
	/// </summary>
	public class BadRequestException : ParametersException
	{
		/// <summary>
		/// Exceptions related to a bad request input.
		/// </summary>
		public BadRequestException() : base()
		{
		}

		/// <summary>
		/// Exceptions related to a bad request input.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public BadRequestException(string message) : base(message)
		{
		}

		/// <summary>
		/// Exceptions related to a bad request input.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public BadRequestException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Exceptions related to a bad request input.
		/// </summary>
		/// <param name="statusCode">HTTP response status code.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public BadRequestException(HttpStatusCode statusCode, string message, Exception? innerException = null) : base(statusCode, message, innerException)
		{
		}
	}
}
