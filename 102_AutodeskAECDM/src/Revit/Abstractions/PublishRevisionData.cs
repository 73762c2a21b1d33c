namespace Autodesk.AECDM.Revit.Abstractions;

/// <summary>
/// Provides data for a Revit revision publish operation.
/// </summary>
public class PublishRevisionData : IRevisionData
{
	/// <summary>
	/// Gets the AEC Model Data Client specification identifier.
	/// </summary>
	public string Client { get; }
	/// <summary>
	/// Gets the version sequence.
	/// </summary>
	public uint VersionSequence { get; }
	/// <summary>
	/// Gets or sets a value indicating whether the system uses the current time instead of the revision timestamp.
	/// </summary>
	public bool IsTestingTimeStamp { get; set; }
	/// <summary>
	/// Gets the reference to the element hash map created during the publish (v1) procedure.
	/// </summary>
	public string ElementHashMapUrn { get; }
	/// <summary>
	/// Gets or sets a value indicating if we have to include the version sequence in the DM URN.
	/// </summary>
	public bool WithVersionSequence { get; set; } = true;

	/// <summary>
	/// Initializes a new instance of the <see cref="PublishRevisionData" /> class.
	/// </summary>
	/// <param name="client">The AEC Model Data Client specification identifier.</param>
	/// <param name="versionSequence">The version sequence.</param>
	/// <param name="elementHashMapUrn">The element hash map.</param>
	public PublishRevisionData(string client, uint versionSequence, string elementHashMapUrn)
	{
		// Stored unchanged. No argument is checked, so a null client or hash map URN is kept as
		// given.
		Client = client;
		VersionSequence = versionSequence;
		ElementHashMapUrn = elementHashMapUrn;
	}
}
