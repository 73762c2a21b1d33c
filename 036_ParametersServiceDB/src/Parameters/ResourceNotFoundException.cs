using System.Net;

namespace ParametersServiceDB.Parameters
{
	/// <summary>
	/// Exceptions related to a requested resource that does not exist.
	/// </summary>
	public class ResourceNotFoundException : ParametersException
	{
		/// <summary>
		/// Exceptions related to a requested resource that does not exist.
		/// </summary>
		public ResourceNotFoundException() : base()
		{
		}

		/// <summary>
		/// Exceptions related to a requested resource that does not exist.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public ResourceNotFoundException(string message) : base(message)
		{
		}

		/// <summary>
		/// Exceptions related to a requested resource that does not exist.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Exceptions related to a requested resource that does not exist.
		/// </summary>
		/// <param name="statusCode">HTTP response status code.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception or null.</param>
		public ResourceNotFoundException(HttpStatusCode statusCode, string message, Exception? innerException = null) : base(statusCode, message, innerException)
		{
		}
	}
}
