/*
 * Asks for an upgrade job on the project Id toward ToVersion, with IsTestUpgrade set for a test
 * run.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class CreateProjectUpgradeJobRequest : RestRequest
{
    public Guid Id { get; set; }

    public ProjectVersion ToVersion { get; set; }

    public bool IsTestUpgrade { get; set; }
}
