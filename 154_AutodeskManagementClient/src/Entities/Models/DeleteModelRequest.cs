/*
 * Carries the project and model Guids that identify the one model DeleteModelAsync acts on.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Models;

public class DeleteModelRequest : RestRequest
{
    public Guid ProjectId { get; set; }

    public Guid ModelId { get; set; }
}
