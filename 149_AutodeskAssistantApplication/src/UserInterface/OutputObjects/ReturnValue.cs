namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents the response from a JSON-RPC method call, including the result and related metadata.
	/// </summary>
	/// <remarks>The ReturnValue class is typically used to encapsulate the outcome of a JSON-RPC operation. It
	/// provides properties to access the method's result, the JSON-RPC version, and the request identifier, facilitating
	/// communication and correlation between client and server. All properties are mutable to allow flexible population of
	/// the response data during processing.</remarks>
	public class ReturnValue
	{
		/// <summary>
		/// Gets or sets the result returned from the operation.
		/// </summary>
		public Result result { get; set; }
		/// <summary>
		/// Gets or sets the JSON-RPC protocol version string returned by the remote procedure call.
		/// </summary>
		public string jsonrpc { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier for the JSON-RPC request. The ID must match the one included in the original request.
		/// </summary>
		public string id { get; set; }
	}
}
