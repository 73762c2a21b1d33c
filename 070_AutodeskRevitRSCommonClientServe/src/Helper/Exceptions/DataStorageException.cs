using System;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions
{
    /// <summary>
    /// Base class of all DataStorage model service fault exceptions.
    /// This class is the interface between actual DataStorage service
    /// exceptions and DataStorage client.
    /// If there are new DataStorag service exceptions defined,
    /// classes that inherit from this class must be defined according to
    /// service operations, to combine with corresponding DataStorageModelFaultException<xxx>
    /// Notice: DataStorageException can not inherit from OleException, because of a known issue in wcf :
    /// DaraStorageException's SerializationInfo is lost. It's intentially designed, for the sake of security.
    /// This is for exception serialization & deserialization.
    /// </summary>
    public abstract class DataStorageException : Exception
    {
        /// <summary>
        /// Derived service exceptions pair with fault contracts, so each subclass keeps the same
        /// four constructors, including the serialization one.
        /// </summary>
        public DataStorageException(string errMsg) : this(errMsg, null) { }
        public DataStorageException(string errMsg, Exception innerException) : base(errMsg, innerException) { }
        public DataStorageException() { }
        protected DataStorageException(System.Runtime.Serialization.SerializationInfo info,
                               System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exception indicates checksum failure of an Entry.
    /// If the corresponding entry is model data table, it means model data table file is damaged beyond recovery, please contact administrator.
    /// If the corresponding entry is history table, it is recoverable by using the other history table entry, change, customization but could not be kept.
    /// If the corresponding entry is block table, it is recoverable by using the other block table entry,
    /// elements checked out in the lost blob but not in the left block are set as checked in with a warning. Their changes can not be kept.
    /// </summary>
    public class DataStorageModelCorruptedException : DataStorageException
    {
        public DataStorageModelCorruptedException(string errMsg, Exception innerException)
            : base(errMsg, innerException) { }
        public DataStorageModelCorruptedException(string errMsg) : this(errMsg, null) { }
        public DataStorageModelCorruptedException() { }
        protected DataStorageModelCorruptedException(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The exception will be thrown when the model is created under plans folder in the storage server.
    /// </summary>
    [Serializable]
    public class ModelCreatedUnderPlansFolderException : Exception
    {
        /// <summary>
        /// Unlike the others, this derives from Exception directly rather than
        /// DataStorageException, so catch blocks for DataStorageException do not see it.
        /// </summary>
        public ModelCreatedUnderPlansFolderException(string errMsg, Exception innerException)
            : base(errMsg, innerException) { }
        public ModelCreatedUnderPlansFolderException(string errMsg) : this(errMsg, null) { }
        public ModelCreatedUnderPlansFolderException() { }
        protected ModelCreatedUnderPlansFolderException(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public class DataStorageSystemException : DataStorageException
    {
        public DataStorageSystemException(string errMsg, Exception innerException)
            : base(errMsg, innerException) { }
        public DataStorageSystemException(string errMsg) : this(errMsg, null) { }
        public DataStorageSystemException() { }
        protected DataStorageSystemException(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public class ProxyGenerationException : DataStorageException
    {
        public ProxyGenerationException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException) { }
        public ProxyGenerationException(string errMsg) : this(errMsg, null) { }
        public ProxyGenerationException() { }
        protected ProxyGenerationException(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// If there is an error while database is operated, this exception should be fired.
    /// </summary>
    public class DataStorageModelDatabaseException : DataStorageException
    {
        public DataStorageModelDatabaseException(string errMsg, Exception innerException)
            : base(errMsg, innerException) { }
        public DataStorageModelDatabaseException(string errMsg) : this(errMsg, null) { }
        public DataStorageModelDatabaseException() { }
        protected DataStorageModelDatabaseException(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
