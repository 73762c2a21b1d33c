#pragma warning disable 114, 108, 3016

namespace Autodesk.Nucleus.Index.Client.V2
{

	using System = global::System;

	[System.CodeDom.Compiler.GeneratedCode("NSwag", "13.6.1.0 (NJsonSchema v10.1.21.0 (Newtonsoft.Json v9.0.0.0))")]
	public interface IIndexClientV2
	{
		/// <summary>
		/// Batch status of all index jobs (including currently queued / in progress / processed / failed jobs) based on the filters passed.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatusBatch> PostIndexJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Batch status of all index jobs (including currently queued / in progress / processed / failed jobs) based on the filters passed.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatusBatch> PostIndexJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Checks the index job status for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexStatusAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Checks the index job status for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexStatusAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Initiates an index query job.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> PostIndexQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexQueryRequest body, System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Initiates an index query job.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> PostIndexQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.IndexQueryRequest body, System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Checks the index query job status for that 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexQueryJobStatusAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Checks the index query job status for that 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexJobStatus> GetIndexQueryJobStatusAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the Index Query response for 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexQueryPropertiesAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the Index Query response for 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexQueryPropertiesAsync(System.Guid projectId, string indexId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the index manifest details for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexManifestDef> GetIndexManifestAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the index manifest details for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.IndexManifestDef> GetIndexManifestAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the index fields details for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetIndexFieldsAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the index fields details for that 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetIndexFieldsAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets all the indexed properties in index 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexPropertiesAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets all the indexed properties in index 'indexId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.PropertiesIndexDef> GetIndexPropertiesAsync(System.Guid projectId, string indexId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Batch status of all diff jobs (including currently queued / in progress / processed / failed jobs) based on the filters passed.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatusBatch> PostDiffJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Batch status of all diff jobs (including currently queued / in progress / processed / failed jobs) based on the filters passed.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatusBatch> PostDiffJobsBatchStatusAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffVersionsQueryRequest body, System.Guid projectId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Checks the diff job status for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffStatusAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Checks the diff job status for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffStatusAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Initiates a diff query job.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> PostDiffQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffQueryRequest body, System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Initiates a diff query job.
		/// </summary>
		/// <param name="x_ads_force_regenerate_cache">Flag to force update the job status in the Nucleus Cache</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> PostDiffQueryAsync(bool? x_ads_force_regenerate_cache, Autodesk.Nucleus.Index.Entities.V2.DiffQueryRequest body, System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Checks the diff query job status for that 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffQueryJobStatusAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Checks the diff query job status for that 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffJobStatus> GetDiffQueryJobStatusAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the Properties Index Query response for 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffQueryPropertiesAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the Properties Index Query response for 'queryId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffQueryPropertiesAsync(System.Guid projectId, string diffId, string queryId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the diff manifest details for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffManifestDef> GetDiffManifestAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the diff manifest details for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffManifestDef> GetDiffManifestAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the diff fields details for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetDiffFieldsAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the diff fields details for that 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetDiffFieldsAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets all the diffed properties in index 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffPropertiesAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets all the diffed properties in index 'diffId'.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.DiffIndexDef> GetDiffPropertiesAsync(System.Guid projectId, string diffId, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the prop def fields details for a Lineage.
		/// </summary>
		/// <param name="x_ads_region">Flag for region of the request</param>
		/// <param name="x_ads_user_id">Flag for id of the user making the request</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetModelCustomPropertiesFieldsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Gets the prop def fields details for a Lineage.
		/// </summary>
		/// <param name="x_ads_region">Flag for region of the request</param>
		/// <param name="x_ads_user_id">Flag for id of the user making the request</param>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.FieldsDef> GetModelCustomPropertiesFieldsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Assigns property value to a version.
		/// </summary>
		/// <returns>Successfully written entities</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionOldAsync(System.DateTimeOffset? notModifiedSince, Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Assigns property value to a version.
		/// </summary>
		/// <returns>Successfully written entities</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionOldAsync(System.DateTimeOffset? notModifiedSince, Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Lists all custom properties for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsResponse> ListCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, string if_modified_since, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Lists all custom properties for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsResponse> ListCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, string if_modified_since, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Assigns property value to a version.
		/// </summary>
		/// <returns>Successfully written entities</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionAsync(Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Assigns property value to a version.
		/// </summary>
		/// <returns>Successfully written entities</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionResponse> AssignCustomPropValuesToTipVersionAsync(Autodesk.Nucleus.Index.Entities.V2.AssignCustomPropValuesToTipVersionRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Lists all custom properties for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropValuesResponse> ListCustomPropertyValuesForVersionAsync(int? limit, string cursorState, string if_modified_since, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Lists all custom properties for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropValuesResponse> ListCustomPropertyValuesForVersionAsync(int? limit, string cursorState, string if_modified_since, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Lists filtered custom properties (only name of the property) for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsResponse> ListFilteredCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, Autodesk.Nucleus.Index.Entities.V2.FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Lists filtered custom properties (only name of the property) for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully writen entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsResponse> ListFilteredCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, Autodesk.Nucleus.Index.Entities.V2.FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Lists filtered custom properties (values and metadata) for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully written entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsAuditResponse> ListAuditCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, Autodesk.Nucleus.Index.Entities.V2.FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Lists filtered custom properties (values and metadata) for a version.
		/// </summary>
		/// <param name="x_ads_user_id">Optional flag for identifying the user making the request</param>
		/// <returns>Successfully written entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropsAuditResponse> ListAuditCustomPropertiesForVersionAsync(int? modifiedSinceVersion, System.DateTimeOffset? modifiedSince, int? limit, string cursorState, Autodesk.Nucleus.Index.Entities.V2.FilterCustomPropValuesRequest body, System.Guid projectId, string versionUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Assigns property for  a model for it's latest version.
		/// </summary>
		/// <returns>Successfully written entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse> UpsertCustomPropertyToModelBindingsAsync(System.Collections.Generic.IEnumerable<Autodesk.Nucleus.Index.Entities.V2.AssignPropertyModelBindingDef> body, System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Assigns property for  a model for it's latest version.
		/// </summary>
		/// <returns>Successfully written entities.</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse> UpsertCustomPropertyToModelBindingsAsync(System.Collections.Generic.IEnumerable<Autodesk.Nucleus.Index.Entities.V2.AssignPropertyModelBindingDef> body, System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Lists custom property names assigned to a model.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse> ListCustomPropertyToModelBindingsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id);

		/// <summary>
		/// Lists custom property names assigned to a model.
		/// </summary>
		/// <returns>OK</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.ListCustomPropertyToModelBindingsResponse> ListCustomPropertyToModelBindingsAsync(System.Guid projectId, string lineageUrn, string x_ads_region, string x_ads_user_id, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Properties for selection" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetObjectPropertiesAsync(string viewId, string attrIds, string objIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Properties for selection" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetObjectPropertiesAsync(string viewId, string attrIds, string objIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Viewable instance metadata" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributesAsync(string viewId, string attrIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Viewable instance metadata" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributesAsync(string viewId, string attrIds, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Filter by property" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributeValuesAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string attributeId, string x_ads_region);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Filter by property" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetAttributeValuesAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string attributeId, string x_ads_region, System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Instance tree metadata" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetInstanceTreeAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region);

		/// <summary>
		/// Retrieves signed ULRs to feed into the VDS layer for "Instance tree metadata" workflows
		/// </summary>
		/// <returns>Success</returns>
		System.Threading.Tasks.Task<Autodesk.Nucleus.Index.Entities.V2.VdsSignedRequestDef> VdsGetInstanceTreeAsync(string viewId, Autodesk.Nucleus.Index.Entities.V2.Renderable? filter, System.Guid projectId, string versionUrn, string x_ads_region, System.Threading.CancellationToken cancellationToken);
	}
}

#pragma warning restore  1591
