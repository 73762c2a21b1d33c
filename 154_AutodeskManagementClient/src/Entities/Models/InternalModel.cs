/*
 * Describes one model: id, name, path, last editor and edit time, latest version, ModelType and an
 * optional deletion time.
 */
using System;

namespace Autodesk.Management.Client.Entities.Models;

public class InternalModel
{
    public Guid Id { get; set; }

    public string Name { get; set; }
   
    public string LogicalPath { get; set; }

    public string LastUserEdited { get; set; }

    public DateTime LastTimeModified { get; set; }

    public int LatestVersion { get; set; }

    public ModelType ModelType { get; set; }

    /// <summary>
    /// Nullable, unlike LastTimeModified, which reads DateTime.MinValue when never set.
    /// </summary>
    public DateTime? DeletedTime { get; set; }
}
