/*
 * Request for UpdateModelAsync; ModelId is read from Model.Id, so Model must be set before ModelId
 * is read.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Models;

public class UpdateModelRequest : RestRequest
{
    public Guid ProjectId { get; set; }

    public Guid ModelId => Model.Id;

    [MarshalTarget]
    public Model Model { get; set; }
}
