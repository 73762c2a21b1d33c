using System;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ModelPath" />
/// </summary>
public interface IModelPath : IDisposable
{
    /// <summary>
    ///     Returns the Central Server path.
    /// </summary>
    string CentralServerPath { get; }

    /// <summary>
    ///     Returns true if the ModelPath was created from a SpecialAccessModel.
    /// </summary>
    bool CloudPath { get; }

    /// <summary>
    ///     Returns true if the ModelPath is empty.
    /// </summary>
    bool Empty { get; }

    /// <summary>
    ///     Returns true if the ModelPath provided is using a server; otherwise, returns false.
    /// </summary>
    bool ServerPath { get; }

    /// <summary>
    ///     Returns the cloud model guid associated with the dataserver endpoint
    /// </summary>
    System.Guid GetModelGUID();

    /// <summary>
    ///     Returns the cloud project guid associated with the dataserver endpoint
    /// </summary>
    System.Guid GetProjectGUID();

    /// <summary>
    ///     Returns the Region. Only valid if CloudPath == true
    /// </summary>
    string Region { get; }
}
