/*
 * Data contracts for JSON returned by the Revit Server admin REST service.
 * DataContractJsonSerializer matches JSON keys to these property names and fills the protected
 * setters, so renaming a property stops its value from being read. CalculateFileSize reads a
 * FolderOnServer and uses Models, comparing each Name and taking its ModelSize.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace eTransmitForRevitDB
{
    [DataContract]
    public class InsideOfOneFolder
    {
        [DataMember]
        public string Name { get; protected set; }
        [DataMember]
        public bool HasContents { get; protected set; }
    }

    [DataContract]
    public class FileOnServer
    {
        [DataMember]
        public string Name { get; protected set; }
        [DataMember]
        public long ModelSize { get; protected set; }
    }

    [DataContract]
    public class FolderOnServer
    {
        [DataMember]
        public string Path { get; protected set; }
        [DataMember]
        public List<InsideOfOneFolder> Folders { get; protected set; }
        /// <summary>
        /// One entry per model in the listed folder. Name is compared with the model's file name to
        /// find its size.
        /// </summary>
        [DataMember]
        public List<FileOnServer> Models { get; protected set; }
    }

    [DataContract]
    public class FolderDateStructure
    {
        [DataMember]
        public string DateModified { get; protected set; }
    }

    [DataContract]
    public class HistoryItem
    {
        [DataMember]
        public String Date { get; protected set; }
    }

    [DataContract]
    public class FileHistory
    {
        [DataMember]
        public List<HistoryItem> Items { get; protected set; }
    }
}
