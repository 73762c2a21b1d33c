using Autodesk.Extensions.Json;
using Autodesk.Http.Reflection;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    /// <summary>
    /// This model is only used by the GetInternalModelsRequest and GetInternalModelsResponse.  They are an interal 
    //  implementation composed of several services and thus cannot rely on the Model and GetModelResponse being
    //  unchanged in their creation.
    /// </summary>
    public class InternalModelDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string LineageURN { get; set; }
        public string LogicalPath { get; set; }
        public string LastUserEdited { get; set; }
        public DateTime LastTimeModified { get; set; }   
        public int LatestVersion { get; set; }
        /// <summary>
        /// Kept as a string, unlike the ModelType enum on Model, so new values from the composed
        /// services do not break deserialization.
        /// </summary>
        public string ModelType { get; set; }
        /// <summary>
        /// Null while the model is not deleted; DeletedBy goes with it.
        /// </summary>
        public DateTime? DeletedTime { get; set; }
        public string DeletedBy { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
