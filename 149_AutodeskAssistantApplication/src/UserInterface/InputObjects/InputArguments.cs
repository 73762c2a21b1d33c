namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents the arguments required to invoke a JSON-RPC method, including request identification, protocol version, method
	/// name, and parameters.
	/// </summary>
	/// <remarks>The InputArguments class encapsulates all necessary information to construct a JSON-RPC 2.0
	/// request, such as the unique request identifier, the protocol version, the method to be called, and the method's
	/// parameters. This class is typically used when preparing requests to be sent to a JSON-RPC server.</remarks>
	public class InputArguments
	{
		/// <summary>
		/// Gets or sets the unique identifier for this instance.
		/// </summary>
		public string id { get; set; }
		/// <summary>
		/// Gets or sets the version identifier of the JSON-RPC protocol used for communication.
		/// </summary>
		public string jsonrpc { get; set; }
		/// <summary>
		/// Gets or sets the name of the remote procedure or method to invoke.
		/// </summary>
		public string method { get; set; }
		/// <summary>
		/// Gets or sets the parameters for the operation.
		/// </summary>
		public Params @params { get; set; }
	}
}
