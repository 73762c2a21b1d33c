using System.Net;

namespace ParametersServiceDB.Parameters
{
	/// <summary>
	/// Exceptions related to a request without a valid sign-in.
	/// </summary>
	public class UnauthenticatedException : ParametersException
	{
		/// <summary>
		/// Exceptions related to a request without a valid sign-in.
		/// </summary>
		public UnauthenticatedException() : base()
		{
		}

		/// <summary>
		/// Exceptions related to a request without a valid sign-in.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public UnauthenticatedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Exceptions related to a request without a valid sign-in.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public UnauthenticatedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Exceptions related to a request without a valid sign-in.
		/// </summary>
		/// <param name="statusCode">HTTP response status code.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public UnauthenticatedException(HttpStatusCode statusCode, string message, Exception? innerException = null) : base(statusCode, message, innerException)
		{
		}
	}
}
