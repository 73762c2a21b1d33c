/*
 * Keeps the record for one model or externally referenced file in a transmission: its resolved
 * path, whether it is a user-chosen main model, whether it is included, its size, and the results
 * of inspection, upgrade and transmission. Both constructors resolve the path first and then call
 * CalculateFileSize, so m_path must be set before the size is computed. For a Revit Server path
 * the size comes from the server's REST admin service, which lists the model's folder. For any
 * other path it is read from the file system. All status fields start as not tried or no failure,
 * and the transmission code updates them later through setters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Autodesk.Revit.DB; // for ModelPath
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Net.Http;


namespace eTransmitForRevitDB
{ 
    public class AReferencedFile
    {
        ModelPath m_path;                               //fully qualified path for this entity
        ExternalFileReference m_efr;                    //reference to the Revit-esque data structure
        /// <summary>
        /// True only when the ModelPath-only constructor is used; the Included setter refuses to
        /// exclude such a file.
        /// </summary>
        bool m_isMainModel;                             //was this user-specified?
        FileTransmissionStatus m_fileTransmissionStatus;        //did the file transmit?
        TransmissionFailureType m_transmissionFailureType;      //if not, why?
        InspectionFailureType m_inspectionFailureType;          //if not, this will say what was wrong
        UpgradeFailureType m_upgradeFailureType;                //if not, we will need this data, too
        bool m_included;   
        /// <summary>
        /// Either the local file length or the ModelSize reported by the server; 0 when neither
        /// could be obtained.
        /// </summary>
        long m_size;

        //names of files changed by the upgrade step are NOT tracked here because they may change between 
        //preview and actual transmission.

        bool m_ifAddition; // bool for checking if this is an additional file or not

        /// <summary>
        /// GetFileType is used for the type, so a main model, which has no reference, prints as
        /// RevitLink.
        /// </summary>
        public override string ToString()
        {
            String temp = base.ToString() + " \n";
            temp += "isMainModel=" + m_isMainModel.ToString() + " ";
            temp += "isIncluded=" + m_included.ToString() + " ";
            temp += "path=" + ModelPathUtils.ConvertModelPathToUserVisiblePath(m_path) + " ";
            temp += "type=" + GetFileType().ToString() + " ";
            temp += "fileTransmissionStatus=" + m_fileTransmissionStatus.ToString() + " ";
            temp += "transmissionFailureType=" + m_transmissionFailureType.ToString() + " ";
            temp += "upgradeFailureType=" + m_upgradeFailureType.ToString() + " ";
            temp += "inspectionFailureType=" + m_inspectionFailureType.ToString() + " ";

            temp += "\n";

            return temp;
        }

        // constructor for main model 
        public AReferencedFile(ModelPath path)
        {
            m_path = path;

            m_isMainModel = true;
            m_fileTransmissionStatus = FileTransmissionStatus.NotTried;
            m_transmissionFailureType = TransmissionFailureType.NoFailure;
            m_upgradeFailureType = UpgradeFailureType.UpgradeNotSelected;
            m_inspectionFailureType = InspectionFailureType.NoFailure;
            m_included = true;
            CalculateFileSize();         
        }

        /// <summary>
        /// The path is resolved from the reference's PathType. Relative paths are combined with the
        /// directory of parentPath by eTransmit.GetUnrelativizedPath, which returns them unchanged
        /// when the parent is a server path.
        /// </summary>
        public AReferencedFile(ExternalFileReference efr, ModelPath parentPath)
        {
            m_efr = efr;
            switch (efr.PathType)
            {
                case PathType.Absolute:
                case PathType.Server:
                    m_path = efr.GetPath();
                    break;
                case PathType.Cloud:
                    m_path = efr.GetAbsolutePath();
                    break;
                case PathType.Relative:
                    m_path = eTransmit.GetUnrelativizedPath(efr.GetPath(), parentPath);
                    break;
            }
            
            m_isMainModel = false;
            m_fileTransmissionStatus = FileTransmissionStatus.NotTried;
            m_transmissionFailureType = TransmissionFailureType.NoFailure;
            m_upgradeFailureType = UpgradeFailureType.UpgradeNotSelected;
            m_inspectionFailureType = InspectionFailureType.NoFailure;
            m_included = true;
            CalculateFileSize();
        }

        /// <summary>
        /// Only a path that is a server path but not a cloud path goes to the REST service; cloud
        /// and local paths take the file-system branch.
        /// </summary>
        void CalculateFileSize()
        {
            // if the model is a RevitServer file, ask the server for its size & return
            if( m_path.ServerPath && !m_path.CloudPath)
            {
                // This version string becomes part of the service URL, as in
                // ".../RevitServerAdminRESTService" + version + "/AdminRESTService.svc/".
                String CreateVestion = TransmissionOptions.ServiceVersion;
                // calculate the server name and model name from the path
                string serverName = m_path.CentralServerPath;
                string centralFilePath = ModelPathUtils.ConvertModelPathToUserVisiblePath( m_path );

                // these strings describe the address
                string searchStr = @"RSN://" + @serverName;
                int lengthOfAddress = searchStr.Length + 1; // remove the leading slash
                centralFilePath = centralFilePath.Remove( 0, lengthOfAddress );
                string modelName = Path.GetFileName( centralFilePath );
                string modelDirName = Path.GetDirectoryName( centralFilePath );
                // The service addresses nested folders with '|' rather than slashes. A model at
                // the server root gives an empty directory, so the request is just "contents".
                modelDirName = modelDirName.Replace( '/', '|' ).Replace( '\\', '|' );

                // build the full address
                String sRequestAddress = "http://" + @serverName + "/RevitServerAdminRESTService" + CreateVestion + "/AdminRESTService.svc/";
                Uri BaseUri = new Uri( sRequestAddress );

                // create a client that connects to the REST service
                using( HttpClient client = new HttpClient() )
                {
                    // These headers go with every request this client sends.
                    client.Timeout = TimeSpan.FromMinutes( 3 );
                    client.DefaultRequestHeaders.Add( "User-Name", "eTransmit add-in" );
                    client.DefaultRequestHeaders.Add( "User-Machine-Name", Environment.MachineName );
                    client.DefaultRequestHeaders.Add( "Operation-GUID", System.Guid.NewGuid().ToString() );
                    client.DefaultRequestHeaders.Add( "API-Version", "1.0" );
                    // call the service
                    try
                    {
                        // The call blocks on .Result, so a transport failure surfaces as an
                        // AggregateException. EnsureSuccessStatusCode turns a non-success status
                        // into an HttpRequestException. Both are caught below and set the size to
                        // 0.
                        HttpResponseMessage responseMessage = client.GetAsync( new Uri( BaseUri, ( modelDirName + "/contents" ) ) ).Result;

                        responseMessage.EnsureSuccessStatusCode();
                        using( Stream ms = responseMessage.Content.ReadAsStreamAsync().Result )
                        {
                            using( StreamReader reader = new StreamReader( ms ) )
                            {
                                String s = reader.ReadToEnd();
                                // The response text is re-encoded as UTF-8 bytes so that
                                // DataContractJsonSerializer can read it into a FolderOnServer.
                                MemoryStream stream = new MemoryStream( Encoding.UTF8.GetBytes( s ) );
                                DataContractJsonSerializer deserializer = new DataContractJsonSerializer( typeof( FolderOnServer ) );
                                FolderOnServer theFolder = (FolderOnServer)deserializer.ReadObject( stream );
                                if( theFolder != null )
                                {
                                    foreach( FileOnServer fileInfo in theFolder.Models )
                                    {
                                        // The folder listing holds every model in the directory,
                                        // so the size is taken from the entry whose Name equals
                                        // modelName under CompareTo's culture-sensitive,
                                        // case-sensitive comparison. If no entry matches, m_size
                                        // keeps its default of 0.
                                        if( (fileInfo.Name).CompareTo( modelName ) == 0 )
                                        {
                                            m_size = fileInfo.ModelSize;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch( HttpRequestException )
                    {
                        m_size = 0L;
                    }
                    catch( AggregateException )
                    {
                        m_size = 0L;
                    }
                    // Returning here still disposes the HttpClient through the using block.
                    return;
                }
            }
            else
            {
                try
                {
                    // Any exception, such as a missing file or a malformed path, is caught and
                    // leaves the size at 0.
                    FileInfo fileInfo = new FileInfo(ModelPathUtils.ConvertModelPathToUserVisiblePath(m_path));
                    m_size = fileInfo.Length;
                }
                catch (Exception)
                {
                    m_size = 0;
                }
                return;
            }
        }

        public ModelPath GetPath() { return m_path; }

        public bool MainModel { get { return m_isMainModel; } }

        public String GetShortName() { return GetShortName(GetPath()); }

        public String GetLongName() { return ModelPathUtils.ConvertModelPathToUserVisiblePath(GetPath()); }

        /// <summary>
        /// The file name is taken from the user-visible path, e.g. "C:\Proj\A.rvt" gives "A.rvt".
        /// It is used as the name of the copy in the output folder.
        /// </summary>
        public static String GetShortName(ModelPath modelPath) { return System.IO.Path.GetFileName(ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath)); }

        public static String GetLongName(ModelPath modelPath) { return ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath); }

        /// <summary>
        /// The main model has no ExternalFileReference, so it is reported as a RevitLink.
        /// </summary>
        public ExternalFileReferenceType GetFileType()
        {
            if (m_efr != null)
            {
                return m_efr.ExternalFileReferenceType;
            }
            else
            {
                return ExternalFileReferenceType.RevitLink;
            }
            
        }

        public bool Included
        {
            get
            {
                return m_included;
            }
            set
            {
                // The main model can never be excluded. A file cannot be excluded once its
                // transmission status is Succeeded, but it can still be set to included.
                if (m_isMainModel && ! value)
                {
                    throw new InvalidOperationException("The main model must be included");
                }
                if (m_fileTransmissionStatus == FileTransmissionStatus.Succeeded)
                {
                    throw new InvalidOperationException("Cannot un-include a file that has already " +
                        "been transmitted");
                }
                m_included = value;

            }
        }

        public FileTransmissionStatus GetTransmissionStatus()
        {
            return m_fileTransmissionStatus;
        }

        /// <summary>
        /// Internal, so only code in this assembly can record transmission outcomes.
        /// </summary>
        internal void SetTransmissionStatus(FileTransmissionStatus status)
        {
            m_fileTransmissionStatus = status;
        }

        public TransmissionFailureType TransmissionFailureType
        {
            get { return m_transmissionFailureType; }
            set { m_transmissionFailureType = value; }
        }

        public UpgradeFailureType UpgradeFailureType
        {
            get { return m_upgradeFailureType; }
            set { m_upgradeFailureType = value; }
        }

        public InspectionFailureType InspectionFailureType
        {
            get { return m_inspectionFailureType; }
            set { m_inspectionFailureType = value; }
        }

        public long Size
        {
            get{ return m_size; }
        }

        /// <summary>
        /// Checks only the form of the string, using Revit's validation of full user-visible server
        /// paths.
        /// </summary>
        static public bool StringIsServerFile(String serverString)
        {
            return ModelPathUtils.IsValidUserVisibleFullServerPath(serverString);
        }

        public bool AdditionalFile
        {
            get { return m_ifAddition; }
            set { m_ifAddition = value; }
        }

        /// <summary>
        /// Returns null for a main model, because only the reference constructor sets m_efr.
        /// </summary>
        public ExternalFileReference getFileReference()
        {
            return m_efr;
        }
    }
}
