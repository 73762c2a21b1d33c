using System.Net.Http;

namespace ParametersServiceDB.Administration
{
	/// <summary>
	/// A failed administration service request; <see cref="Response"/> is the failed answer.
	/// </summary>
	public class AdministrationException : Exception
	{
		public AdministrationException(HttpResponseMessage response)
			: base($"{(int)response.StatusCode} {response.ReasonPhrase}")
		{
			Response = response;
		}

		public HttpResponseMessage Response { get; }
	}
}
