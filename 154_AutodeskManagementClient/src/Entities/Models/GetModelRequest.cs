/*
 * Carries the project and model Guids that pick out the model GetModelAsync returns.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Models;

public class GetModelRequest : RestRequest
{
    public Guid ProjectId { get; set; }

    public Guid ModelId { get; set; }
}
