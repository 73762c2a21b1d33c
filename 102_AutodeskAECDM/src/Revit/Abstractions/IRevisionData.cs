namespace Autodesk.AECDM.Revit.Abstractions;

/// <summary>
/// Common contract for publish and sync revision data. Only these members can be relied on without
/// checking the concrete type.
/// </summary>
public interface IRevisionData
{
	/// <summary>
	/// Gets the AEC Model Data Client specification identifier.
	/// </summary>
	string Client { get; }

	/// <summary>
	/// Gets the version sequence.
	/// </summary>
	uint VersionSequence { get; }

	/// <summary>
	/// Gets or sets a value indicating whether the system uses the current time instead of the revision timestamp.
	/// </summary>
	bool IsTestingTimeStamp { get; set; }

	/// <summary>
	/// Gets or sets a value indicating if we have to include the version sequence in the DM URN.
	/// </summary>
	bool WithVersionSequence { get; set; }
}
