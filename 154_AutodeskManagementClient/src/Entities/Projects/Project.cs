/*
 * Describes a project by Guid, name, ProjectVersion and its external services;
 * UpdateProjectRequest reads its Id from here.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Management.Client.Entities.Projects;

public class Project
{
    public Guid Id { get; set; }

    public string Name { get; set; }
    public IEnumerable<ExternalService> ExternalServices { get; set; }

    public ProjectVersion Version { get; set; }
}
