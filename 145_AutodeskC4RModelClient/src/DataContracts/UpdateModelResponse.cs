/*
 * Update result that returns the updated Model.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class UpdateModelResponse : RestResponse
	{
		[MarshalTarget]
		public Model Model { get; set; }
	}
}
