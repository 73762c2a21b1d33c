using System.Net;

namespace ParametersServiceDB.Parameters
{
	/// <summary>
	/// Exceptions related to a Access Denied.
	/// </summary>
	public class AccessDeniedException : ParametersException
	{
		/// <summary>
		/// Exceptions related to a Access Denied.
		/// </summary>
		public AccessDeniedException() : base()
		{
		}

		/// <summary>
		/// Exceptions related to a Access Denied.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public AccessDeniedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Exceptions related to a Access Denied.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public AccessDeniedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Exceptions related to a Access Denied.
		/// </summary>
		/// <param name="statusCode">HTTP response status code.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public AccessDeniedException(HttpStatusCode statusCode, string message, Exception? innerException = null) : base(statusCode, message, innerException)
		{
		}
	}
}
