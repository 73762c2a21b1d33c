/*
 * Update request carrying a whole Model plus a project GUID. ModelId is read from Model, so Model
 * must be set before then.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class UpdateModelRequest : RestRequest
	{
		public Guid ProjectId { get; set; }

		public Guid ModelId => Model.Id;

		[MarshalTarget]
		public Model Model { get; set; }
	}
}
