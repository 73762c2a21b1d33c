using Autodesk.Http.Reflection;
using Autodesk.C4R.Model.Client.DataContracts.ModelData;
using Autodesk.C4R.Model.Client.DataContracts;

namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	/// <summary>
	/// Reads the model at TargetVersion, which IModelDataClient calls a timeline version.
	/// </summary>
	public class ReadDataRequest : ModelBasedRequest
	{
		/// <summary>
		/// The target version to read the data at.
		/// </summary>
		[MarshalIgnore]
		public int TargetVersion { get; set; }
	}
}
