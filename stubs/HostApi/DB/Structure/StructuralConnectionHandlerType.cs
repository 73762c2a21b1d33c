// Stand-in for the CAD host's data-model API: StructuralConnectionHandlerType, the type of a structural connection and the connection kind (a guid) it stands for.
namespace Autodesk.Revit.DB.Structure
{
    public class StructuralConnectionHandlerType : ElementType
    {
        public System.Guid ConnectionGuid { get; set; }

        /// <summary>The type's detailed (design) parameters, as the steel model link serialized them.</summary>
        public byte[] DetailedParameters { get; private set; } = new byte[0];

        public void SetDetailedParameters(System.IntPtr buffer, int size, bool reserved)
        {
            DetailedParameters = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(buffer, DetailedParameters, 0, size);
        }

        public int GetDetailedParametersBufferSize() => DetailedParameters.Length;

        private byte[] m_customTemplate = new byte[0];
        private string m_customTemplateHash = "";
        private System.Guid m_customTemplateId;

        /// <summary>The saved template of a custom connection type (empty for a standard one).</summary>
        public int GetCustomConnectionTemplateDataSize() => m_customTemplate.Length;

        public void GetCustomConnectionTemplateData(System.IntPtr buffer, int size) => System.Runtime.InteropServices.Marshal.Copy(m_customTemplate, 0, buffer, System.Math.Min(size, m_customTemplate.Length));

        public bool GetCustomConnectionTemplateDataHash(ref string hash)
        {
            hash = m_customTemplateHash;
            return m_customTemplate.Length > 0;
        }

        public bool GetCustomConnectionTemplateUniqueId(ref System.Guid id)
        {
            id = m_customTemplateId;
            return m_customTemplate.Length > 0;
        }

        public void SetCustomConnectionTemplateData(System.IntPtr buffer, int size, string hash, System.Guid id)
        {
            m_customTemplate = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(buffer, m_customTemplate, 0, size);
            m_customTemplateHash = hash;
            m_customTemplateId = id;
        }

        /// <summary>The points a connection of the type asks for.</summary>
        public System.Collections.Generic.IList<Steel.ConnectionInputPointInfo> InputPointsInfo { get; private set; } = new System.Collections.Generic.List<Steel.ConnectionInputPointInfo>();

        public System.Collections.Generic.IList<Steel.ConnectionInputPointInfo> GetInputPointsInfo() => InputPointsInfo;

        /// <summary>Adds a connection type to the document (needs an open transaction).</summary>
        public static StructuralConnectionHandlerType Create(Document document, string name, System.Guid connectionGuid, string familyName, ElementId categoryId,
            System.Collections.Generic.IList<Steel.ConnectionInputPointInfo> inputPoints)
        {
            var type = new StructuralConnectionHandlerType { Name = name, ConnectionGuid = connectionGuid, InputPointsInfo = inputPoints };
            return document.CreateElement(type);
        }

        /// <summary>True for a detailed type: one the steel model link makes a steel joint for (it has a connection guid).</summary>
        public bool IsDetailed() => ConnectionGuid != System.Guid.Empty;

        public void GetDetailedParameters(System.IntPtr buffer, int size) => System.Runtime.InteropServices.Marshal.Copy(DetailedParameters, 0, buffer, System.Math.Min(size, DetailedParameters.Length));
    }
}
