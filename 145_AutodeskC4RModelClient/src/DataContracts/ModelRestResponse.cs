/*
 * Adds string Code and Message fields to the HTTP library's RestResponse for model calls.
 */
using Autodesk.Http;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class ModelRestResponse : RestResponse
	{
		public string Code { get; set; }
		public string Message { get; set; }
	}
}
